/*
 * Arena ticket purchase result, returning the refreshed LJArenaInfo.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJArenaBuyTicketResultProtocol  : LJClientReicveProtocolBase
    {
        public LJArenaInfo ArenaInfo { get; set; }
    }
}
