namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero HeroId reached Star with star pieces; StarPiece is what is left.
    /// </summary>
    public class LJHeroImproveStarPieceResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJStarEnum Star { get; set; }

        public int StarPiece { get; set; }
    }
}
