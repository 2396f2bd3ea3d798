namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Exclusive equipment of hero HeroConfigId reached StrengthRank.
    /// </summary>
    public class LJExclusiveUpStarResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroConfigId { get; set; }

        public int StrengthRank { get; set; }
    }
}
