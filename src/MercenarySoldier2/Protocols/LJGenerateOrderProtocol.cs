/*
 * Client request to generate an order, carrying its whole payload as one string in Data.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJGenerateOrderProtocol : LJClientSendProtocolBase
	{
		public string Data { get; set; }
	}
}
