using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Progress of one PVE map and its missions.
    /// </summary>
    public class LJDtPVEMap
    {
        public int Id { get; protected set; }
        public bool IsPass { get; protected set; }
        public DateTime LastFightTime { get; protected set; }
        public DateTime LastWinFightTime { get; protected set; }
        public int DayFightCount { get; protected set; }
        public int DayWinFightCount { get; protected set; }
        public List<LJDtMission> Missions { get; protected set; }
        /// <summary>
        /// Indexes of the star gifts of this map already taken.
        /// </summary>
        public List<int> AlreadyGetedGift { get; protected set; }

        public LJDtPVEMap()
        {
            Missions = new List<LJDtMission>();
            AlreadyGetedGift = new List<int>();
        }
    }
}
