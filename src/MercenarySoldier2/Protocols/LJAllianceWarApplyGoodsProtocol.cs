namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战申请宝物
	/// </summary>
	public class LJAllianceWarApplyGoodsProtocol : LJAllianceWarBaseProtocol
	{
		/// <summary>
		/// 宝物Id
		/// </summary>
		public int GoodsId { get; set; }
	}
}
