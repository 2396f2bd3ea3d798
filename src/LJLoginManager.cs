/*
 * Builds pipe-separated login key strings from cached device details and drives Google Play Games
 * sign-in. The constructor fills the device fields once: model, language, OS string, a MAC value
 * kept in PlayerPrefs, and the player-setting device id as both idfa and idfv. The lazily created
 * Instance then reuses them for every key. Login and ReAuthenticateGoogle store a callback and
 * start authentication with OnLoginRes as the result handler. OnLoginRes records the outcome,
 * saves the user id on success and fires the stored callback once through CallHanlder. The casts
 * of Social.Active to PlayGamesPlatform assume Activate has already made Play Games the active
 * platform.
 */
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using GooglePlayGames;

public class LJLoginManager
{
    /// <summary>
    /// Parameterless callback: it carries no result, so a callee reads success or player settings
    /// afterwards.
    /// </summary>
    public delegate void LoginResHandler();

    /// <summary>
    /// Account kind sent in the login key.
    /// </summary>
    public enum eAccountType
    {
        /// <summary>
        /// GetCaldaLioGuidLoginKey picks Guest when no account id is saved and Guid when one is;
        /// GetCaldaLioLoginKey always sends FakeGuid.
        /// </summary>
        Guest = 0,
        Guid = 1,
        FakeGuid = 2,
    }

    /// <summary>
    /// Platform sent in the login key; account logins send 1 as well.
    /// </summary>
    public enum eOSType
    {
        IOS = 0,
        Android = 1,
    }

    private LoginResHandler loginHandler;
    private LoginResHandler bindHandler;
    /// <summary>
    /// Last authentication result written by OnLoginRes; it stays false until a result arrives.
    /// </summary>
    public bool success; //是否授权成功

    public string device = SystemInfo.deviceModel; // 手机型号
    public string mac;  // mac地址
    public string idfa = string.Empty;  //原有idfa
    public string idfv = string.Empty; //由于ios6修改idfa方式变动较大，后增加一个普遍可用标识
    public string systemVersion = string.Empty;
    public string language = Application.systemLanguage.ToString();
    public string deviceid; // 设备唯一码     
    /// <summary>
    /// Overwritten by GetCaldaLioLoginKey and GetCaldaLioGuidLoginKey each time they build a key.
    /// </summary>
    public int accountType;  // 账号类型
    public int osType; // 运行平台  
    public string channelId;

    /// <summary>
    /// PlayerPrefs key under which GetMacAddress stores the MAC string between runs.
    /// </summary>
    private const string MacAddressPrefs = "MacAddressPrefs";

    /// <summary>
    /// osType is set to Android here whatever the running platform is, and idfa and idfv start out
    /// as the same device id.
    /// </summary>
    public LJLoginManager()
    {
        idfv = LJPlayerSetting.Instance.DeviceId;
        idfa = LJPlayerSetting.Instance.DeviceId;
        systemVersion = SystemInfo.operatingSystem;
        osType = (int)eOSType.Android;
        channelId = "113702000";
        mac = GetMacAddress();
    }

    /// <summary>
    /// First access to Instance runs the constructor, so it reads player settings and PlayerPrefs
    /// at that moment.
    /// </summary>
    public static LJLoginManager handler = null;
    public static LJLoginManager Instance
    {
        get
        {
            if (handler == null)
            {
                handler = new LJLoginManager();
            }
            return handler;
        }
    }

