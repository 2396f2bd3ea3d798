/*
 * Holds the client's arena state and defines the parameter types that go with arena queries and
 * operations. The nested classes that derive from LJDtQueryParam carry request inputs. Those that
 * derive from LJDtOperationParam either carry inputs, such as a lineup or a record index, or wrap
 * a network response in a Res field. LJDtArena keeps the player's own arena info, the listed
 * defenders, the current fight, the ranking and the record list. Each of these is created empty
 * when the object is built and is exposed through a getter-only property.
 */
using System.Collections.Generic;

using UnityEngine;

using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One player's arena entry. LJDtArena uses this type for the player's own entry, for each
    /// listed defender and for each ranking row.
    /// </summary>
    public class LJArenaPlayerInfo
    {
        public int Rank;
        public int WinTimes;
        public int Icon;
        public string Alliance;
        public LJVipRankEnum VipRank;
        public LJParsePlayer HeroInfo;

    }

    /// <summary>
    /// Both hero lists start empty rather than null, so callers can add heroes without a null
    /// check. RecordInfo and the two LJParsePlayer fields stay null until something assigns them.
    /// </summary>
    public class LJArenFightInfo
    {
        public List<LJDtHero> DefendHeros = new List<LJDtHero>();
        public List<LJDtHero> ChallengerHeros = new List<LJDtHero>();
        public LJArenaRecordInfo RecordInfo;
        public LJParsePlayer DefendHeroInfo;
        public LJParsePlayer ChallengerHeroInfo;
        
    }

    public class LJDtArena : LJData
	{
        public class QPArenaBase : LJDtQueryParam
        {

        }

        public class OPArenaBaseResult : LJDtOperationParam
        {
            public LJNetResArenaBase Res;
        }

        /// <summary>
        /// Inputs for a fight: the target's CharId and CharRank, plus the ids of the heroes to
        /// field. MyFightHeroId has no initializer, so it is null until set.
        /// </summary>
        public class QPArenaFight : LJDtQueryParam
        {
            public string CharId;
            public int CharRank;
            public List<int> MyFightHeroId;
        }

        public class QPArenaFightTest : LJDtQueryParam
        {

        }

        public class OPArenaFightResult : LJDtOperationParam
        {
            public LJNetResArenaFight Res;
        }

        /// <summary>
        /// heroId starts as an empty list, so a lineup operation with no ids added carries an empty
        /// list rather than null.
        /// </summary>
        public class OPArenaLineup : LJDtOperationParam
        {
            public List<int> heroId = new List<int>();
        }

        public class OPArenaLineupResult : LJDtOperationParam
        {
            public LJNetResArenaLineup Res;
        }

        public class OPArenaChangeEnemy : LJDtOperationParam
        {

        }

        public class OPArenaChangeEnemyResult : LJDtOperationParam
        {
            public LJNetResArenaChangeEnemy Res;
        }

        public class OPArenaBuyTicket : LJDtOperationParam
        {

        }

        public class OPArenaBuyTicketResult : LJDtOperationParam
        {
            public LJNetResArenaBuyTicket Res;
        }

        public class OPArenaResetCd : LJDtOperationParam
        {

        }

        public class OPArenaResetCdResult : LJDtOperationParam
        {
            public LJNetResArenaResetCd Res;
        }

        public class OPArenaUpdateEvent : LJDtOperationParam
        {

        }

        public class QPArenaRanking : LJDtQueryParam
        {

        }

        public class OPArenaRankingResult : LJDtOperationParam
        {
            public LJNetResArenaRanking Res;
        }

        public class QPArenaRecord : LJDtQueryParam
        {

        }

        public class OPArenaRecordResult : LJDtOperationParam
        {
            public LJNetResArenaRecord Res;
        }

        public class QPArenaReplay : LJDtQueryParam
        {

        }

        public class OPArenaReplayRecord : LJDtOperationParam
        {
            public int RecordIndex;
        }

        public class OPArenaReplayReport : LJDtOperationParam
        {
            public LJBattleReportInfo ReportInfo;
        }

        public class OPArenaRankingChange : LJDtOperationParam
        {
            public int Ranking;
        }

        /// <summary>
        /// RecordInfos starts empty, so an add operation with no records carries an empty list.
        /// </summary>
        public class OPArenaRecordAdd : LJDtOperationParam
        {
            public List<LJArenaRecordInfo> RecordInfos = new List<LJArenaRecordInfo>();
        }

        public class OPArenaQueryFinish : LJDtOperationParam
        {

        }

        protected long _lastUpdateTime;

        /// <summary>
        /// Each property here returns the stored instance itself, not a copy. Changes made through
        /// it are therefore seen by every other reader of this LJDtArena.
        /// </summary>
        private LJArenaInfo _arenaMyInfo = new LJArenaInfo();
		public LJArenaInfo ArenaMyInfo { get { return _arenaMyInfo; } }

        private LJArenaPlayerInfo _arenaMyPlayerInfo = new LJArenaPlayerInfo();
        public LJArenaPlayerInfo ArenaMyPlayerInfo { get { return _arenaMyPlayerInfo; } }

        private List<LJArenaPlayerInfo> _arenaDefenders = new List<LJArenaPlayerInfo>();
        public List<LJArenaPlayerInfo> ArenaDefenders { get { return _arenaDefenders; } } 

        private LJArenFightInfo _arenaFightInfo = new LJArenFightInfo();
        public LJArenFightInfo ArenFightInfo { get { return _arenaFightInfo; }}

        /// <summary>
        /// This list is protected, unlike its private neighbours, so derived classes can reach the
        /// ranking list directly.
        /// </summary>
        protected List<LJArenaPlayerInfo> _arenaRankingData = new List<LJArenaPlayerInfo>();
        public List<LJArenaPlayerInfo> RankingData { get { return _arenaRankingData; } }

		private List<LJArenaRecordInfo> _arenaRecordData = new List<LJArenaRecordInfo>();
		public List<LJArenaRecordInfo> RecordData { get { return _arenaRecordData; } }
		/// <summary>
		/// Indexes the record list directly. A recordIndex below 0, or at or past RecordData.Count,
		/// throws ArgumentOutOfRangeException; for example, index 3 throws when there are three
		/// records.
		/// </summary>
		public LJArenaRecordInfo GetRecord(int recordIndex) { return _arenaRecordData[recordIndex]; }
    }
}
