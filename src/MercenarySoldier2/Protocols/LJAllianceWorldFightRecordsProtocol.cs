namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取战斗记录
	/// </summary>
	public class LJAllianceWorldFightRecordsProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// id为空时，返回最新的五条战报
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// 攻打对象charId
		/// </summary>
		public string CharId { get; set; }
	}
}
