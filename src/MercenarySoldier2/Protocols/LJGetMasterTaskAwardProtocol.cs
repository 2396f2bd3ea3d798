namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 领取主线任务奖励
	/// </summary>
	public class LJGetMasterTaskAwardProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 任务Id
		/// </summary>
		public int TaskId { get; set; }
	}
}
