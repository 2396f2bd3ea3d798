using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One resource point: who holds it, its output and its timers.
    /// </summary>
    public class LJResourceInfo
    {
        public int PointId { get; set; }

        public int ResourceType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Holder of the point; null when free.
        /// </summary>
        public string CharId { get; set; }

        public int Icon { get; set; }

        /// <summary>
        /// True when the point is the character's own.
        /// </summary>
        public bool IsBelong { get; set; }

        public int CurrentResNum { get; set; }

        public int ExplorSpeed { get; set; }

        public DateTime ExplorEndTime { get; set; }

        public bool IsOpenSpeed { get; set; }

        public bool IsDelayExplore { get; set; }

        public bool IsOpenDefend { get; set; }

        public DateTime DefendEndTime { get; set; }

        /// <summary>
        /// War-character string of the defenders.
        /// </summary>
        public string DefendWarInfo { get; set; }

        public bool IsFighting { get; set; }

        public string FighterId { get; set; }

        public string FighterName { get; set; }

        public DateTime WarEndTime { get; set; }

        public bool IsBeRobbed { get; set; }

        /// <summary>
        /// Defend items by slot ("1", "2") and count.
        /// </summary>
        public Dictionary<string, int> WarItems { get; set; }
    }
}
