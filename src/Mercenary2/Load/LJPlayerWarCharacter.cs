using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// A player side of a battle as the server sends it: the parsed player and its heroes.
    /// </summary>
    public class LJPlayerWarCharacter
    {
        public LJParsePlayer Player { get; private set; }

        public List<LJDtHero> Heroes { get; private set; }

        public LJPlayerWarCharacter(LJParsePlayer player, List<LJDtHero> heroes)
        {
            Player = player;
            Heroes = heroes;
        }
    }
}
