namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 开除成员
	/// </summary>
	public class LJAllianceKickProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 被踢玩家id
		/// </summary>
		public string KickCharId { get; set; }
	}
}
