namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Equipment a hero wears in one position.
    /// </summary>
    public class LJHeroEquipInfo
    {
        public int Config { get; set; }

        public LJEquipmentPositionEnum Position { get; set; }

        public int EnhanceExp { get; set; }
    }
}
