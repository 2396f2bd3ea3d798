namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero HeroId reached Star.
    /// </summary>
    public class LJHeroImproveStarResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJStarEnum Star { get; set; }
    }
}
