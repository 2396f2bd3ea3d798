/*
 * Plain data holders for resource-fight opponents and for both sides of one fight. They have the
 * same fields as the plunder player and plunder info types, no behaviour, and both hero lists
 * start empty.
 */
using Cymevel.MercenarySoldier2.Protocols;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    public class LJResourcePlayerInfo
    {
        public int Rank;
        public int WinTimes;
        public int Icon;
        public string Alliance;
        public LJVipRankEnum VipRank;
        public LJParsePlayer HeroInfo;
    }



    public class LJResourceFightInfo
    {
        public LJParsePlayer DefendHeroInfo;
        public LJParsePlayer ChallengerHeroInfo;
        public List<LJDtHero> DefendHeros = new List<LJDtHero>();
        public List<LJDtHero> ChallengerHeros = new List<LJDtHero>();
        public string ChallengerName { get; set; }
        public string DefenderName { get; set; }
        public int ChallengerIcon { get; set; }
        public int DefenderIcon { get; set; }
    }
}
