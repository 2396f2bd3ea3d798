using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// S->C
    /// 角色信息返回协议
    /// </summary>
    public class LJCharInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        /// 角色名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 头像Id
        /// </summary>
        public string HeadIcon { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public ushort Level { get; set; }

        /// <summary>
        /// 经验 MaxInt32
        /// </summary>
        public uint Exp { get; set; }

        /// <summary>
        /// 工会Id
        /// </summary>
        public int AllianceId { get; set; }

        /// <summary>
        /// Alliance name for AllianceId.
        /// </summary>
        public string AllianceName { get; set; }
        /// <summary>
        /// 钻石 CountInt32
        /// </summary>
        public int Diamond { get; set; }

        /// <summary>
        /// 金币 MaxInt32
        /// </summary>
        public int Gold { get; set; }

        /// <summary>
        /// 当前体力 MaxInt32
        /// </summary>
        public int CurStrength { get; set; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public LJVipRankEnum VipLevel { get; set; }

        /// <summary>
        /// VIP经验 MaxInt32
        /// </summary>
        public int VipExp { get; set; }

        /// <summary>
        /// 龙币（抽龙令，城堡商店购买消耗）
        /// </summary>
        public int DragonCoin { get; set; }

        /// <summary>
        /// 种族勋章（抽种族令，种族商店购买消耗）
        /// </summary>
        public int RacePoint { get; set; }

        /// <summary>
        /// 秘宝币（抽秘宝令，秘宝商店购买消耗）
        /// </summary>
        public int MysticCastleCoin { get; set; }

        /// <summary>
        /// 神谕（抽神谕令，晶石商店购买消耗）
        /// </summary>
        public int SublimeCoin { get; set; }


        /// <summary>
        /// 联盟币（抽联盟令，联盟商店商店购买消耗）
        /// </summary>
        public int AllianceCoin { get; set; }

        /// <summary>
        /// 青砂矿（抽高级令，集市商店商店购买消耗）
        /// </summary>
        public int ResourceCoin { get; set; }

        /// <summary>
        /// 个人贡献值，升级联盟中的特定功能消耗
        /// </summary>
        public int Contribution { get; set; }

        /// <summary>
        /// 总贡献
        /// </summary>
        public int ContributionSum { get; set; }

        /// <summary>
        /// 耐久值
        /// </summary>
        public int StaminaPoint { get; set; }

        /// <summary>
        /// 荣誉值，跨服竞技场用
        /// </summary>
        public int Honour { get; set; }

        /// <summary>
        /// 守护值结束时间
        /// </summary>
        public DateTime DefendEndTime { get; set; }

        /// <summary>
        /// 改名时间
        /// </summary>
        public DateTime ChangeNameTime { get; set; }

        /// <summary>
        /// 上次签到时间
        /// </summary>
        public DateTime LastSigninTime { get; set; }

        /// <summary>
        /// 今日签到次数
        /// </summary>
        public int SigninTimes { get; set; }

        /// <summary>
        /// 签到翻倍标记
        /// </summary>
        public int SigninDouble
        {
            get;
            set;
        }

        /// <summary>
        /// 兑换信息
        /// </summary>
        public string ExchangeMoney { get; set; }

        /// <summary>
        /// 剩余技能点
        /// </summary>
        public int SkillPoint { get; set; }

        /// <summary>
        /// 技能点恢复的时间，没充满时才有
        /// </summary>
        public DateTime? SkillPointRecoveryTime { get; set; }

        /// <summary>
        /// 购买技能点的次数
        /// </summary>
        public int BuySkillPointTimes { get; set; }

        /// <summary>
        /// 月卡信息
        /// </summary>
        public int MonthCards { get; set; }

        /// <summary>
        /// 大月卡
        /// </summary>
        public int BigMonthCards { get; set; }

        /// <summary>
        /// 已扫荡的次数,新玩法的扫荡
        /// </summary>
        public int AlreadySweepNum { get; set; }

        /// <summary>
        /// 每日重置时间
        /// </summary>
        public DateTime NextResetTime { get; set; }

        /// <summary>
        /// 玩家引导步骤
        /// </summary>
        public string GuideFinishList { get; set; }

        /// <summary>
        /// 剧情步骤 参数串
        /// </summary>
        public string StoryFinishList { get; set; }

        #region 充值信息
        /// <summary>
        /// 充值信息，key为charid+pid
        /// </summary>
        public Dictionary<string, LJPayProduction> PayTimes { get; set; }

        #endregion

        #region 玩家操作指引
        /// <summary>
        /// 是否开启引导
        /// </summary>
        public bool IsOpenGuide { get; set; }
        /// <summary>
        /// 设置大乱斗服务器是否开启，服务器端使用
        /// </summary>
        public bool IsOpenBogusWar { get; set; }
        /// <summary>
        /// 是否收集错误信息
        /// </summary>
        public bool IsCollectError { get; set; }
        /// <summary>
        /// 玩家是否开启talkingdata的统计，true=开启了统计
        /// </summary>
        public bool IsOpenTalkingData { get; set; }
        #endregion

        /// <summary>
        /// 策划运营,活动公告
        /// </summary>
        public List<LJOperate> OperateList
        {
            get;
            set;
        }

        /// <summary>
        /// 剩余可翻开宝箱
        /// </summary>
        public int CityBoxCount
        {
            get;
            set;
        }

        /// <summary>
        /// 本次活动累计翻宝箱次数
        /// </summary>
        public int UseBoxCount
        {
            get;
            set;
        }

        /// <summary>
        /// 累积翻宝箱总次数
        /// </summary>
        public int UseBoxSum
        {
            get;
            set;
        }

        /// <summary>
        /// 是否已经下载内容包
        /// </summary>
        public bool IsDownSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gosu角色信息
        /// </summary>
        public LJCaldalioCharInfo CaldalioInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 东8区为480
        /// </summary>
        public int UtcOffset
        {
            // Offset in minutes, so UTC+8 gives 480.
            get;
            set;
        }

        /// <summary>
        /// 后台配置的语言编号，为1则前端默认语言为英语
        /// </summary>
        public int Language
        {
            // A value of 1 makes English the client's default language.
            get;
            set;
        }

        /// <summary>
        /// 维护时间
        /// </summary>
        public LJMaintenanceTime MaintenanceTime
        {
            get;
            set;
        }

        /// <summary>
        /// 记录前端更新文件的下载进度
        /// </summary>
        public string UpdateFileState
        {
            get;
            set;
        }

        /// <summary>
        /// 正在开启的运营活动
        /// </summary>
        public List<LJOperatingActivity> OperatingActivities
        {
            get;
            set;
        }

        /// <summary>
        /// 充值Vip限制
        /// </summary>
        public LJVipResetLimit VipLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 角色连续自动6战开始时间
        /// </summary>
        public DateTime? FreeAutoWarStarTime
        {
            // Start of the six-fight auto run; null when none is active.
            get;
            set;
        }

        /// <summary>
        /// 获取已经观看视频次数
        /// </summary>
        public int AlreadyVideoNum
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Payment count and first payment time per product.
    /// </summary>
    public class LJPayProduction
    {
        /// <summary>
        /// 充值产品ID(在测试服中存储的时候会去掉开头的"2")
        /// </summary>
        public string ProductId { get; set; }

        public int PayNum { get; set; }

        /// <summary>
        /// 首充时间
        /// </summary>
        public DateTime FirstPayTime { get; set; }
    }
}
