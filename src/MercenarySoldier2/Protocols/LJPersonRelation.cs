using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 玩家间关系
    /// </summary>
    public class LJFriendGetCharInfosResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Friend list returned in full.
        /// </summary>
        public List<LJCharFriendInfo> CharFriendInfos { set; get; }
    }

    /// <summary>
    /// 好友信息
    /// </summary>
    public class LJCharFriendInfo
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 头像
        /// </summary>
        public int Icon { set; get; }

        /// <summary>
        /// 角色名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 在线状态
        /// </summary>
        public LJFriendOnlineType OnlineType { set; get; }

        /// <summary>
        /// 是否赠送过自己
        /// </summary>
        public bool IsSend { set; get; }
    }

    /// <summary>
    /// 赠送信达力返回
    /// </summary>
    public class LJFriendPresentXdlResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 好友id
        /// </summary>
        public string FriendId { set; get; }
    }

    /// <summary>
    /// 一键赠送信达力返回
    /// </summary>
    public class LJFriendAllPresentXdlResultProtocol : LJClientReicveProtocolBase
    {
        
    }


    /// <summary>
    /// 删除好友返回
    /// </summary>
    public class LJFriendDeleteResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 好友id
        /// </summary>
        public string FriendId { set; get; }

    }

    /// <summary>
    /// 调整备注名返回
    /// </summary>
    public class LJFriendChangeNameResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 好友id
        /// </summary>
        public string FriendId { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Name { set; get; }
    }

    /// <summary>
    /// 查询陌生人返回
    /// </summary>
    public class LJFriendGetStrangersResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Strangers suggested as new friends.
        /// </summary>
        public List<LJStrangersInfo> StrangersInfos { set; get; }
    }

    /// <summary>
    /// 陌生人信息
    /// </summary>
    public class LJStrangersInfo
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 头像示意
        /// </summary>
        public int Icon { set; get; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 争霸赛排名
        /// </summary>
        public int ArenaRank { set; get; }
    }

    /// <summary>
    /// 好友请求返回
    /// </summary>
    public class LJFriendRequestResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 请求编号
        /// </summary>
        public string RequestId { set; get; }
    }

    /// <summary>
    /// 搜索请求返回
    /// </summary>
    public class LJFriendSearchResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Search hits, in the same shape as the stranger list.
        /// </summary>
        public List<LJStrangersInfo> StrangersInfos { set; get; }
    }

    /// <summary>
    /// 查看领取信达力信息
    /// </summary>
    public class LJFriendGetAwardInfosResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 今日剩余领取信达力次数 
        /// </summary>
        public int RemainAwardXdlNum { set; get; }

        /// <summary>
        /// 可以领取信达力信息
        /// </summary>
        public List<LJFriendAwardInfo> AwardInfos { set; get; }
    }

    /// <summary>
    /// 信达力领奖信息
    /// </summary>
    public class LJFriendAwardInfo
    {
        /// <summary>
        /// 角色
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipRank { set; get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { set; get; }

        /// <summary>
        /// 头像
        /// </summary>
        public int Icon { set; get; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 货币类型
        /// </summary>
        public LJMoneyTypeEnum MoneyType { set; get; }

        /// <summary>
        /// 可以领取的数量
        /// </summary>
        public int MoneyNum { set; get; }
    }


    /// <summary>
    /// Reply to claiming the gift from one friend; it names the friend and the currency.
    /// </summary>
    public class LJFriendGetAwardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 角色
        /// </summary>
        public string FriendId { set; get; }

        /// <summary>
        /// 货币类型
        /// </summary>
        public LJMoneyTypeEnum MoneyType { set; get; }
    }

    /// <summary>
    /// 领取更多信达力
    /// </summary>
    public class LJFriendGetAwardMoreResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Gifts already claimed in the bulk claim, so the client can mark each as taken.
        /// </summary>
        public List<LJFriendAwardInfo> AlreadyAwards { set; get; }
    }

    /// <summary>
    /// 获取好友申请返回
    /// </summary>
    public class LJFriendGetRequestInfosResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Pending friend requests, each a stranger record plus a message.
        /// </summary>
        public List<LJFriendRequestInfo> RequestInfos { set; get; }
    }

    /// <summary>
    /// 好友申请信息
    /// </summary>
    public class LJFriendRequestInfo : LJStrangersInfo
    {
        /// <summary>
        /// 申请留言
        /// </summary>
        public string Message { set; get; }

    }

    /// <summary>
    /// 操作好友申请
    /// </summary>
    public class LJFriendRequestOperateResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 申请id
        /// </summary>
        public string RequestId { set; get; }

        /// <summary>
        /// Accept or refuse applied to that request.
        /// </summary>
        public LJFriendRequestOpt RequestOpt { set; get; }
    }

    /// <summary>
    /// 一键操作好友申请
    /// </summary>
    public class LJFriendAllRequestOptResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public LJFriendRequestOpt RequestOpt { set; get; }

        /// <summary>
        /// 都接受的角色
        /// </summary>
        public List<string> AlreadyAccepteList { set; get; }
    }
}
