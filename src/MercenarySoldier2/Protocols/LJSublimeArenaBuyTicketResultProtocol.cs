namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Peak arena state after buying a ticket.
    /// </summary>
    public class LJSublimeArenaBuyTicketResultProtocol : LJClientReicveProtocolBase
    {
        public LJSublimeArenaInfo SublimeInfo { get; set; }
    }
}
