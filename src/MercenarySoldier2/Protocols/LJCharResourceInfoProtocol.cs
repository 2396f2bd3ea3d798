namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 请求矿点信息
	/// </summary>
	public class LJCharResourceInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 客户端向前/向后翻页
		/// </summary>
		public int Page { get; set; }
	}
}
