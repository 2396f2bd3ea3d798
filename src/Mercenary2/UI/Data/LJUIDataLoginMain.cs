/*
 * Holds the login-flow state that the login panels and their logic objects share. The four classes
 * derived from LJUIData each expose a lazily created static Instance. The getter drops an instance
 * whose IsDispose flag is set and builds a new one, so state lasts until disposal, and a caller
 * that cached the old reference keeps reading the old object. ServerData, ServerTeamData and the
 * LoginAccountData chain, with LoginBaseInfo and its AccountBaseInfo, only carry fields.
 * LJUIDataLoginServer also looks up servers in its list by position or by Id.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Data
{
    public class ServerData
    {
        public string name;
        public byte state;
        public int    Id;
        public string DisplayId;
        public byte NoticeState;
        public string NoticeUrl;
    }

    public class ServerTeamData
    {
        public string  TeamName;
        public int     TeamLevel;
        public int     TeamVip;
        public int     TeamIcon;
        public string  ServerId;
        public int     ServerIndex;
        public string  DisplayId;
    }
    

    public class AccountBaseInfo
    {
        public string name;
        public string email;
        public string gender;
        public string profileImage;
        public string phone;
        public bool IsGuest;
    }

    public class LoginBaseInfo
    {

        public string MemberIDN;
        public string GameLoginID;
        public string LoginID;
        public string Password;
        public string GameID;
        public string Token;
        public string BalancePoint;
        public string FreeCoins;
        public AccountBaseInfo moredata;
    }

    public class LoginAccountData
    {
        public int code=0;
        public string message;
        public LoginBaseInfo data;
    }

    // 登陆主界面
    public class LJUIDataLoginMain : LJUIData
    {
        public LJUIData.UICallBack selServerCallBack;  // 选择服务器回调
        public ServerData selData=new ServerData();
        /// <summary>
        /// LJUILogicAccount calls this with itself as the argument when the account panel hides; a
        /// null value is skipped.
        /// </summary>
        public LJUIData.UICallBack accountCloseCallBack; //账户界面关闭回调
        public bool AccountBtnIsUse { get; set; }
        public bool opCtrlVisible;

        /// <summary>
        /// Both start at -1, which is no list position, so GetServerData(-1) returns null until a
        /// server is chosen.
        /// </summary>
        public int selServerIndex=-1;
        public int selServerId = -1;

        public LoginAccountData mfaceAcount;

        public bool bIsNeedUpdateAccout;

        private static LJUIDataLoginMain handler = null;

        public static LJUIDataLoginMain Instance
        {
            get
            {
                // 单例释放标识判断
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                // 单例销毁判断
                if (handler == null)
                {
                    handler = new LJUIDataLoginMain();
                }

                return handler;
            }
        }
    }

    // 选服
    public class LJUIDataLoginServer : LJUIData
    {
        public List<ServerData> serversData = new List<ServerData>();
        public List<ServerTeamData> TeamData = new List<ServerTeamData>();  // 上次登录角色列表
        public byte        NoticeState;
        public string      NoticeUrl;
        public byte        MaintenanceNoticeState;
        public string      MaintenanceNoticeUrl;

        private static LJUIDataLoginServer handler = null;

        public static LJUIDataLoginServer Instance
        {
            get
            {
                // 单例释放标识判断
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                // 单例销毁判断
                if (handler == null)
                {
                    handler = new LJUIDataLoginServer();
                }

                return handler;
            }
        }

        /// <summary>
        /// Walks the list until the loop counter equals index, so it returns serversData[index] for
        /// any index from 0 to Count-1 and null otherwise; with three servers, index 3 or -1 gives
        /// null.
        /// </summary>
        public ServerData GetServerData(int index)
        {
            for (int i = 0; i < serversData.Count; i++)
            {
                if (i == index)
                {
                    return serversData[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position of the first server whose Id matches, scanning from the front. A
        /// miss also returns 0, the same result as a match on the first entry: with Ids 5 and 9, Id
        /// 9 gives 1 while both Id 5 and Id 7 give 0.
        /// </summary>
        public int GetServerIndexById(int Id)
        {
            for (int i = 0; i < serversData.Count; i++)
            {
                if (Id == serversData[i].Id)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// The first match wins when Ids repeat; an Id with no server gives string.Empty rather
        /// than null.
        /// </summary>
        public string GetDisplayIdById(int Id)
        {
            for (int i = 0; i < serversData.Count; i++)
            {
                if (serversData[i].Id == Id)
                {
                    return serversData[i].DisplayId;
                }
            }
            return string.Empty;
        }
    }

    // 登陆账号
    public class LJUIDataLoginAccount : LJUIData
    {
        /// <summary>
        /// LJUILogicAccount.UpdateInfo reads the saved settings with this same text written as
        /// literals, so a change here has to be made there as well.
        /// </summary>
        public const string UserNameKey = "userName";
        public const string UserPassWordKey = "userPassword";

        public string account=string.Empty;
        public string password=string.Empty;
        public string session=string.Empty;

        private static LJUIDataLoginAccount handler = null;

        public static LJUIDataLoginAccount Instance
        {
            get
            {
                // 单例释放标识判断
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                // 单例销毁判断
                if (handler == null)
                {
                    handler = new LJUIDataLoginAccount();
                }

                return handler;
            }
        }
    }

    // 重新登陆数据
    public class LJUIDataRelogin : LJUIData
    {
        /// <summary>
        /// LJUILogicConnect sends this request back as the Res of a relogin query when the connect
        /// panel's OK button is pressed; it is null until something assigns it.
        /// </summary>
        public Cymevel.Mercenary2.Data.Net.LJINetRequest Req { get; set; }
        public bool bshow;
        public  float fTimeScale = 5f;
        public float lastReConnectTime;

        private static LJUIDataRelogin handler = null;

        public static LJUIDataRelogin Instance
        {
            get
            {
                // 单例释放标识判断
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                // 单例销毁判断
                if (handler == null)
                {
                    handler = new LJUIDataRelogin();
                }

                return handler;
            }
        }
    }
}
