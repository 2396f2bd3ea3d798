/*
 * Client request carrying only an integer type for the alliance world.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJAllianceWorldTestProtocol : LJClientSendProtocolBase
	{
		public int type { get; set; }
	}
}
