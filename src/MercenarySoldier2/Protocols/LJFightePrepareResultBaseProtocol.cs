using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Common part of every fight prepare reply: both sides as war-character strings, the random
    /// seed and the drops.
    /// </summary>
    public class LJFightePrepareResultBaseProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Attacking side, as a war-character string.
        /// </summary>
        public string Challenger { get; set; }

        /// <summary>
        /// Defending side, as a war-character string.
        /// </summary>
        public string Accepter { get; set; }

        /// <summary>
        /// Seed of the fight's random numbers.
        /// </summary>
        public int RandomSpeed { get; set; }

        /// <summary>
        /// Drops per wave of enemies.
        /// </summary>
        public List<List<LJFightDropItem>> FightItems { get; set; }
    }
}
