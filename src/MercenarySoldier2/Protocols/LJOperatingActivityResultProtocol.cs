/*
 * Operating-activity data exchanged with the server. LJOperatingActivity describes one activity,
 * and LJOperatingActivityChange carries incremental updates: new activities, deleted IDs and
 * field-to-value changes. Reward-bearing entries inherit Rewards and State from
 * LJOperatingActivityReward. The recharge and list types build on one another, for example the VIP
 * upgrade pack extends the recharge entry. The receive result pairs the claimed activity's Id and
 * Index with the goods granted and any resulting changes.
 */
using System;
using System.Collections.Generic;


namespace Cymevel.MercenarySoldier2.Protocols {


    public class LJOperatingActivityChange{
        public List<LJOperatingActivity> News { get; set; }
        /// <summary>
        /// Deletes holds long IDs of the same type as LJOperatingActivity.Id.
        /// </summary>
        public List<long> Deletes { get; set; }
        /// <summary>
        /// 字段 --- 值
        /// </summary>
        public Dictionary<string, string> Changes { get; set; }
    }

    //运营活动信息
    public class LJOperatingActivity {
        public long Id { get; set; }
        public LJOperatingActivityTypeEnum TypeEnum { get; set; }
        public LJOperatingActivityTypeEnum OldTypeEnum { get; set; }
        public int OrderId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// EndTime and ExpireTime are nullable, so null means no value was sent, while BeginTime
        /// always holds a value.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public DateTime? ExpireTime { get; set; }

        public bool ShowRedDot { get; set; }
    }

    /// <summary>
    /// Base for the reward-bearing entries in this file; State is a plain int whose values are not
    /// defined here.
    /// </summary>
    public class LJOperatingActivityReward {
        //奖励信息
        public string Rewards { get; set; }
        //领取状态
        public int State { get; set; }
    }


    //充值信息（该类型直接继承奖励信息类型）
    public class LJOperatingActivityRecharge: LJOperatingActivityReward {
        //商品ID，与RMB读配置表
        public string GoodId { get; set; }
        /// <summary>
        /// This Content is separate from LJOperatingActivity.Content; the base class has no member
        /// of that name, so nothing is hidden.
        /// </summary>
        public string Content { get; set; }
        public int USD { get; set; }
        public string Name { get; set; }
    }

    //累计直购信息（该类型继承条目列表信息类型）
    public class LJOperatingActivityRechargeVipExpList : LJOperatingActivitySingleList {
        //当前次数
        public int CurExp { get; set; }
    }




    //通用条目列表信息
    public class LJOperatingActivitySingleList{
        /// <summary>
        /// Items stays null until assigned, because this class has no constructor that initializes
        /// it.
        /// </summary>
        public List<LJOperatingActivitySingleItem> Items { get; set; }
    }
    //通用条目信息（该类型继承奖励信息类型）
    public class LJOperatingActivitySingleItem:LJOperatingActivityReward {
        public int Index { get; set; }
        public int Value { get; set; }
    }



    //消费返利信息
    public class LJOperatingActivitySpends {
        //每日条目列表
        public List<LJOperatingActivitySpendItem> Items { get; set; }

        //当前条目消费信息 key表示货币类型LJMoneyTypeEnum
        public Dictionary<string, int> Cur { get; set; }
    }

    //消费返利条目信息（该类型继承奖励信息类型）
    public class LJOperatingActivitySpendItem : LJOperatingActivityReward {
        //第几日信息
        public int Index { get; set; }
        //货币信息
        public List<LJOperatingActivityValue> Values { get; set; }
    }

    //单种货币消费信息
    public class LJOperatingActivityValue {
        public LJMoneyTypeEnum MoneyType { get; set; }
        public int Total { get; set; }
    }



    //英雄战力信息（该类型继承奖励信息类型）
    public class LJHeroPower : LJOperatingActivityReward {
        public int Count { get; set; }
        public int Power { get; set; }
        public int Index { get; set; }
        public List<LJHeroPowerItem> Heros { get; set; }
    }


    
    public class LJHeroPowerItem {
        //英雄ID
        public int HeroId { get; set; }
        //是否超过条件
        public int Power { get; set; }
    }


    //七天签到信息
    public class LJSevenSignInfos {
        //累计签到天数
        public int AlreadySignNum { get; set; }
        //今日可领取的天数(用于检测该天是否签到过,因为总共只7天所以不另外做领取记录)
        public List<LJSevenSignInfo> SevenSigns { get; set; }
    }

    public class LJSevenSignInfo : LJOperatingActivityReward {
        //第几天信息
        public int Index { get; set; }
        //第几天的需要，后台计算非常红点处理
        public int NeedSignDays { get; set; }
    }

    

    public class LJOperatingActivityReceiveResultProtocol : LJClientReicveProtocolBase {
        /// <summary>
        /// Id has the same long type as LJOperatingActivity.Id, and Index matches the Index carried
        /// by the list entries.
        /// </summary>
        public long Id { get; set; }
        public int Index { get; set; }

        public List<LJGoodsInfo> GoodsInfo { get; set; }
        public LJOperatingActivityChange Changes { get; set; }
    }
    
}

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// vip升级礼包
    /// </summary>
    public class LJOperatingActivityUplevelRecharge : LJOperatingActivityRecharge
    {
        //商品折扣 单位 %
        public int Discount { get; set; }
        //商品VIP经验
        public int VipExp { get; set; }
    }

    /// <summary>
    /// 每日特惠信息
    /// </summary>
    public class LJOperatingActivityDailyRecharge : LJOperatingActivityReward
    {
        /// <summary>
        /// Index and Date place this offer; among the reward entries here, it is the only one that
        /// carries a date.
        /// </summary>
        public int Index { get; set; }
        public DateTime Date { get; set; }
    }
}
