namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战宝物分配名单
	/// </summary>
	public class LJAllianceWarGoodsApplyListProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 宝物Id
		/// </summary>
		public int GoodsId { get; set; }
	}
}
