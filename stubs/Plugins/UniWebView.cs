// Stand-in for the UniWebView plug-in: loading fetches the page and prints its address and text (the stand-in renderer); a page that cannot be fetched reports the load as failed.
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
        string text = null, error = null;
        try
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                // Blocks until the page arrives, so OnLoadComplete fires before Load returns; the
                // real plug-in loads asynchronously and raises the event later.
                text = client.GetStringAsync(url).Result;
            }
        }
        catch (System.Exception e)
        {
            error = e.GetBaseException().Message;
        }
        Debug.Log("UniWebView: " + url + "\n" + (text ?? error));
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, text != null, error);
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
