using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 管理踢
    /// </summary>
    public class LJKickByManagerProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Text shown to the player after a kick by management.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// 请求平台切换码返回
    /// </summary>
    public class LJGeneratePlatformSwitchCodeResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Code the player enters on the other platform to move the account.
        /// </summary>
        public string Code { set; get; }

        /// <summary>
        /// The code is no longer accepted after this time.
        /// </summary>
        public DateTime ExpireTime { set; get; }
    }

    /// <summary>
    /// 平台切换码信息
    /// </summary>
    [Serializable]
    public class LJPlatformSwitchInfo
    {
        /// <summary>
        /// 64-bit user id, wider than the int ServerId beside it.
        /// </summary>
        public Int64 UserId { set; get; }

        /// <summary>
        /// Server the account belongs to; a code only makes sense together with this id.
        /// </summary>
        public int ServerId { set; get; }

        /// <summary>
        /// Same switch code as in the generate reply, stored with its owner so it can be
        /// serialized.
        /// </summary>
        public string Code { set; get; }

        /// <summary>
        /// Stored expiry, so a saved code can be checked before it is used.
        /// </summary>
        public DateTime ExpireTime { set; get; }
    }

    /// <summary>
    /// 提交绑定时返回
    /// </summary>
    public class LJAccountInfo
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public string CharId { set; get; }

        /// <summary>
        /// 是否充值过
        /// </summary>
        public bool IsCharge { set; get; }

        /// <summary>
        /// 账号类型
        /// </summary>
        public LJAccountTypeEnum AccountType { set; get; }

        /// <summary>
        /// 平台账户ID
        /// </summary>
        public string Account { set; get; }

        /// <summary>
        /// uin
        /// </summary>
        public string Uin { set; get; }

        /// <summary>
        /// FaceBookId
        /// </summary>
        public string FacebookId { set; get; }
        
        /// <summary>
        /// 设备操作系统
        /// </summary>
        public int DeviceOSType { set; get; }

        /// <summary>
        /// 设备id
        /// </summary>
        public string DeviceId { set; get; }

        /// <summary>
        /// macid
        /// </summary>
        public string Mac { set; get; }

        /// <summary>
        /// IDFA
        /// </summary>
        public string IDFA { set; get; }

        /// <summary>
        /// IDFV
        /// </summary>
        public string IDFV { set; get; }
    }

    /// <summary>
    /// 提交绑定返回
    /// </summary>
    public class LJPlatformSwitchResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Result of the bind submission; the meaning of nonzero values is set by the server.
        /// </summary>
        public int ErrorCode { set; get; }
    }

    /// <summary>
    /// 查询绑定数据返回
    /// </summary>
    public class LJPlatformSwitchQueryResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Bound account found by the query; can be absent when nothing is bound.
        /// </summary>
        public LJAccountInfo AccountInfo { set; get; }
    }

    /// <summary>
    /// 资源更新结果
    /// </summary>
    public class LJCharUpdateFileResultProtocol : LJClientReicveProtocolBase
    {

    }


    /// <summary>
    /// 邦定平台(厂商）结果
    /// </summary>
    public class LJCharBindResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 新角色信息
        /// </summary>
        public LJCaldalioCharInfo NewInfo { set; get; }

        /// <summary>
        /// 0正确，//角色存在 , // 参数错误，//帐号已被使用
        /// </summary>
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// 免费挂机
    /// </summary>
    public class LJCharFreeAutoFightResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Nullable: empty when no free auto-fight is running.
        /// </summary>
        public DateTime? StartTime { get; set; }
    }

    /// <summary>
    /// 更新领取奖励的信息
    /// </summary>
    public class LJCharUpdateAwardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 修炼每个关卡的奖励
        /// </summary>
        public Dictionary<string, LJStarAward> PveStarAward { set; get; }

        /// <summary>
        /// 因为只有影响到领取，所以信息里面只用了idx，已领取的idx列表信息
        /// </summary>
        public Dictionary<string, string> MasterTaskAward { set; get; }

        //签到奖励
        public List<LJSignAward> SignAwards { set; get; }
    }

    /// <summary>
    /// 签到奖励
    /// </summary>
    public class LJSignAward
    {
        /// <summary>
        /// 月份
        /// </summary>
        public int Month { set; get; }

        /// <summary>
        /// 签到天数
        /// </summary>
        public int Times { set; get; }

        /// <summary>
        /// 奖励物品
        /// </summary>
        public List<LJGoodsInfo> Award { set; get; }

        /// <summary>
        /// 双倍
        /// </summary>
        public int Double { set; get; }

    }

    /// <summary>
    /// 星级奖励
    /// </summary>
    public class LJStarAward
    {
        /// <summary>
        /// 1，星级奖励领取状态
        /// </summary>
        public List<string> StarAwards { set; get; }
    }
}
