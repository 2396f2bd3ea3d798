/*
 * Live fight-stage state lists for the player's own side and for the enemy side.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWorldPlayerStateInfoResultProtocol : LJClientReicveProtocolBase
	{
		public List<LJPlayerStateInfo>  StateInfo { get; set; }
		public List<LJPlayerStateInfo> EnemyStateInfo { get; set; }
	}
}
