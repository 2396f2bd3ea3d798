namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 充值失败日志
	/// </summary>
	public class LJRechargeFaildLogProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 订单id
		/// </summary>
		public string OrderId { get; set; }
		/// <summary>
		/// 商品id
		/// </summary>
		public string GoodsId { get; set; }
		/// <summary>
		/// 其他数据
		/// </summary>
		public string OtherData { get; set; }
	}
}
