/*
 * Sublime arena leaderboard result. Each LJSublimeTopInfo gives one ranked player's ID, VIP rank,
 * rank, icon, level, name, wins and alliance, plus a WarInfos list of strings.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJSublimeTopInfo
    {
        public string CharId { get; set; }
        public LJVipRankEnum Vip { get; set; }
        public int Rank { get; set; }
        public int Icon { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public List<string> WarInfos { get; set; }

        /// <summary>
        /// 胜利次数
        /// </summary>
        public int WinTimes { get; set; }

        /// <summary>
        /// 所属军团名称
        /// </summary>
        public string AllianceName { get; set; }
    }


    public class LJSublimeArenaGetTopsResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 排行榜
        /// </summary>
        public List<LJSublimeTopInfo> TopInfos { get; set; }
    }
}
