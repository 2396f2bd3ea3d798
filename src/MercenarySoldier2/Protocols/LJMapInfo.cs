/*
 * Plain data record of one map's pass flag, last fight and last win times, per-day fight and win
 * counts, and its missions, with no behaviour of its own.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// State of one map and its missions.
    /// </summary>
    public class LJMapInfo
    {
        public int MapId { get; set; }

        public bool IsPass { get; set; }

        public DateTime LastFightTime { get; set; }

        public DateTime LastWinFightTime { get; set; }

        public int DayFightCount { get; set; }

        public int DayWinFightCount { get; set; }

        /// <summary>
        /// Missions of this map, each with its own pass flag, rank and day counters.
        /// </summary>
        public List<LJMissionInfo> MissionInfos { get; set; }
    }
}
