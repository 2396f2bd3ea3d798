/*
 * Arena leaderboard request sending the client's TopPlayersTime value as a long.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取排行榜玩家信息
	/// </summary>
	public class LJArenaTopInfosProtocol : LJClientSendProtocolBase
	{
		public long TopPlayersTime { get; set; }
	}
}
