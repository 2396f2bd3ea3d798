/*
 * Reports game errors to a server set with SetLogUrl. PostBug and OnPostException each build a
 * header line with the character id, platform, device model, OS version and game version. Each
 * skips any message whose hash it has seen before. Otherwise it starts UploadBug as a coroutine,
 * which posts the text in a form field named exception. Nothing is collected while IsCollectError
 * is false.
 */
using System.Collections;
using System.Collections.Generic;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using UnityEngine;
public static class LJCatchCrash
{

    static string logurl = string.Empty;
    /// <summary>
    /// Used as a set of message hashes; the stored value is always 0. Two different messages with
    /// equal hashes count as one, so the second is never sent.
    /// </summary>
    static Dictionary<int, int> CatchCode = new Dictionary<int, int>();

    public static bool IsCollectError = true;

    public static void SetLogUrl(string url)
    {
        logurl = url;
    }

    static IEnumerator UploadBug(string butMsg)
    {
        WWWForm form = new WWWForm();
        form.AddField("exception", butMsg);

        WWW w = new WWW(logurl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("upload bug error" + w.error);
        }
        else
        {
            Debug.Log("upload bug finish");
        }
    }

    /// <summary>
    /// The hash is recorded before the URL check, so a message posted while no URL is set is not
    /// uploaded later. When isCodeError is true and the upload starts, the bare message is also
    /// sent to UpsightSDK as a code crash.
    /// </summary>
    public static void PostBug(string bugMsg, bool isCodeError = true)
    {
        if (!IsCollectError || string.IsNullOrEmpty(bugMsg))
        {
            return;
        }
        string ext = "char id =" + LJPlayerSetting.Instance.GetCharId() + "   hardware=" + LJPerformanceManager.Instance.GetDevicePlatformString() +
                               "device model=" + LJPerformanceManager.Instance.GetDeviceModel() +
                               "system version=" + LJPerformanceManager.Instance.GetOprationSystemVersion() +
                               "game version=" + LJPerformanceManager.Instance.GetGameVersion();
        ext += "\n";
        int code = bugMsg.GetHashCode();
        if (CatchCode.ContainsKey(code))
        {
            return;
        }
        CatchCode.Add(code, 0);
        if (string.Empty == logurl)
        {
            return;
        }
		LJCoroutiner.StartCoroutine(UploadBug(ext + bugMsg));

        if (isCodeError)
        {
            UpsightSDK.Instance.ErrorUpload(bugMsg, UpsightSDK.CrashType.crash_code);
        }

    }


    /// <summary>
    /// Its parameters match Unity's log callback. Every new message is marked as seen, but only
    /// Exception, Error and Assert entries are uploaded, with the stack trace after the message.
    /// </summary>
    public static void OnPostException(string message, string stacktrace, LogType type)
    {

        if (!IsCollectError || string.IsNullOrEmpty(message))
        {
            return;
        }

        string ext = "char id =" + LJPlayerSetting.Instance.GetCharId() + "  hardware=" + LJPerformanceManager.Instance.GetDevicePlatformString() +
                               "device model=" + LJPerformanceManager.Instance.GetDeviceModel() +
                               "system version=" + LJPerformanceManager.Instance.GetOprationSystemVersion() +
                               "game version=" + LJPerformanceManager.Instance.GetGameVersion();
        ext += "\n";
        int code = message.GetHashCode();
        if (CatchCode.ContainsKey(code))
        {
            return;
        }

        CatchCode.Add(code, 0);

        if (string.Empty == logurl)
        {
            return;
        }
        if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
        {
			LJCoroutiner.StartCoroutine(UploadBug(ext + message + "\n" + stacktrace));
        }
    }
}
