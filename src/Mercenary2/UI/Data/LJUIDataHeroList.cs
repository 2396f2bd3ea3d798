using System.Collections.Generic;
using System.Linq;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Hero list screen state.
    /// </summary>
    public class LJUIDataHeroList : LJUIData
    {
        /// <summary>
        /// Heroes gained by the last summon refresh.
        /// </summary>
        public List<LJDtHero> SummonRefresHeros;
        /// <summary>
        /// The fight select screen's hero icon of a hero id, while that screen is up.
        /// </summary>
        public System.Func<int, UnityEngine.GameObject> GetFightItemById;

        /// <summary>
        /// Ids of the heroes that became the fourth and fifth of the team.
        /// </summary>
        public int mFourthIndex;
        public int mFifthIndex;
        /// <summary>
        /// The heroes the hero screen steps through with its arrows (the player's summoned
        /// heroes, in the player data's order), the subset of the current category, and the
        /// index of the hero shown.
        /// </summary>
        public List<LJDtHero> summonheros = new List<LJDtHero>();
        public List<LJDtHero> cateSummonHeros = new List<LJDtHero>();
        public int clickIndex;

        /// <summary>
        /// The player's heroes that have a slot for that equipment at their quality; with
        /// notWorn, only those that do not wear it yet.
        /// </summary>
        public List<LJDtHero> getCanEquipEquipment(ushort equipId, bool notWorn)
        {
            List<LJDtHero> heroes = new List<LJDtHero>();
            foreach (LJDtHero hero in SummonRefresHeros ?? new List<LJDtHero>())
            {
                if (hero.Eqipments != null && hero.Eqipments.Values.Any(e => e != null && e.Id == equipId && !(notWorn && e.Equiped)))
                {
                    heroes.Add(hero);
                }
            }
            return heroes;
        }

        private static LJUIDataHeroList handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataHeroList Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataHeroList();
                }
                return handler;
            }
        }
    }
}
