/*
 * Alliance fight prepare result: the shared prepare result plus separate drop lists, one for the
 * player and one for the guild.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJAllianceFightPrepareResultProtocol  : LJFightePrepareResultBaseProtocol
    {
        /// <summary>
        /// 战斗个人掉落
        /// </summary>
        public List<LJFightDropItem> PlayerDropItems;

        /// <summary>
        /// 战斗军团掉落
        /// </summary>
        public List<LJFightDropItem> GuildDropItems;
    }
}
