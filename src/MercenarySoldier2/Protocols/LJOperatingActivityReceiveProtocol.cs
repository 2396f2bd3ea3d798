namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 运营活动领取奖励
	/// </summary>
	public class LJOperatingActivityReceiveProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 活动Id
		/// </summary>
		public long Id { get; set; }
		/// <summary>
		/// 子项Id
		/// </summary>
		public int Index { get; set; }
	}
}
