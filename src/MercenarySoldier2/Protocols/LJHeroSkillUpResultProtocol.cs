using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A hero skill went up a level; the skill points left and when the next one comes.
    /// </summary>
    public class LJHeroSkillUpResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJSkillTypeEnum SkillType { get; set; }

        public int SkillId { get; set; }

        public short Level { get; set; }

        public int SkillPoint { get; set; }

        /// <summary>
        /// Null when skill points are full.
        /// </summary>
        public DateTime? SkillPointRecoveryTime { get; set; }
    }
}
