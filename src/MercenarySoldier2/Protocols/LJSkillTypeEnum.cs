namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Skill slot of a hero; the values are those of SkillTypeEnum.
    /// </summary>
    public enum LJSkillTypeEnum : byte
    {
    }
}
