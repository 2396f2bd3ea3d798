namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 领取日常任务奖励
	/// </summary>
	public class LJGetDailyTaskAwardProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 任务Id
		/// </summary>
		public int TaskId { get; set; }
	}
}
