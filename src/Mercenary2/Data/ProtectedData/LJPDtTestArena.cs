/*
 * Builds a local arena fight from the arena data's last fight without a network request. A query
 * of either param type sets its part's newSeed flag and asks the arena data for its base part
 * through the game's message system. OnArenaQueried copies that fight into _arenaFightInfo. It
 * reuses the record for a replay, or clones it with a new RandomSpeed for a test fight, and only
 * then reports the query done.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Takes the last arena fight from the arena data. A test record replays it as it was; a
    /// test fight plays the same line-ups with a new battle seed. Nothing is sent to the server.
    /// </summary>
    public class LJPDtTestArena : LJDtTestArena, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// One generator shared by every instance; Next() yields a non-negative int below
        /// int.MaxValue.
        /// </summary>
        private static readonly System.Random seeds = new System.Random();

        /// <summary>
        /// Two separate PartFight instances, one per query type, so each keeps its own newSeed and
        /// state.
        /// </summary>
        public LJPDtTestArena()
        {
            Part partFight = new PartFight(this);
            parts[typeof(QPTestArena)] = partFight;
            Part partRecord = new PartFight(this);
            parts[typeof(QPTestArenaRecord)] = partRecord;
        }

        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        protected class PartFight : Part
        {
            /// <summary>
            /// Set on every query from the param type (true for QPTestArena, false for
            /// QPTestArenaRecord) and read later in OnArenaQueried.
            /// </summary>
            private bool newSeed;

            public PartFight(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                newSeed = param is QPTestArena;
                // The arena data is reached by message, not directly, and its answer comes back
                // through OnArenaQueried.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtArena, OnArenaQueried, new LJDtArena.QPArenaBase()));
            }

            private void OnArenaQueried(LJData arenaData)
            {
                LJDtArena arena = arenaData as LJDtArena;
                LJPDtTestArena p = (LJPDtTestArena)this.data;
                // With no arena data or no recorded fight, the method returns before
                // OnSetQueryResult, so the query is not reported done.
                if (arena == null || arena.ArenFightInfo.RecordInfo == null)
                {
                    return;
                }
                LJArenFightInfo source = arena.ArenFightInfo;
                LJArenaRecordInfo record = source.RecordInfo;
                if (newSeed)
                {
                    // A new record is built so the arena's own record is never altered; it keeps
                    // the ids and war-char infos, takes a new RandomSpeed, and copies no other
                    // fields.
                    record = new LJArenaRecordInfo();
                    record.Id = source.RecordInfo.Id;
                    record.ChallengerWarCharInfo = source.RecordInfo.ChallengerWarCharInfo;
                    record.DefenderWarCharInfo = source.RecordInfo.DefenderWarCharInfo;
                    record.ChalengerId = source.RecordInfo.ChalengerId;
                    record.DefenderId = source.RecordInfo.DefenderId;
                    record.RandomSpeed = seeds.Next();
                }
                // A new fight info on each query. The hero lists are copied into new List objects,
                // so changing the test lists leaves the arena's lists alone, though the LJDtHero
                // items and hero infos are the same objects.
                p._arenaFightInfo = new LJArenFightInfo();
                p._arenaFightInfo.RecordInfo = record;
                p._arenaFightInfo.ChallengerHeroInfo = source.ChallengerHeroInfo;
                p._arenaFightInfo.DefendHeroInfo = source.DefendHeroInfo;
                p._arenaFightInfo.ChallengerHeros = new List<LJDtHero>(source.ChallengerHeros);
                p._arenaFightInfo.DefendHeros = new List<LJDtHero>(source.DefendHeros);
                // Reported only after _arenaFightInfo is fully set.
                this.OnSetQueryResult();
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
    }
}
