/*
 * Holds what every LJLoadFighterTask of one expedition fight shares: the battle that builds and
 * receives the fighters, and the hero list that each task indexes by its hero number.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Battle;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// The enemy heroes of one expedition fight.
    /// </summary>
    public class LJLoadFighterTaskTeam : LJLoadTaskTeam
    {
        public LJExpeditionBattle Battle { get; private set; }

        public List<LJDtHero> Heros { get; private set; }

        public LJLoadFighterTaskTeam(LJExpeditionBattle battle, List<LJDtHero> heros)
        {
            Battle = battle;
            Heros = heros;
        }
    }
}
