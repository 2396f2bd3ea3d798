using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Turns a battle side string of the server into a war character. A player side gives an
    /// LJPlayerWarCharacter; anything else (an NPC side, an empty string) gives null.
    /// </summary>
    public static class LJStringConvertToWarCharacter
    {
        public static object ConvertWarCharacter(string str, LJMapTypeEnum mapType)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            LJParsePlayer player = LJStringConvertPlayer.Parse(str) as LJParsePlayer;
            if (player == null)
            {
                return null;
            }
            List<LJDtHero> heroes = new List<LJDtHero>();
            if (player.Heroes != null)
            {
                Dictionary<int, LJGameLivingAbstarct> livings = LJStringConvertPlayer.Deserialize(player);
                for (int i = 0; i < player.Heroes.Count; i++)
                {
                    heroes.Add(LJParsePlayerTools.ParsePlayerToDtHero(player, i, livings));
                }
            }
            return new LJPlayerWarCharacter(player, heroes);
        }
    }
}
