namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero HeroId put on equipment EquipId at Pos.
    /// </summary>
    public class LJHeroPutOnEquipmentResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public int EquipId { get; set; }

        public LJEquipmentPositionEnum Pos { get; set; }
    }
}
