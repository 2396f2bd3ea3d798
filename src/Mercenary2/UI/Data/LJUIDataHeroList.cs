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

        private static LJUIDataHeroList handler = null;

        /// <summary>
        /// The player's heroes the equipment table names as wearers of that equipment.
        /// </summary>
        public List<LJDtHero> getCanEquipEquipment(ushort equipId, bool onlyIdle)
        {
            List<LJDtHero> heros = new List<LJDtHero>();
            LJDtEquipTab tab = Utils.LJUIUtils.Instance.GetEquipTab(equipId);
            LJDtPlayer player = Utils.LJUIUtils.Instance.GetPlayerMe();
            if (tab == null || tab.EquipHeros == null || player == null)
            {
                return heros;
            }
            foreach (LJDtHero hero in player.Heros)
            {
                if (tab.EquipHeros.Exists(ids => ids != null && ids.Contains(hero.Id)))
                {
                    heros.Add(hero);
                }
            }
            return heros;
        }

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
