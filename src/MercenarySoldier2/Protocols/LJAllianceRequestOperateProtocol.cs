namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 申请处理
	/// </summary>
	public class LJAllianceRequestOperateProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 申请者Id
		/// </summary>
		public string RequestId { get; set; }
		/// <summary>
		/// 处理方式
		/// </summary>
		public LJRequestType RequestType { get; set; }
	}
}
