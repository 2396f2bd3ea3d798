namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 搜索军团
	/// </summary>
	public class LJAllianceSearchProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 军团Id
		/// </summary>
		public int AllianceId { get; set; }
	}
}
