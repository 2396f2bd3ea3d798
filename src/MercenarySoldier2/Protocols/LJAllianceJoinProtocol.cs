namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 加入军团
	/// </summary>
	public class LJAllianceJoinProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 军团Id
		/// </summary>
		public int AllianceId { get; set; }
	}
}
