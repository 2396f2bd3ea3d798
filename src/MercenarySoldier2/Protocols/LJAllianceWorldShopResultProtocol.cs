using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A world shop item definition with its unlock cost and honour costs.
    /// </summary>
    public class LJWorldItemInfo
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 物品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 物品图标
        /// </summary>
        public int ItemIconId { get; set; }

        /// <summary>
        /// 物品品质
        /// </summary>
        public int ItemQuality { get; set; }

        /// <summary>
        /// 物品类型
        /// </summary>
        public LJItemTypeEnum ItemType { get; set; }

        /// <summary>
        /// 解锁所需荣誉
        /// </summary>
        public int UnLockHonour { get; set; }

        /// <summary>
        /// 军团荣誉
        /// </summary>
        public int AllianceHonour { get; set; }

        /// <summary>
        /// 个人荣誉
        /// </summary>
        public int Honour { get; set; }
    }

    /// <summary>
    /// Shop catalogue keyed by item ID as a string, together with the player's owned counts.
    /// </summary>
    public class LJAllianceWorldShopResultProtocol : LJClientReicveProtocolBase
    {
        public Dictionary<string, LJWorldItemInfo> Items { get; set; }

        /// <summary>
        ///  解锁物品<物品ID, 已获得数量>
        /// </summary>
        public Dictionary<string, int> PlayerItems { get; set; }
    }

    public class LJAllianceWorldShopInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        ///  解锁物品<物品ID, 已获得数量>
        /// </summary>
        public Dictionary<string, int> Items { get; set; }
    }

    /// <summary>
    /// The lowercase property name is kept as it stands, since serializers that match names exactly
    /// depend on it.
    /// </summary>
    public class LJAllianceWorldShopBuyResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        ///  解锁物品<物品ID, 已获得数量>
        /// </summary>
        public Dictionary<string, int> items { get; set; }
        /// <summary>
        /// 玩家剩余荣誉
        /// </summary>
        public int Honour { get; set; }
    }

    /// <summary>
    /// Guild level reply after spending honour.
    /// </summary>
    public class LJAllianceLevelUpResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 军团等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 玩家剩余荣誉
        /// </summary>
        public int Honour { get; set; } 
    }

    /// <summary>
    /// Donation panel state. IsLimit and CoolDownTime together gate further donations.
    /// </summary>
    public class LJAllianceWorldDonationInfoResultProtocol : LJClientReicveProtocolBase
    {
        // 是否限制捐赠
        public bool IsLimit { get; set; }

        // 冷却时间
        public DateTime CoolDownTime { get; set; }

        // 捐赠最多
        public LJDonationItemTypeEnum MoreDonation { get; set; }

        // 贡献最多
        public LJDonationItemTypeEnum MostDonation { get; set; }

        // 捐赠最多
        public int MoreStoneId { get; set; }

        // 贡献最多
        public int MostStoneId { get; set; }

        // 玩家剩余荣誉
        public int Honour { get; set; }
    }

    /// <summary>
    /// Reply after clearing the donation cooldown.
    /// </summary>
    public class LJAllianceWorldClearCDResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 是否限制捐赠
        /// </summary>
        public bool IsLimit { get; set; }

        // 冷却时间
        public DateTime CoolDownTime { get; set; }
    }

    /// <summary>
    /// State of one guild technology.
    /// </summary>
    public class LJTechnologyInfo
    {
        /// <summary>
        /// 科技ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 星级
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 经验
        /// </summary>
        public int Exp { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        public LJAttrTypeEnum AttrType { get; set; }
    }

    public class LJAllianceTechnologyInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 科技信息
        /// </summary>
        public Dictionary<string, LJTechnologyInfo> TechnologyInfos { get; set; }
    }

    /// <summary>
    /// Technology state after adding experience; Stars may have risen.
    /// </summary>
    public class LJAllianceTechnologyAddExpResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 科技ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 星级
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 经验
        /// </summary>
        public int Exp { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public int AttrValue {get;set;}
    }



}
