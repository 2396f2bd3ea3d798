namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 客户端接收-订单创建失败返回数据
	/// </summary>
	public class LJRechargeOrderFailedProtocol : LJClientReicveProtocolBase
	{
		/// <summary>
		/// 订单Id
		/// </summary>
		public string OrderId { get; set; }

		/// <summary>
		/// 错误码
		/// </summary>
		public int ErrorCode { get; set; }

		/// <summary>
		/// 备用信息
		/// </summary>
		public string Other { get; set; }
	}
}
