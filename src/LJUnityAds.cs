#if UNITY_ANDROID || UNITY_IOS
using UnityEngine.Advertisements;
#endif
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using UnityEngine;

public class LJUnityAds
{
    private const string AppIdForIOS = "YOUR_IOS_GAME_ID";
    private const string AppIdForAndroid = "YOUR_ANDROID_GAME_ID";

    private LJDtPlayerMe _playerMe;
    private SHOWADSTYPE _adstype;

    private int _adsvalue = -1;
    private static LJUnityAds mHandler = null;
    public static LJUnityAds Instance
    {
        get
        {
            if (mHandler == null)
            {
                mHandler = new LJUnityAds();
            }
            return mHandler;
        }
    }

    public void InitializeSDK()
    {
#if UNITY_ANDROID || UNITY_IOS
        Advertisement.Initialize(AppIdForAndroid);
#endif
    }

    public void InitPlayer()
    {
        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
    }

    private void OnDataQuery(LJData data)
    {
        if (data is LJDtPlayerMe)
        {
            _playerMe = data as LJDtPlayerMe;
        }
    }

    ///<summary>
    /// UnityAD 展示
    ///</summary>
    public void ShowAdvertisement(SHOWADSTYPE eType)
    {
#if UNITY_ANDROID || UNITY_IOS
        _adstype = eType;

        if (Advertisement.isShowing)
        {
            return;
        }

        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = ShowCallBack };
            Advertisement.Show(null, options);
        }
#endif
    }

#if UNITY_ANDROID || UNITY_IOS
    private void ShowCallBack(ShowResult Result)
    {

        if (Result == ShowResult.Skipped ||
            Result == ShowResult.Finished)
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,
                new LJDtPlayerMe.OPUnityAdsView()));
        }
    }
#endif
}
