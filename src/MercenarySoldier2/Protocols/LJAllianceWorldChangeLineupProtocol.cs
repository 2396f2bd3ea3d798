/*
 * Client request replacing a player's two alliance-world lineups, each a list of hero ids.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 更换军团内玩家群雄队阵
	/// </summary>
	public class LJAllianceWorldChangeLineupProtocol : LJClientSendProtocolBase
	{
		public List<int> Lineup1 { get; set; }
		public List<int> Lineup2 { get; set; }
	}
}
