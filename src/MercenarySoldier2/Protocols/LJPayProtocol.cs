namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 充值
	/// </summary>
	public class LJPayProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 加密数据
		/// </summary>
		public string Data { get; set; }
	}
}
