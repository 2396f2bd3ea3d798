namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero HeroId reached Quality.
    /// </summary>
    public class LJHeroImproveQualityResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJQualityEnum Quality { get; set; }
    }
}
