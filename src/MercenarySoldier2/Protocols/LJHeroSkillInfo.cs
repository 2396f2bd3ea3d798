namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One skill of a hero.
    /// </summary>
    public class LJHeroSkillInfo
    {
        public int ConfigId { get; set; }

        public short Level { get; set; }
    }
}
