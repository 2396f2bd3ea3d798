namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Exclusive equipment of hero HeroConfigId went up to EquipEnum.
    /// </summary>
    public class LJExclusiveImproveResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroConfigId { get; set; }

        public LJEquipmentEnum EquipEnum { get; set; }
    }
}
