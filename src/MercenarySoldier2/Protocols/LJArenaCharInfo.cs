/*
 * Arena data shapes. LJArenaCharInfo describes one ranked fighter, with its lineup kept as an
 * encoded WarCharInfo string. LJArenaInfo holds the player's remaining challenges, cooldown end,
 * tickets bought and best rank. The char info result combines both with the defender list, and the
 * lineup change result returns only the new WarCharInfo string.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJArenaCharInfo
    {
        public int Rank { get; set; }
        public int WinTimes { get; set; }
        public int Icon { get; set; }
        public string Name { get; set; }
        public string Alliance { get; set; }
        public LJVipRankEnum VipRank { get; set; }
        public int FightValue { get; set; }
        /// <summary>
        /// Lineup text in the same string form that LJArenaChangeLineupResultProtocol returns.
        /// </summary>
        public string WarCharInfo { get; set; }
    }
	public class LJArenaInfo
	{
        /// <summary>
        /// 剩余挑战次数
        /// </summary>
        public int RemainTimes { get; set; }
        /// <summary>
        /// 冷却时间结束时间
        /// </summary>
        public System.DateTime CoolDownTime { get; set; }
        /// <summary>
        /// 购买票数
        /// </summary>
        public int BuyTicketTimes { get; set; }
        /// <summary>
        /// 历史最高排名
        /// </summary>
        public int TopMax { get; set; }
    }
	public class LJArenaCharInfoResultProtocol : LJClientReicveProtocolBase
	{
        /// <summary>
        /// 角色竞技场相关信息
        /// </summary>
        public LJArenaInfo ArenaInfo { get; set; }
        /// <summary>
        /// 角色信息
        /// </summary>
        public LJArenaCharInfo ArenaCharInfo { get; set; }
        /// <summary>
		/// 8个防守方
		/// </summary>
		public List<LJArenaCharInfo> Defenders { get; set; }
      
        
	}

	public class LJArenaChangeLineupResultProtocol : LJClientReicveProtocolBase
	{
		public string WarCharInfo { get; set; }
	}
}
