namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战分配宝物
	/// </summary>
	public class LJAllianceWarAssignGoodsProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// Treasure to assign; it must match a treasure the applicant applied for.
		/// </summary>
		public int GoodsId { get; set; }
		/// <summary>
		/// 申请者charid
		/// </summary>
		public string CharId { get; set; }
	}
}
