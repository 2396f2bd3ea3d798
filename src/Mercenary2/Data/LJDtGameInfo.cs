/*
 * Plain data holders for game configuration: address strings, the game server list, last-login
 * server and token, and per-server character summaries. GameInfo and its helper types have public
 * setters, so any code can fill them. LJDtGameInfo repeats most of GameInfo's values but keeps
 * most setters protected, so only it or a subclass assigns them, and it hands out a copy of its
 * server list. The two differ in places: ResourceVersion is an int in GameInfo but a ushort in
 * LJDtGameInfo, so moving a value across needs an explicit cast and anything above 65535 does not
 * fit; the CaldaLio and change-account addresses exist only in GameInfo.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Groups the address strings under one object; each string property is null until something
    /// assigns it.
    /// </summary>
    public  class GameUrls
    {
        /// <summary>
        /// 公告url
        /// </summary>
        public string AnnouncementUrl { get; set; }

        /// <summary>
        /// 新版本公告Url
        /// </summary>
        public string NewVersionNoticeUrl { get; set; }

        /// <summary>
        /// 资源 url
        /// </summary>
        public string ResourceUrl { get; set; }

        /// <summary>
        /// 汇率url
        /// </summary>
        public string ExchangeRateUrl { get; set; }

        /// <summary>
        /// 日志url
        /// </summary>
        public string LogUrl { get; set; }

        /// <summary>
        /// 游戏服务器列表 url
        /// </summary>
        public string TokenServerUrl { get; set; }

        /// <summary>
        /// 游戏客户端更新Url
        /// </summary>
        public string UpdateUrl { get; set; }

        /// <summary>
        /// 平台登陆URL
        /// </summary>
        public string PlatformLoginUrl { get; set; }

        /// <summary>
        /// 平台注册URL
        /// </summary>
        public string PlatformRegisterUrl { get; set; }

        /// <summary>
        /// 平台忘记密码URL
        /// </summary>
        public string PlatformForgetPwdUrl { get; set; }
    }





    /// <summary>
    /// One entry of the server list. Most properties are publicly settable, but NoticeState,
    /// NoticeUrl and FeedbackUrl have protected setters, so outside code can read them but never
    /// set them.
    /// </summary>
    public  class GameServerInfo
    {
        /// <summary>
        /// Server index in game server model.
        /// </summary>
        public int GameServerIndex { get; set; }

        public int GameServerId { get; set; }

        public string GameServerName { get; set; }

        public string GameServerIp { get; set; }

        public string DisplayId { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Per-server address string, separate from the notice and feedback addresses below.
        /// </summary>
        public string BulltinServerUrl { get; set; }

        /// <summary>
        /// 服务器状态 0正常，1火爆， 2维护，-1未知
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Only GameServerInfo or a subclass can assign this; otherwise it keeps the byte default
        /// of 0.
        /// </summary>
        public byte NoticeState { get; protected set; }

        public string NoticeUrl { get; protected set; }

        public string FeedbackUrl { get; protected set; }

        

    }

    /// <summary>
    /// Per-server character summary; here the server id is a string, while GameServerInfo holds
    /// GameServerId as an int.
    /// </summary>
    public class GameServerTeam
    {
        /// <summary>
        /// 角色名字
        /// </summary>
        public String TeamName { get; set; }
        /// <summary>
        /// 角色等级
        /// </summary>
        public int TeamLevel { get; set; }
        /// <summary>
        ///  vip级别
        /// </summary>
        public int TeamVip { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public int TeamIcon { get; set; }
        /// <summary>
        /// 服务器
        /// </summary>
        public int ServerIndex { get; set; }
        /// <summary>
        /// SERVERID
        /// </summary>
        public string ServerId { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string DisplayId { get; set; }

    }

    /// <summary>
    /// 选服界面中最近登录的两台服务器的信息
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// A public field rather than a property like the other members; it starts at 0.
        /// </summary>
        public int ServerState;

        public int ServerId { get; set; }
        public string ServerName { get; set; }

        public string ServerIp { get; set; }

        public int Port { get; set; }

    }

    /// <summary>
    ///  “确定”按钮后的登录模型
    /// </summary>
    public class CLoginModel
    {
        /// <summary>
        /// Server Info
        /// </summary>
        public ServerInfo ServerInfos;

        /// <summary>
        /// 登录状态 2 为新服
        /// </summary>
        public int LoginState { get; set; }

        /// <summary>
        /// 登录的token
        /// </summary>
        public string Token { get; set; }
    }


    /// <summary>
    /// Mutable form of the game information with public setters on every property; GameServerInfos
    /// and GameServerTeams are null until assigned.
    /// </summary>
    public  class GameInfo
    {
        /// <summary>
        /// 登录model
        /// </summary>
        public CLoginModel LoginModel;

        /// <summary>
        /// 游戏id
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 游戏名称
        /// </summary>
        public string GameName { get; set; }

        /// <summary>
        /// 资源版本
        /// </summary>
        public int ResourceVersion { get; set; }

        /// <summary>
        /// A bool kept beside the string AdState below; nothing in this class links the two.
        /// </summary>
        public bool AdStatus { get; set; }

        public string TalkingData { get; set; }

        /// <summary>
        /// 游戏的各项
        /// </summary>
        public GameUrls GameUrls { get; set; }


        /// <summary>
        /// Returned by reference, so callers share and can change this list, unlike
        /// LJDtGameInfo.GameServerInfos, which returns a copy.
        /// </summary>
        public List<GameServerInfo> GameServerInfos { get; set; }

        /// <summary>
        /// 是否强制更新
        /// </summary>
        public int NeedForceUpdate { get; set; }

        /// <summary>
        /// 广告状态
        /// </summary>
        public string AdState { get; set; }

        /// <summary>
        /// byte state flag; it defaults to 0 when never set.
        /// </summary>
        public byte NoticeState { get; set; }

        public string NoticeUrl { get; set; }

        public byte UpdateState { get; set; }

        public string UpdateUrl { get; set; }

        /// <summary>
        /// This and the three CaldaLio addresses after it have no counterpart in LJDtGameInfo.
        /// </summary>
        public string CaldaLioIdentifyServerUrl { get; set; }

        public string CaldaLioAllServerInfoUrl { get; set; }

        public string CaldaLioServerInfosUrl { get; set; }

        public string CaldaLioSwitchCodeConfirmUrl { get; set; }

        public byte MaintenanceNoticeState { get; set; }

        public string MaintenanceNoticeUrl { get; set; }

        public byte MaintenanceWillNoticeState { get; set; }

        public string MaintenanceWillNoticeUrl { get; set; }

        public string PushMessageRegisterDeviceTokenUrl { get; set; }

        public int LowSpeedValue { get; set; }

        public string FeedbackUrl { get; set; }

        public int MfaceResVersion { get; set; }

        /// <summary>
        /// Stored as an int here and in LJDtGameInfo.
        /// </summary>
        public int MD5CheckState { get; set; }

        public string NoThreadModelKey { get; set; }

        public List<GameServerTeam> GameServerTeams { get; set; }

        /// <summary>
        /// 切换账户的历史服务器
        /// </summary>
        public string ChangeCaldaLioIdentifyServerUrl { get; set; }
        /// <summary>
        /// 切换账户验证cookie
        /// </summary>
        public string ChangeCaldaLioIdentifyUrl { get; set; }
    }

    /// <summary>
    /// Game information held as LJData. LoginModel starts null and is a public field;
    /// LowSpeedValue, NoThreadModelKey, MfaceResVersion and GameServerTeams also keep public
    /// setters, while every other property can only be set by this class or a subclass.
    /// </summary>
    public  class LJDtGameInfo : LJData
    {
        /// <summary>
        /// 登录model
        /// </summary>
        public CLoginModel LoginModel=null;

        /// <summary>
        /// 游戏id
        /// </summary>
        public int GameId { get; protected set; }

        /// <summary>
        /// 游戏名称
        /// </summary>
        public string GameName { get; protected set; }

        /// <summary>
        /// 资源版本
        /// </summary>
        public ushort ResourceVersion { get; protected set; }

        /// <summary>
        /// bool flag kept apart from the string AdState further down.
        /// </summary>
        public bool AdStatus { get; protected set; }

        public string TalkingData { get; protected set; }

        /// <summary>
        /// 游戏的各项
        /// </summary>
        public GameUrls GameUrls { get; protected set; }

        /// <summary>
        /// Backing store for GameServerInfos; only this class or a subclass can assign it, and it
        /// is null until then.
        /// </summary>
        protected List<GameServerInfo> gameServerInfos;


        /// <summary>
        /// Read-only from outside: there is no setter, so the list can only change through
        /// gameServerInfos.
        /// </summary>
        public List<GameServerInfo> GameServerInfos
        {
            get
            {
                // Each read copies the references into a new List, so adding or removing entries
                // on the result leaves gameServerInfos untouched, though the GameServerInfo
                // objects are shared. With 30 servers, every read allocates a list of 30.
                // gameServerInfos must be assigned first, since new List<T>(null) throws
                // ArgumentNullException.
                return new List<GameServerInfo>(this.gameServerInfos);
            }
        }

        /// <summary>
        /// 是否强制更新
        /// </summary>
        public int NeedForceUpdate { get; protected set; }

        /// <summary>
        /// 广告状态
        /// </summary>
        public string AdState { get; protected set; }

        public byte NoticeState { get; protected set; }

        public string NoticeUrl { get; protected set; }

        public byte UpdateState { get; protected set; }

        public string UpdateUrl { get; protected set; }
        /// <summary>
        /// The maintenance notice values, like the update values above, can only be assigned by
        /// this class or a subclass.
        /// </summary>
        public byte MaintenanceNoticeState { get; protected set; }

        public string MaintenanceNoticeUrl { get; protected set; }

        public byte MaintenanceWillNoticeState { get; protected set; }

        public string MaintenanceWillNoticeUrl { get; protected set; }

        public string PushMessageRegisterDeviceTokenUrl { get; protected set; }

        /// <summary>
        /// Publicly settable, unlike most neighbouring properties.
        /// </summary>
        public int LowSpeedValue { get; set; }

        public string FeedbackUrl { get; protected set; }

        public int MD5CheckState { get; protected set; }

        public string NoThreadModelKey { get; set; }

        public int MfaceResVersion { get; set; }

        public List<GameServerTeam> GameServerTeams { get; set; }
    }
}
