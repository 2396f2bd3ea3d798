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

        /// <summary>
        /// The expedition data the map screen shows (stages, enemies, boxes).
        /// </summary>
        public Cymevel.Mercenary2.Data.LJDtExpedition Edt;
        /// <summary>
        /// Stage reached (1 to 15; 16 when all are done).
        /// </summary>
        public int LevelIndex;
        /// <summary>
        /// Resets left today.
        /// </summary>
        public byte LeftTimes;
        public int RebornItemCount;
        public int RebornCost;
        /// <summary>
        /// Boxes already claimed.
        /// </summary>
        public List<int> RewardBoxs;
        /// <summary>
        /// Each stage's gold and expedition coins.
        /// </summary>
        public List<ExpeditionReward> Rewards;
        /// <summary>
        /// Hero icon id to its grey icon id.
        /// </summary>
        public Dictionary<int, int> HeroIcon;
        public List<EHeroInfo> Hero;
        public List<EHeroInfo> EnemyHeros;
        public string EnemyAlliance;

        /// <summary>
        /// A hero with its health and energy carried between stages, as parts of the whole.
        /// </summary>
        public class EHeroInfo
        {
            public Cymevel.Mercenary2.Data.LJDtHero Hero;
            public float Hp;
            public float Power;
            public bool IsLineUp;
            public bool IsReborn;
        }

        public class ExpeditionReward
        {
            public int Gold;
            public uint ECoin;
        }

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
