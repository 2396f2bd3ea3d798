using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The expedition result and next enemy, as the expedition screens show them.
    /// </summary>
    public class LJUIDataExpedition : LJUIData
    {
        public List<LJFighterInfo> Challengers;
        public List<LJGoodsInfo> DropGoods;
        public bool IsLastWin;
        public int CurEnemyIcon;
        public LJVipRankEnum CurEnemyVip;
        /// <summary>
        /// Enemy character info by key, null until the enemy is loaded.
        /// </summary>
        public Dictionary<string, string> EnemyCharInfos;

        private static LJUIDataExpedition handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataExpedition Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataExpedition();
                }
                return handler;
            }
        }
    }
}
