using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Star and attempt statistics for one side of a world battle.
    /// </summary>
    public class LJFightStatics
    {
        /// <summary>
        ///  获得星数
        /// </summary>
        public int Stars { get; set; }
        /// <summary>
        /// 一星次数
        /// </summary>
        public int OneStarNum { get; set; }
        /// <summary>
        /// 二星次数
        /// </summary>
        public int TwoStarNum { get; set; }
        /// <summary>
        /// 挑战次数
        /// </summary>
        public int FightTimes { get; set; }
    }

	/// <summary>
	/// Summary of one finished world battle.
	/// </summary>
	public class LJAllianceWorldRecord
	{
		/// <summary>
		/// 记录ID
		/// </summary>
		public string Id { get; set; }

        /// <summary>
        /// 参战人数
        /// </summary>
        public int FighterNum { get; set; }

        /// <summary>
        /// 是否胜利
        /// </summary>
		public bool IsWin { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 敌方军团名
        /// </summary>
		public string AllianceName { get; set; }

        /// <summary>
        ///  敌方军团Logo
        /// </summary>
        public int AllianceLogo { get; set; }
       
        /// <summary>
        /// 己方统计
        /// </summary>
        public LJFightStatics Statics { get; set; }

        /// <summary>
        /// 敌方统计
        /// </summary>
        public LJFightStatics EnemyStatics { get; set; }

        /// <summary>
        /// 捐赠物品
        /// </summary>
        public Dictionary<string, LJDonateItemInfo> DonateItems { get; set; }
        /// <summary>
        /// The statistics and donations start non-null, so a record with missing fields still reads
        /// as zero counts and no donations.
        /// </summary>
        public LJAllianceWorldRecord()
        {
            Statics = new LJFightStatics();
            EnemyStatics = new LJFightStatics();
            DonateItems = new Dictionary<string, LJDonateItemInfo>();
        }
    }
}
