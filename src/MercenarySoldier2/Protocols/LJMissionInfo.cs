/*
 * Plain data record of one mission's pass flag, war rank, last fight and win times, per-day counts
 * and reset count, with no behaviour.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// State of one mission of a map.
    /// </summary>
    public class LJMissionInfo
    {
        public int MissionId { get; set; }

        public bool IsPass { get; set; }

        public LJWarRankEnum WarRank { get; set; }

        public DateTime LastFightTime { get; set; }

        public DateTime LastWinFightTime { get; set; }

        public int DayFightCount { get; set; }

        public int DayWinFightCount { get; set; }

        /// <summary>
        /// LJPVEResetMissionResultProtocol carries this count's new value as ResetNum after a
        /// reset.
        /// </summary>
        public int ResetNumber { get; set; }
    }
}
