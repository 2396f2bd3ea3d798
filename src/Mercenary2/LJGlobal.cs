using UnityEngine;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Login platform the build runs on; LJGlobal.PlatformType picks how the login key is built.
    /// </summary>
    public enum GameLoginPlatform
    {
        GLP_VelvoZa,
        GLP_JOYO,
        GLP_ANDROID,
        GLP_GOOGLEPLAY,
        GLP_GAMECENTER,
        GLP_MFACE360,
        GLP_CYMEVEL,
        GLP_HUAWEI
    }

    /// <summary>
    /// Process-wide values shared by login, guide and settings: service URLs from the game config,
    /// the chosen server and the login state.
    /// </summary>
    public static class LJGlobal
    {
        /// <summary>
        /// Client version sent with every login and shown on the loading screen.
        /// </summary>
        public static string Version = "1.0.0";

        /// <summary>
        /// Account and password login (LJLoginManager.GetVelvoZaLoginKey).
        /// </summary>
        public static GameLoginPlatform PlatformType = GameLoginPlatform.GLP_VelvoZa;

        /// <summary>
        /// Lock shared by the level-loading thread and the main thread.
        /// </summary>
        public static readonly object MainThreadObject = new object();

        #region Service URLs, filled from the game config (LJPDtGameInfo)
        public static string CaldaLioIdentifyServerUrl = string.Empty;
        public static string ChangeCaldaLioIdentifyServerUrl = string.Empty;
        public static string ChangeCaldaLioIdentifyUrl = string.Empty;
        public static string CaldaLioServerInfosUrl = string.Empty;
        public static string CaldaLioGetSwitchCodeUrl = string.Empty;
        public static string CaldaLioAllServerInfoUrl = string.Empty;
        #endregion

        #region Login
        public static string LastLoginKey = string.Empty;
        public static bool DonotClickLoginBtn = false;
        public static bool SwitchPlatform = false;
        public static string SaveSwitchPlatformCode = string.Empty;
        public static bool SameServer = false;
        public static bool showGoogleLoginDialog = false;

        /// <summary>
        /// Guest login (no account bound); kept in the player settings.
        /// </summary>
        public static bool notLoginAccount
        {
            get { return LJPlayerSetting.Instance.notLoginAccount; }
            set { LJPlayerSetting.Instance.notLoginAccount = value; }
        }

        /// <summary>
        /// Last played server, kept in the player settings; -1 before the first choice.
        /// </summary>
        public static int SaveServerId
        {
            get { return LJPlayerSetting.Instance.SaveServerId; }
            set { LJPlayerSetting.Instance.SaveServerId = value; }
        }

        public static string SaveServerIp = string.Empty;
        public static int SaveServerPort = 0;
        public static string SaveserverName = string.Empty;
        public static int SaveServerState = 0;
        public static string SaveDisplayId = string.Empty;
        #endregion

        #region Language
        public static bool IsInitLanguageSetting = false;
        public static bool IsChangeLanguageShow = false;
        #endregion

        #region Guide
        public static bool IsVirBattle = false;
        public static bool isGuider = false;
        /// <summary>
        /// True while a full-screen panel (the game notice) covers the city.
        /// </summary>
        public static bool isScreen = false;
        public static GameObject guiderTargetObj = null;
        public static int GuideId = 0;
        #endregion
    }
}
