/*
 * Push message that carries what changed for a character: currencies, heroes, bag slots, arena,
 * tasks, mail, timers, limits and activities. Every section is a reference type or a plain value,
 * so an unset section reads as null, zero or false. Dictionary keys are strings even where they
 * hold numbers or GUIDs, such as bag positions, task ids or item types, so readers must parse them
 * back. Three small records declared beside it hold level and experience, VIP rank and total VIP
 * experience, and buy/reset counters with their maxima.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {

    /// <summary>
    /// 角色信息改变推送通知
    /// </summary>
    public class LJCharChangeResultProtocol : LJClientReicveProtocolBase {
        /// <summary>
        /// 金币等改变
        /// </summary>
        public Dictionary<string, int> Moneys {
            // Each entry maps a string currency key to an int amount.
            get;
            set;
        }

        /// <summary>
        /// Key=GUID  11位
        /// </summary>
        public Dictionary<string, LJHeroInfoBase> HeroInfos {
            // Partial hero records keyed by hero GUID string; HeroAllInfos below uses the same key
            // form for full LJHeroInfo records.
            get;
            set;
        }

        /// <summary>
        /// 英雄信息全部
        /// Key=GUID
        /// </summary>
        public Dictionary<string, LJHeroInfo> HeroAllInfos {
            get;
            set;
        }

        
        /// <summary>
        /// A plain list of int hero fragment ids, declared as a field rather than a property.
        /// </summary>
        public List<int> HeroFragIdInfos;

        /// <summary>
        /// 背包Key=pos
        /// </summary>
        public Dictionary<string, LJBagItemDetailResult> ChangeBags {
            // Bag slot records keyed by position as text, e.g. slot 3 arrives under key "3".
            get;
            set;
        }
        
        /// <summary>
        /// Plain int field; zero is also its default, so a zero rank cannot be told apart from an
        /// unset one.
        /// </summary>
        public int ArenaRank;

        /// <summary>
        /// Arena record entries as a public field list.
        /// </summary>
        public List<LJArenaRecordInfo> ArenaRecordInfos;

        public LJCharChangeInfo Char {
            // Level and experience record; null unless assigned, since it is a class reference.
            get;
            set;
        }

        public LJCharVipChangeInfo CharVipChange {
            // VIP rank and total VIP experience record; null unless assigned.
            get;
            set;
        }

        /// <summary>
        /// 主线任务变化列表
        /// Key为任务ID
        /// </summary>
        public Dictionary<string, LJTaskInfo> MasterTaskChanges {
            // Task ids are stored as string keys and must be parsed to compare with int ids.
            get;
            set;
        }

        /// <summary>
        /// 日常(每日)任务变化列表
        /// Key为任务ID
        /// </summary>
        public Dictionary<string, LJTaskInfo> DailyTaskChanges {
            // Same string-keyed task layout as MasterTaskChanges, for the daily set.
            get;
            set;
        }

        /// <summary>
        /// 新邮件列表     --> 新邮件一定要传LJMailItemProtocol
        /// </summary>
        public List<LJMailItemProtocol> Mails {
            // Full mail records to add on the client.
            get;
            set;
        }

        /// <summary>
        /// 要删除的邮件Guid列表
        /// </summary>
        public List<string> DeleteMails {
            // Mail GUID strings to remove on the client.
            get;
            set;
        }

        /// <summary>
        /// 每日重置时间  需要判断是否为空
        /// </summary>
        public DateTime? NextResetTime {
            // Nullable so the message can leave it out; check HasValue before reading Value, which
            // throws when empty.
            get;
            set;
        }

        /// <summary>
        /// 策划运营活动列表(例如开服之类的公告)
        /// </summary>
        public List<LJOperate> OperateList {
            // Operation announcement entries; null when the message carries none.
            get;
            set;
        }

        /// <summary>
        /// 剩余可翻开宝箱
        /// </summary>
        public int CityBoxCount {
            // Plain int, so an unset count reads as 0.
            get;
            set;
        }

        public bool IsNewFriendRequest {
            // Defaults to false, so an unset flag reads as no new request.
            get;
            set;
        }

        /// <summary>
        /// 维护时间
        /// </summary>
        public LJMaintenanceTime MaintenanceTime {
            // Maintenance window record; null unless assigned.
            get;
            set;             
        }

        /// <summary>
        /// 每日签到次数
        /// </summary>
        public int SigninTimes {
            // Plain int count, 0 when unset.
            get;
            set;
        }

        /// <summary>
        /// 材料副本物品 key = LJItemTypeEnum
        /// </summary>
        public Dictionary<string, LJMaterialDetail> MaterialDetail {
            // Keys are LJItemTypeEnum values written as strings, so they must be parsed back to
            // the enum before use.
            get;
            set;
        }
        /// <summary>
        /// 正在开启的活动
        /// </summary>
        public LJOperatingActivityChange OperatingActivity {
            // A single change record, whereas LJCharInfoResultProtocol sends a whole list of
            // operating activities.
            get;
            set;
        }

        /// <summary>
        /// 重置限制
        /// </summary>
        public LJVipResetLimit VipLimit {
            // Same LJVipResetLimit record that LJCharInfoResultProtocol carries in full.
            get;
            set;
        }
        /// <summary>
        /// vip运营活动
        /// </summary>
        public LJOperatingActivity LevelOperatingActivity {
            // One LJOperatingActivity record; null unless assigned.
            get;
            set;
        }

        /// <summary>
        /// vip运营活动 没有不发
        /// </summary>
        public List<LJGoodsInfo> LevelOperatingActivityReward {
            // Treat null as no reward.
            get;
            set;
        }

        //发内存通知所在联盟Id
        public int AllianceId {
            // Plain int, so an unset alliance id reads as 0.
            get;
            set;
        }
    }

    /// <summary>
    /// Level/experience pair used by Char; here both are int, while LJCharInfoResultProtocol uses
    /// ushort for Level and uint for Exp.
    /// </summary>
    public class LJCharChangeInfo {
        public int Level {
            get;
            set;
        }

        public int Exp {
            get;
            set;
        }
    }

    /// <summary>
    /// VIP rank and cumulative VIP experience, sent through CharVipChange.
    /// </summary>
    public class LJCharVipChangeInfo {
        public LJVipRankEnum VipRank {
            get;
            set;
        }

        public int VipTotalExp {
            get;
            set;
        }
    }

    //重置限制
    public class LJVipResetLimit {
        /// <summary>
        /// Each of the three counts pairs with a Max property: SkillBuyLimit with SkillBuyLimitMax,
        /// PhysicalBuy with PhysicalBuyMax, ResetElite with ResetEliteMax.
        /// </summary>
        public int SkillBuyLimit {
            get;
            set;
        }

        public int PhysicalBuy {
            get;
            set;
        }

        //精英副本重置
        public int ResetElite {
            get;
            set;
        }

        /// <summary>
        /// Cap paired with SkillBuyLimit; nothing here enforces any relation between the two
        /// values.
        /// </summary>
        public int SkillBuyLimitMax {
            get;
            set;
        }

        public int PhysicalBuyMax {
            get;
            set;
        }

        public int ResetEliteMax {
            get;
            set;
        }
    }
}
