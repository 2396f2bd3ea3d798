using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Result of a plunder: the fight and what was taken.
    /// </summary>
    public class LJExclusiveRobResultProtocol : LJClientReicveProtocolBase
    {
        public string ChallengerName { get; set; }

        public string DefenderName { get; set; }

        public int ChallengerIcon { get; set; }

        public int DefenderIcon { get; set; }

        public LJFightePrepareResultBaseProtocol FightePrepareResult { get; set; }

        public LJFightEndResultBaseProtocol FightEndResult { get; set; }

        public bool IsAutoWar { get; set; }

        public bool IsRobSuccess { get; set; }

        public List<LJGoodsInfo> GoodsInfos { get; set; }

        /// <summary>
        /// End of the character's plunder protection.
        /// </summary>
        public DateTime DefendEndTime { get; set; }
    }
}
