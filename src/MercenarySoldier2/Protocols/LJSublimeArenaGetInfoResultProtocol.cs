/*
 * Sublime arena status result. LJSublimeArenaInfo holds the player's rank, coin count, remaining
 * challenges, cooldown end and tickets bought. Three int lists, Defenders0 to Defenders2, give the
 * current defender setup in the same shape the lineup change result returns.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJSublimeArenaInfo
    {
        public int MyRank { get; set; }
        public int SublimeCoinNum { get; set; }
        /// <summary>
        /// 剩余挑战次数
        /// </summary>
        public int RemainNum { get; set; }
        /// <summary>
        /// 冷却时间结束时间
        /// </summary>
        public System.DateTime CoolDownTime { get; set; }

        /// <summary>
        /// 购买挑战次数
        /// </summary>
        public int BuyTicketTimes { get; set; }
    }
    public class LJSublimeArenaGetInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 用户信息
        /// </summary>
        public LJSublimeArenaInfo SublimeInfo { get; set; }
        /// <summary>
        /// 防守方信息
        /// </summary>
        public List<int> Defenders0 { get; set; }
        public List<int> Defenders1 { get; set; }
        public List<int> Defenders2 { get; set; }
    }
}
