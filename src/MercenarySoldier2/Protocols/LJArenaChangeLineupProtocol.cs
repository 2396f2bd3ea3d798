/*
 * Arena request replacing the player's lineup with the hero ids in LineupHeroIds.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 竞技场更改阵容
	/// </summary>
	public class LJArenaChangeLineupProtocol : LJClientSendProtocolBase
	{
		public List<int> LineupHeroIds { get; set; }
	}
}
