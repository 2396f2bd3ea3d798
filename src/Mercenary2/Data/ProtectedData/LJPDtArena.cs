/*
 * Keeps the client's arena data and exchanges it with the server through a net manager. The
 * constructor maps each query and operation parameter type to one of five part objects, and the
 * public interface methods forward to the inherited implementations. A part sends a request
 * through netMgr, and the reply comes back as a result parameter. The part then writes the reply
 * into the shared fields (own info and player info, defenders, records, ranking list, fight info)
 * and reports through OnSetQueryResult or OnSetChangeResult. Every part casts its owner back to
 * LJPDtArena and reads netMgr from it, so SetNetManager has to run before any query or change that
 * sends a request.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Arena: own arena state and defenders (base part), the challenge (fight part), the top
    /// list, the fight records, and replays of a record or a shared battle report.
    /// </summary>
    public class LJPDtArena : LJDtArena, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Each request type and its result type map to the same part instance, so the part that
        /// builds a request also reads its reply. The base part serves five such request/result
        /// pairs.
        /// </summary>
        public LJPDtArena()
        {
            Part partBase = new PartBase(this);
            parts[typeof(QPArenaBase)] = partBase;
            parts[typeof(OPArenaBaseResult)] = partBase;
            parts[typeof(OPArenaLineup)] = partBase;
            parts[typeof(OPArenaLineupResult)] = partBase;
            parts[typeof(OPArenaChangeEnemy)] = partBase;
            parts[typeof(OPArenaChangeEnemyResult)] = partBase;
            parts[typeof(OPArenaBuyTicket)] = partBase;
            parts[typeof(OPArenaBuyTicketResult)] = partBase;
            parts[typeof(OPArenaResetCd)] = partBase;
            parts[typeof(OPArenaResetCdResult)] = partBase;

            Part partFight = new PartFight(this);
            parts[typeof(QPArenaFight)] = partFight;
            parts[typeof(OPArenaFightResult)] = partFight;

            Part partRanking = new PartRanking(this);
            parts[typeof(QPArenaRanking)] = partRanking;
            parts[typeof(OPArenaRankingResult)] = partRanking;

            Part partRecord = new PartRecord(this);
            parts[typeof(QPArenaRecord)] = partRecord;
            parts[typeof(OPArenaRecordResult)] = partRecord;

            // The replay part gets a query type and two operation types but no result type, since
            // its operations are served locally from data the client already holds.
            Part partReplay = new PartReplay(this);
            parts[typeof(QPArenaReplay)] = partReplay;
            parts[typeof(OPArenaReplayRecord)] = partReplay;
            parts[typeof(OPArenaReplayReport)] = partReplay;
        }

        /// <summary>
        /// Every part sends through this field, so it has to be set before the first query or
        /// change that reaches the network.
        /// </summary>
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

        /// <summary>
        /// Copies only these four counters into the existing ArenaMyInfo. A null info returns early
        /// and keeps the previous values, so a reply without arena info does not reset them.
        /// </summary>
        protected void SetArenaInfo(LJArenaInfo info)
        {
            if (info == null)
            {
                return;
            }
            ArenaMyInfo.RemainTimes = info.RemainTimes;
            ArenaMyInfo.CoolDownTime = info.CoolDownTime;
            ArenaMyInfo.BuyTicketTimes = info.BuyTicketTimes;
            ArenaMyInfo.TopMax = info.TopMax;
        }

        /// <summary>
        /// Builds a new player object for each call, so every entry in the defender and ranking
        /// lists is its own instance.
        /// </summary>
        protected static LJArenaPlayerInfo ToPlayerInfo(LJArenaCharInfo charInfo)
        {
            LJArenaPlayerInfo info = new LJArenaPlayerInfo();
            CopyPlayerInfo(info, charInfo);
            return info;
        }

        /// <summary>
        /// Writes into an existing object, which lets the own player info keep its identity while
        /// it is refreshed. The hero info is parsed again from the war character data on every
        /// copy.
        /// </summary>
        protected static void CopyPlayerInfo(LJArenaPlayerInfo info, LJArenaCharInfo charInfo)
        {
            info.Rank = charInfo.Rank;
            info.WinTimes = charInfo.WinTimes;
            info.Icon = charInfo.Icon;
            info.Alliance = charInfo.Alliance;
            info.VipRank = charInfo.VipRank;
            info.HeroInfo = LJParsePlayerTools.ParsePlayer(charInfo.WarCharInfo);
        }

        /// <summary>
        /// Clears first, so a null list leaves the defenders empty, unlike SetArenaInfo, which
        /// keeps old values on null.
        /// </summary>
        protected void SetDefenders(List<LJArenaCharInfo> defenders)
        {
            ArenaDefenders.Clear();
            if (defenders == null)
            {
                return;
            }
            foreach (LJArenaCharInfo defender in defenders)
            {
                ArenaDefenders.Add(ToPlayerInfo(defender));
            }
        }

        /// <summary>
        /// Fills the fight info from a record: both sides' players and their heroes, in the
        /// order the record lists them.
        /// </summary>
        protected void SetFightInfo(LJArenaRecordInfo record)
        {
            // The record is dereferenced here, so it must not be null; both callers check for that
            // before calling.
            ArenFightInfo.RecordInfo = record;
            ArenFightInfo.ChallengerHeroInfo = LJParsePlayerTools.ParsePlayer(record.ChallengerWarCharInfo);
            ArenFightInfo.DefendHeroInfo = LJParsePlayerTools.ParsePlayer(record.DefenderWarCharInfo);
            // ToHeros returns an empty list when a side's parsed player or its hero list is null,
            // so a side that fails to parse shows no heroes.
            ArenFightInfo.ChallengerHeros = ToHeros(ArenFightInfo.ChallengerHeroInfo);
            ArenFightInfo.DefendHeros = ToHeros(ArenFightInfo.DefendHeroInfo);
        }

        /// <summary>
        /// Deserializes the living units once and passes them to every hero conversion. Heroes are
        /// built by index in list order, so a player with three heroes yields the heroes for
        /// indexes 0, 1 and 2.
        /// </summary>
        protected static List<LJDtHero> ToHeros(LJParsePlayer player)
        {
            List<LJDtHero> heros = new List<LJDtHero>();
            if (player == null || player.Heroes == null)
            {
                return heros;
            }
            Dictionary<int, LJGameLivingAbstarct> livings = LJStringConvertPlayer.Deserialize(player);
            for (int i = 0; i < player.Heroes.Count; i++)
            {
                heros.Add(LJParsePlayerTools.ParsePlayerToDtHero(player, i, livings));
            }
            return heros;
        }

        /// <summary>
        /// Owns the own arena state: the base query plus the lineup, change-enemy, buy-ticket and
        /// reset-cooldown operations.
        /// </summary>
        protected class PartBase : Part
        {
            public PartBase(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                // Any other parameter type that reaches this part sends nothing.
                if (param is QPArenaBase)
                {
                    p.netMgr.SendRequest(new LJNetReqArenaBase());
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is OPArenaBaseResult)
                {
                    LJNetResArenaBase res = ((OPArenaBaseResult)param).Res;
                    p.SetArenaInfo(res.ArenaInfo);
                    // Without character info in the reply, the own player info keeps its previous
                    // values.
                    if (res.ArenaCharInfo != null)
                    {
                        CopyPlayerInfo(p.ArenaMyPlayerInfo, res.ArenaCharInfo);
                    }
                    p.SetDefenders(res.Defenders);
                    // Reports even when the reply carried no arena info or no defenders.
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is OPArenaLineup)
                {
                    LJNetReqArenaLineup req = new LJNetReqArenaLineup();
                    // The lineup hero ids travel in the operation's heroId field.
                    req.LineupHeroIds = ((OPArenaLineup)param).heroId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPArenaChangeEnemy)
                {
                    p.netMgr.SendRequest(new LJNetReqArenaChangeEnemy());
                }
                else if (param is OPArenaBuyTicket)
                {
                    p.netMgr.SendRequest(new LJNetReqArenaBuyTicket());
                }
                else if (param is OPArenaResetCd)
                {
                    p.netMgr.SendRequest(new LJNetReqArenaResetCd());
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                // Collects only the result types handled below. Any other parameter still calls
                // OnSetChangeResult, with an empty list.
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPArenaLineupResult)
                {
                    // Only the hero info changes; rank, win count and the other player fields keep
                    // their old values.
                    p.ArenaMyPlayerInfo.HeroInfo = LJParsePlayerTools.ParsePlayer(((OPArenaLineupResult)param).Res.WarCharInfo);
                    opList.Add(param);
                }
                else if (param is OPArenaChangeEnemyResult)
                {
                    p.SetDefenders(((OPArenaChangeEnemyResult)param).Res.Defenders);
                    opList.Add(param);
                }
                else if (param is OPArenaBuyTicketResult)
                {
                    p.SetArenaInfo(((OPArenaBuyTicketResult)param).Res.ArenaInfo);
                    opList.Add(param);
                }
                else if (param is OPArenaResetCdResult)
                {
                    // Only the cooldown is taken from this reply; the remaining times and ticket
                    // counts stay as they were.
                    p.ArenaMyInfo.CoolDownTime = ((OPArenaResetCdResult)param).Res.CoolDownTime;
                    opList.Add(param);
                }
                this.OnSetChangeResult(opList);
            }
        }

        /// <summary>
        /// Sends the challenge and turns the reply into the fight to play.
        /// </summary>
        protected class PartFight : Part
        {
            public PartFight(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is QPArenaFight)
                {
                    QPArenaFight qp = (QPArenaFight)param;
                    LJNetReqArenaFight req = new LJNetReqArenaFight();
                    req.CharId = qp.CharId;
                    req.Rank = qp.CharRank;
                    // The request names the target by character id and rank and carries the own
                    // lineup for this fight.
                    req.LineupHeroIds = qp.MyFightHeroId;
                    p.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// The challenge reply carries the fight record: it becomes the fight to play and the
            /// newest record; the challenger's rank in it is the own new rank.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is OPArenaFightResult)
                {
                    LJNetResArenaFight res = ((OPArenaFightResult)param).Res;
                    LJArenaRecordInfo record = res.RecordInfo;
                    if (record != null)
                    {
                        p.SetFightInfo(record);
                        // Appended at the end, so the latest fight is last in RecordData until a
                        // record query replaces the whole list.
                        p.RecordData.Add(record);
                        // Diamonds come only with a new best rank: the result panel then shows
                        // the rank-up tip with the ranks climbed since the last best.
                        LJUIDataArena.Instance.IsShowRankUpPanel = res.Money > 0;
                        LJUIDataArena.Instance.RankUpWinDiamond = res.Money;
                        LJUIDataArena.Instance.RankUpRank = record.ChallengerRank;
                        // TopMax is not updated by this reply, so it still holds the previous
                        // best. For example, TopMax 120 and a new rank of 100 give RankUpNum 20.
                        LJUIDataArena.Instance.RankUpNum = p.ArenaMyInfo.TopMax - record.ChallengerRank;
                    }
                    // Reports even when the reply carried no record, in which case the fight info
                    // and the rank-up fields are left unchanged.
                    this.OnSetQueryResult();
                }
            }

            /// <summary>
            /// The fight part takes no operations; a challenge is sent only through a query.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// Caches the top list and refreshes it only when the server sends a new one.
        /// </summary>
        protected class PartRanking : Part
        {
            public PartRanking(LJData data) : base(data)
            {
            }

            /// <summary>
            /// Sends for any parameter routed here. The stored time lets the server reply with an
            /// empty list when nothing has changed.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                LJNetReqArenaRanking req = new LJNetReqArenaRanking();
                req.TopPlayersTime = p._lastUpdateTime;
                p.netMgr.SendRequest(req);
            }

            /// <summary>
            /// An empty list with the same time means the cached list is current.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is OPArenaRankingResult)
                {
                    LJNetResArenaRanking res = ((OPArenaRankingResult)param).Res;
                    // A null list keeps the cache. An empty list with the same time keeps it too,
                    // but an empty list with a new time clears it. Any non-empty list replaces it.
                    if (res.CharInfos != null && (res.CharInfos.Count > 0 || res.TopPlayersTime != p._lastUpdateTime))
                    {
                        p._arenaRankingData.Clear();
                        foreach (LJArenaCharInfo charInfo in res.CharInfos)
                        {
                            p._arenaRankingData.Add(ToPlayerInfo(charInfo));
                        }
                    }
                    // The time is stored even when the list was null, so the next request asks
                    // from this time.
                    p._lastUpdateTime = res.TopPlayersTime;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// Replaces the whole record list with the server's list.
        /// </summary>
        protected class PartRecord : Part
        {
            public PartRecord(LJData data) : base(data)
            {
            }

            /// <summary>
            /// Sends the record request whatever query parameter arrives.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                p.netMgr.SendRequest(new LJNetReqArenaRecord());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                if (param is OPArenaRecordResult)
                {
                    // Clears before the null check, so a reply with no record list leaves
                    // RecordData empty.
                    p.RecordData.Clear();
                    List<LJArenaRecordInfo> records = ((OPArenaRecordResult)param).Res.RecordInfos;
                    if (records != null)
                    {
                        p.RecordData.AddRange(records);
                    }
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// Replays need no request: the query only makes the part ready, and each replay
        /// operation fills the fight info and tells the change handlers.
        /// </summary>
        protected class PartReplay : Part
        {
            public PartReplay(LJData data) : base(data)
            {
            }

            /// <summary>
            /// Reports right away, because replays are built from data already on the client.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                this.OnSetQueryResult();
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtArena p = (LJPDtArena)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPArenaReplayRecord)
                {
                    int index = ((OPArenaReplayRecord)param).RecordIndex;
                    // Indexes follow RecordData order. An out-of-range index returns before
                    // OnSetChangeResult, so the change handlers hear nothing.
                    if (index < 0 || index >= p.RecordData.Count)
                    {
                        return;
                    }
                    p.SetFightInfo(p.GetRecord(index));
                    opList.Add(param);
                }
                else if (param is OPArenaReplayReport)
                {
                    LJBattleReportInfo report = ((OPArenaReplayReport)param).ReportInfo;
                    if (report == null)
                    {
                        return;
                    }
                    // Builds a record from the shared report so the same fight path can play it;
                    // both ids take the report id.
                    LJArenaRecordInfo record = new LJArenaRecordInfo();
                    record.Id = report.Id;
                    record.BattleReportId = report.Id;
                    record.ChallengerWarCharInfo = report.ChallengerWarCharInfo;
                    record.DefenderWarCharInfo = report.AccepterWarCharInfo;
                    record.WinerId = report.WinerId;
                    int seed;
                    // When the report's value is missing or not a number, TryParse leaves seed at
                    // 0.
                    int.TryParse(report.RandomSpeed, out seed);
                    record.RandomSpeed = seed;
                    p.SetFightInfo(record);
                    // The ids and names are filled after SetFightInfo, because they come from the
                    // parsed players. The record is the same object held in the fight info, so the
                    // fill shows there too. A side that did not parse keeps default id and name.
                    LJParsePlayer challenger = p.ArenFightInfo.ChallengerHeroInfo;
                    LJParsePlayer defender = p.ArenFightInfo.DefendHeroInfo;
                    if (challenger != null && challenger.Player != null)
                    {
                        record.ChalengerId = challenger.Player.CharId;
                        record.ChalengerName = challenger.Player.CharName;
                    }
                    if (defender != null && defender.Player != null)
                    {
                        record.DefenderId = defender.Player.CharId;
                        record.DefenderName = defender.Player.CharName;
                    }
                    opList.Add(param);
                }
                // A parameter of any other type reaches here with an empty list.
                this.OnSetChangeResult(opList);
            }

            /// <summary>
            /// No server reply exists for replays, so there is nothing to handle.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
    }
}
