/*
 * Arena leaderboard result: fighter infos plus a TopPlayersTime value stored as a long.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJArenaTopInfosResultProtocol : LJClientReicveProtocolBase
	{
		public long TopPlayersTime { get; set; }

		public List<LJArenaCharInfo> CharInfos { get; set; }
	}
}
