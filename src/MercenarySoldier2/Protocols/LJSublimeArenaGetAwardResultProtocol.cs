namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Peak arena coins received.
    /// </summary>
    public class LJSublimeArenaGetAwardResultProtocol : LJClientReicveProtocolBase
    {
        public int AwardCoinNum { get; set; }
    }
}