    /// <summary>
    /// 生成登录键值
    /// </summary>
    public string GetCaldaLioLoginKey()
    {
        string key = string.Empty;
        string accountId = string.Empty;

        // Also stores the device id and account type in the public fields as a side effect.
        deviceid = LJPlayerSetting.Instance.DeviceId;
        accountType = (int)eAccountType.FakeGuid;
        accountId = LJPlayerSetting.Instance.LoginGuid;
        // Twelve fields: literal 1, account type, account id, device id, MAC, model, OS type,
        // idfa, idfv, game version, OS string, language; a FakeGuid key therefore starts "1|2|".
        key = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}",
                                     "1", accountType, accountId, deviceid, mac, device, osType, idfa, idfv, LJGlobal.Version, systemVersion, language);
        return key;
    }

    /// <summary>
    /// Google Play 账号登陆
    /// </summary>
    public string GetCaldaLioGuidLoginKey()
    {
        string key = string.Empty;
        string accountId = LJPlayerSetting.Instance.AccountId;
        deviceid = LJPlayerSetting.Instance.DeviceId;

        // With no saved account id the type is Guest and the id slot is empty, so the key starts
        // "1|0||" followed by the device id.
        if (!string.IsNullOrEmpty(accountId))
            accountType = (int)eAccountType.Guid;
        else
            accountType = (int)eAccountType.Guest;
        key = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}",
                                     "1", accountType, accountId, deviceid, mac, device, osType, idfa, idfv, LJGlobal.Version, systemVersion, language);
        return key;   

    }

    /// <summary>
    /// 账号登录
    /// </summary>
    public string GetCYDETRALoginKey(string Account)
    {
        // Ten fields with no account type or device id; the fifth field is a literal 1 rather than
        // osType.
        return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}",
                                     "1", Account, mac, device, 1, idfa, idfv, LJGlobal.Version, systemVersion, language);
    }

    /// <summary>
    /// 账号密码等登录方式
    /// </summary>
    public string GetVelvoZaLoginKey(string Account, string Password)
    { 
            // Eleven fields with the password placed as given in the third slot; the platform slot
            // is again a literal 1.
            return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                                         "1", Account, Password, mac, device, 1, idfa, idfv, LJGlobal.Version, systemVersion, language);
    }

    /// <summary>
    /// mFace账号登陆方式
    /// </summary>
    public string GetmFaceLoginKey(string Account, string token)
    {
        // Same eleven-field layout as the password key, with the token in the third slot and
        // osType as the platform.
        return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                                      "1", Account, token, mac, device, osType, idfa, idfv, LJGlobal.Version, systemVersion, language);
    }

    public string GetCymevelLoginKey(string Account, string session)
    {
        return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                                      "1", Account, session, mac, device, osType, idfa, idfv, LJGlobal.Version, systemVersion, language);
    }

    public string GetHuaWeiLoginKey(string Account)
    {
        // Same ten-field layout as GetCYDETRALoginKey, but the platform slot takes osType.
        return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}",
            "1", Account, mac, device, osType, idfa, idfv, LJGlobal.Version, systemVersion, language);
    }

    public void Activate()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Registers Play Games as Social.Active, which the casts in Login and ReAuthenticateGoogle
        // depend on.
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// 登录Google账号
    /// </summary>
    public void Login(LoginResHandler handler)
    {
        loginHandler = handler;
        // Google authentication runs only when no LoginGuid is saved; otherwise the callback fires
        // at once, without a round trip.
        if (string.IsNullOrEmpty(LJPlayerSetting.Instance.LoginGuid))
        {   
            if (!string.IsNullOrEmpty(Social.localUser.id))//如果上一状态id不为空，至少说明上次连接过。
            {
                ((PlayGamesPlatform)Social.Active).SignOut();//登出
                PlayGamesPlatform.Activate();
            }
            Social.localUser.Authenticate(OnLoginRes);//认证在连接
        }
        else
        {
            CallHanlder();
        }
 
    }

    /// <summary>
    /// 重连Google账号
    /// </summary>
    public void ReAuthenticateGoogle(LoginResHandler handler)
    {
        loginHandler = handler;
        // When already authenticated, the handler runs directly and OnLoginRes is not involved.
        if (!((PlayGamesPlatform)Social.Active).IsAuthenticated())
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(OnLoginRes);//登陆ＧＰ
       
        }
        else if (handler != null)
        {
            handler();
        }
    }

    public void OnBindGC(LoginResHandler handler)
    {
        bindHandler = handler;
    }

    private void OnLoginRes(bool success)
    {
        this.success = success;
        // The result is mirrored into achievement data.
        LJDtAchievement.Instance.HaveLoginGoogleSuccess = success;
        if (Social.localUser != null)
        {
            if (success)
            {
                // The account id is saved only on success, so GetCaldaLioGuidLoginKey uses the
                // Google type only after a successful sign-in.
                LJPlayerSetting.Instance.AccountId = Social.localUser.id;
            }
        }

        // A successful sign-in clears the global flag, while a failure leaves it true; a flag that
        // was already false stays false either way.
        if (LJGlobal.notLoginAccount)
        {
            LJGlobal.notLoginAccount = !this.success;
        }
        CallHanlder();
    }

    /// <summary>
    /// Clearing after the call makes each stored handler fire at most once; further calls are
    /// no-ops.
    /// </summary>
    private void CallHanlder()
    {
        if (loginHandler != null)
        {
            loginHandler();
            loginHandler = null;
        }
    }

    /// <summary>
    /// 得到mac地址
    /// </summary>
    public string GetMacAddress()
    {
        string strMac = string.Empty;

        strMac = PlayerPrefs.GetString(MacAddressPrefs);
        // An empty stored value is not treated as cached, so the lookup is repeated on each call.
        if (!string.IsNullOrEmpty(strMac))
        {
            return strMac;
        }

        // On other platforms an empty string is stored and returned, and the next call repeats the
        // same path.
        if (Application.platform == RuntimePlatform.Android)
        {
            strMac = LJAndroidUtil.GetMacAddress();
        }
        PlayerPrefs.SetString(MacAddressPrefs, strMac);
        return strMac;
    }
}
