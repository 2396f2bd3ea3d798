/*
 * Sublime arena challenger list result. Each LJSublimeChallengeInfo gives one opponent's rank,
 * display data, fighting flag, index, wins and alliance. Its defending teams come as encoded
 * strings, unlike the int lists that the lineup results use.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJSublimeChallengeInfo
    {
        public LJVipRankEnum Vip { get; set; }
        public int Rank { get; set; }
        public int Icon { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public string CharId { get; set; }
        public bool IsFighting { get; set; }
        public int Index { get; set; }
        public int WinTimes { get; set; }
        public string AllianceName { get; set; }
        /// <summary>
        /// One encoded defending team per entry (read with LJParsePlayerTools.ParsePlayer).
        /// </summary>
        public List<string> Defenders { get; set; }
    }

    public class LJSublimeArenaGetChallengersResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 挑战列表
        /// </summary>
        public List<LJSublimeChallengeInfo> ChallengerInfos { get; set; }
    }
}
