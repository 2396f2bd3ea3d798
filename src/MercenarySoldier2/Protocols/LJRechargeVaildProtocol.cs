/*
 * Recharge validation request whose whole payload travels as the Data string.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJRechargeVaildProtocol : LJClientSendProtocolBase
	{
		public string Data { get; set; }
	}
}
