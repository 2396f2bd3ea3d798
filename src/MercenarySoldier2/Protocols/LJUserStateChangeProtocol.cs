/*
 * Reports a character's online state change together with its IP and machine type.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJUserStateChangeProtocol : LJClientSendProtocolBase
	{
		public string CharId { get; set; }
		public LJOnlineState OnlineState { get; set; }
		public string IP { get; set; }
		public string MachineType { get; set; }
	}
}
