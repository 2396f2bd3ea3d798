namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 客户端接收-创建订单返回数据.
	/// </summary>
	public class LJGenerateOrderResultProtocol : LJClientReicveProtocolBase
	{
		/// <summary>
		/// 订单Id
		/// </summary>
		public string OrderId { get; set; }

		/// <summary>
		/// 厂商订单Id
		/// </summary>
		public string PID { get; set; }
	}
}
