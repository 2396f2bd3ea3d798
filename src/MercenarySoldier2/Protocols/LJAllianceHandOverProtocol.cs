namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团长转让
	/// </summary>
	public class LJAllianceHandOverProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 新军团长Id
		/// </summary>
		public string NewChairmanId { get; set; }
	}
}
