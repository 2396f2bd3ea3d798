// Stand-in for the UniWebView plug-in: no web view is available; loading prints the page address and reports the load as failed.
using UnityEngine;

public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public event LoadCompleteDelegate OnLoadComplete;

    public string url;
    public bool autoShowWhenLoadComplete;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public void Load()
    {
        Debug.Log("UniWebView: " + url);
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, false, "web view not available");
        }
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }

    public void CleanCache()
    {
    }

    public void CleanCookie()
    {
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
    }

    public void SetTransparentBackground(bool transparent)
    {
    }
}
