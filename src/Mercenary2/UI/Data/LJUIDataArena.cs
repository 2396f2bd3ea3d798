/*
 * Keeps arena screen state in public fields on one shared instance that arena panels and logic
 * classes read and write, such as the peak-arena flag and the defend-team mode set by the arena
 * main logic. Instance creates the object on first use, and creates it again whenever the held one
 * reports IsDispose. Callers therefore always get a live object, but every field returns to its
 * default after a disposal.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataArena : LJUIData
    {
        public enum LJShareType
        {
            World,   //世界
            Alliance, //工会
            Internet, //国服
            Peaked, //巅峰
        }

        public enum LJRankType
        {
            Arena,
            Peaked,
            ResourceWar,
        }

        /// <summary>
        /// The five defend slots start at -1 rather than 0 in every new instance, including one
        /// rebuilt after disposal.
        /// </summary>
        public int DefendHero1 = -1;
        public int DefendHero2 = -1;
        public int DefendHero3 = -1;
        public int DefendHero4 = -1;
        public int DefendHero5 = -1;

        public bool IsNeedRefreshArena = false;       // 是否要刷新竞技场
        public string CurShowPlayerId;
        public string CurEnemyPlayerId;
        public int CurEnemyPlayerRank = 0;


        public int RecordIndex = 0;

        public LJShareType ShareType = LJShareType.World;
        public LJRankType RankType = LJRankType.Arena;

        public bool IsShowRankUpPanel = false;
        public int RankUpWinDiamond;
        public int RankUpNum;
        public int RankUpRank;

        public int CurChallengRank = -1;

        public bool IsChangeDefendHeroMode = false;

        public bool IsSetingPeakedDefendMode = false;

        public bool IsPeakedNessArena = false;

        public int CurPeakRecordIndex = -1;
        public string CurChallengTeam;
        public string CurShaerPeakedRecord = string.Empty;

        public LJUIDataArena()
            : base()
        {

        }
        static private LJUIDataArena _handler = null;
        static public LJUIDataArena Instance
        {
            get
            {
                // A disposed instance is dropped first, so the null check below rebuilds it with
                // default field values.
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }

                if (_handler == null)
                {
                    _handler = new LJUIDataArena();
                }
                return _handler;
            }
        }
    }
}
