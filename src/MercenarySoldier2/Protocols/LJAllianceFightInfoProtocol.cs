namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取战斗信息
	/// </summary>
	public class LJAllianceFightInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 章节Id
		/// </summary>
		public int ChapterId { get; set; }

		/// <summary>
		/// 关卡id
		/// </summary>
		public int MissionId { get; set; }

		/// <summary>
		/// 守关排名
		/// </summary>
		public int Ranking { get; set; }
	}
}
