using System.Collections.Generic;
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
