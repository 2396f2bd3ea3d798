/*
 * Plain data record of one fight over a resource point: when and what kind of fight, the
 * challenger's name, level, icon and VIP rank, the outcome and the amount robbed.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One fight record of a resource point.
    /// </summary>
    public class LJResourceRecodeInfo
    {
        public string WarRecodeId { get; set; }

        public int PointId { get; set; }

        public int ResType { get; set; }

        public int WarType { get; set; }

        public DateTime WarTime { get; set; }

        public string ChallenagerId { get; set; }

        public string Name { get; set; }

        public int Level { get; set; }

        public int Icon { get; set; }

        /// <summary>
        /// None and VipRank0 share the value 0, so both read as no VIP.
        /// </summary>
        public LJVipRankEnum VipRank { get; set; }

        public bool IsCryptonym { get; set; }

        public LJWarResult WarResult { get; set; }

        public int RobNum { get; set; }
    }
}
