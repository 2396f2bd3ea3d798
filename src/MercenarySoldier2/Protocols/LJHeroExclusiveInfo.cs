namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A hero's exclusive equipment and its strength rank.
    /// </summary>
    public class LJHeroExclusiveInfo
    {
        public LJEquipmentEnum EquipEnum { get; set; }

        public int StrengthRank { get; set; }
    }
}
