namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Equipment at Pos of hero HeroId was enhanced to Exp.
    /// </summary>
    public class LJHeroEquipEnhanceResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJEquipmentPositionEnum Pos { get; set; }

        public int Exp { get; set; }
    }
}
