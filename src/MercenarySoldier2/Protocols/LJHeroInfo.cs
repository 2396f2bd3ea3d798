using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Everything about one hero.
    /// </summary>
    public class LJHeroInfo : LJHeroInfoBase
    {
        public LJQualityEnum Quality { get; set; }

        public LJStarEnum Star { get; set; }

        /// <summary>
        /// Key: the equipment position number as text.
        /// </summary>
        public Dictionary<string, LJHeroEquipInfo> EquipInfos { get; set; }

        /// <summary>
        /// Key: the skill type number as text.
        /// </summary>
        public Dictionary<string, LJHeroSkillInfo> SkillInfos { get; set; }

        public LJHeroExclusiveInfo ExclusiveInfo { get; set; }

        public List<int> AlreadyActiveContacts { get; set; }
    }
}
