/*
 * Holds the replies a client receives after character actions: icon or language change, sign-in,
 * currency exchange, point purchase, guide and story completion, and box or gift collection. Each
 * class only holds auto-properties and has no logic. The ...Protocol classes derive from
 * LJClientReicveProtocolBase. LJExchangeInfo and LJOperate are element types, and LJExchangeInfo
 * fills the ExchangeInfos list of the exchange reply.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 更换头像id
    /// </summary>
    public class LJCharChangeIconResultProtocol : LJClientReicveProtocolBase
    {
        public int NewIconId { set; get; }
    }

    /// <summary>
    /// 更换语言
    /// </summary>
    public class LJCharChangeLanguageResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// The language is a plain int code rather than an enum, so the type does not limit its
        /// values.
        /// </summary>
        public int NewLanguage { set; get; }
    }

    /// <summary>
    /// 签到结果
    /// </summary>
    public class LJCharSigninResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Together with SigninTimes, this records when the last sign-in happened and how many
        /// sign-ins have been counted.
        /// </summary>
        public DateTime LastSigninTime { set; get; }

        public int SigninTimes { set; get; }

        /// <summary>
        /// 是否双倍
        /// </summary>
        public int SigninDouble { set; get; }
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public class LJExchangeInfo
    {
        /// <summary>
        /// 需要支付的钱
        /// </summary>
        public int PayMoney { set; get; }

        /// <summary>
        /// 获得的钱
        /// </summary>
        public int GainMoney { set; get; }

        /// <summary>
        /// 是否暴击
        /// </summary>
        public int Critical { set; get; }
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public class LJCharExchangeMoneyResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 类型（大于0支付的金币，等于0支付的钻石）
        /// </summary>
        public LJExchangeMoneyTypeEnum type { set; get; }

        /// <summary>
        /// 兑换次数
        /// </summary>
        public int ExchangeTimes { set; get; }

        /// <summary>
        /// 最后一次兑换金币时间
        /// </summary>
        public DateTime LastExchangeTime { set; get; }

        /// <summary>
        /// 兑换信息
        /// </summary>
        public List<LJExchangeInfo> ExchangeInfos { set; get; }
    }


    /// <summary>
    /// 购买不动点
    /// </summary>
    public class LJCharBuySkillPointResultProtocol : LJClientReicveProtocolBase
    {
        public int SkillPoint { set; get; }

        /// <summary>
        /// Nullable, so the reply may carry no recovery time at all, unlike the other DateTime
        /// fields in this file.
        /// </summary>
        public DateTime? SkillPointRecoveryTime { set; get; }

        public int BuySkillPointTimes { set; get; }
    }

    /// <summary>
    /// 新手指引完成
    /// </summary>
    public class LJCharGuideFinishResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Several guide ids travel in this single string rather than in a list, and this class
        /// does not define how they are separated.
        /// </summary>
        public string GuideIds { set; get; }
        
    }

    /// <summary>
    /// 剧情完成
    /// </summary>
    public class LJCharStoryFinishResultProtocol : LJClientReicveProtocolBase
    {
        public int StoryId { set; get; }
    }

    /// <summary>
    /// 特效的东西
    /// </summary>
    public class LJOperate
    {
        /// <summary>
        /// BeginTime and EndTime bound the period an entry covers, while OptType, Contents and Rate
        /// describe what it applies.
        /// </summary>
        public DateTime BeginTime { set; get; }

        public DateTime EndTime { set; get; }

        public LJOptTypeEnum OptType { set; get; }

        public string Contents { set; get; }

        public float Rate { set; get; }
    }

    /// <summary>
    /// 领取城池宝箱
    /// </summary>
    public class LJCharPickCityBoxResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJGoodsInfo> CityBoxes { set; get; }
    }

    /// <summary>
    /// Has the same shape as LJCharPickCityBoxResultProtocol: the reply is only the list of goods
    /// granted.
    /// </summary>
    public class LJCharDrawGiftResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJGoodsInfo> GoodsInfo { set; get; }
    }
}
