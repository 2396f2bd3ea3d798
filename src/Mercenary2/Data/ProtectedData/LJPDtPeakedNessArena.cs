/*
 * Keeps the client-side state of a ranked arena mode and moves it between the UI and the server.
 * The constructor maps each query and operation parameter type to one of six nested Part handlers
 * in the inherited parts table. A Part's QueryImp or ChangeImp builds a network request from the
 * parameter and the owner's fields, and its SetQueryResultImp or SetChangeResultImp copies the
 * server's response into the owner's inherited fields (defend teams, challenger list, ranking, war
 * records, fight queue) before calling OnSetQueryResult or OnSetChangeResult. SetNetManager must
 * run before any request goes out, because the Parts send through the owner's netMgr. The
 * constructor also asks the data layer for hero configuration, which OnDataQuery stores for
 * hero-skill lookups.
 */
using System;
using System.Collections.Generic;

using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Adds no logic of its own to the interface calls. The nested Part classes hold the
    /// per-message work and write directly into the inherited fields through the data reference
    /// they were built with.
    /// </summary>
    public class LJPDtPeakedNessArena : LJDtPeakedNessArena, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Filled only when the constructor's hero configuration query returns through OnDataQuery;
        /// it stays null until then, so GetHeroSkillId can only be used after that callback has
        /// run.
        /// </summary>
        private LJDtHeroCfg _heroCfg = null;
        
        public LJPDtPeakedNessArena()
        {
            // One Part instance serves several parameter types, both the outgoing request and the
            // matching result. This one covers base info, defend team, cooldown reset, ticket
            // purchase, challenger list, award and war-record view.
            PartPeakedNessArena ppNessArena = new PartPeakedNessArena(this);
            parts[typeof(LJDtPeakedNessArena.QPPeakedNessArenaBase)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakedNessArenaBaseResult)] = ppNessArena;

            parts[typeof(LJDtPeakedNessArena.OPPeakTeamDefendHero)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakTeamDefendHeroResult)] = ppNessArena;

            parts[typeof(LJDtPeakedNessArena.OPPeakedResetCD)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakedResetCDResult)] = ppNessArena;

            parts[typeof(LJDtPeakedNessArena.OPPeakedBuyTick)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakedBuytickResult)] = ppNessArena;

            parts[typeof(LJDtPeakedNessArena.OPPeakedChallengers)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakedChallengersResult)] = ppNessArena;

            parts[typeof(LJDtPeakedNessArena.OPPeakedGetAward)] = ppNessArena;
            parts[typeof(LJDtPeakedNessArena.OPPeakedGetAwardResult)] = ppNessArena;

            // The update event that PartPeakedNessArena.SetChangeResultImp emits after change
            // results is mapped to the same part.
            parts[typeof(LJDtPeakedNessArena.OPPeakedNessUpdateEvent)] = ppNessArena;


            // Although named like an operation, this type is answered on the query path. QueryImp
            // replies at once with OnSetQueryResult and sends no network request.
            parts[typeof(LJDtPeakedNessArena.OPPeakedViewWarRecord)] = ppNessArena;

            // Ranking list: a query request and its result.
            PartPeakedNessRanking ppNessRank = new PartPeakedNessRanking(this);
            parts[typeof(LJDtPeakedNessArena.QPPeakedNessArenaRanking)] = ppNessRank;
            parts[typeof(LJDtPeakedNessArena.OPPeakedNessArenaRankingResult)] = ppNessRank;


            // War record list. The replay part later reads it by index.
            PartPeakedNessRecord ppNessRecord = new PartPeakedNessRecord(this);
            parts[typeof(LJDtPeakedNessArena.QPPeakedNessArenaRecord)] = ppNessRecord;
            parts[typeof(LJDtPeakedNessArena.OPPeakedNessArenaRecordResult)] = ppNessRecord;


            // Team change sends the local DefendTeam lists, so callers edit those lists before
            // issuing the query.
            PartPeakedNessTeamChange ppNessChange = new PartPeakedNessTeamChange(this);
            parts[typeof(LJDtPeakedNessArena.OPeakedNessTeamChange)] = ppNessChange;
            parts[typeof(LJDtPeakedNessArena.OPPeakedNessTeamChangeResult)] = ppNessChange;

            // Fight start. Its result becomes the bout queue in mPeakedArenaFight.
            PartPeakedFight ppNessFight = new PartPeakedFight(this);
            parts[typeof(LJDtPeakedNessArena.OPPeakedFight)] = ppNessFight;
            parts[typeof(LJDtPeakedNessArena.OPPeakedFightResult)] = ppNessFight;


            // The replay part reacts to one query type and two change operations, replaying either
            // a stored record or a server report.
            PartReplayPeaked ppReplay = new PartReplayPeaked(this);
            parts[typeof(LJDtPeakedNessArena.QPPeakedReplay)] = ppReplay;
            parts[typeof(LJDtPeakedNessArena.OPPeakRecordReplay)] = ppReplay;
            parts[typeof(LJDtPeakedNessArena.OPPeakRecordReplayResult)] = ppReplay;

            // The result comes back asynchronously through OnDataQuery, which keeps it only if it
            // is hero configuration. The request is sent with this object as the sender and
            // targets the data layer.
            if (_heroCfg == null)
            {
                LJGame.Instance.SendMessage(
                    this as LJIProtectedData,
                    MsgTarget.Data,
                    new LJMsgDtQuery(
                        10,
                        OnDataQuery,
                        new LJDtQueryParam[] { new QPAll() })
                    );
            }
        }
        
        /// <summary>
        /// Every Part sends its requests through this manager, so it must be set before the first
        /// Query or Change that reaches a request-sending branch.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }
        
        /// <summary>
        /// This method and the five below add no logic. Each forwards its arguments unchanged to
        /// the matching inherited ...Imp method.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp(queryParams, queryHandler);
        }
        
        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            SetQueryResultImp(operationParams);
        }
        
        public void Change(List<LJDtOperationParam> operationParams)
        {
            ChangeImp(operationParams);
        }
        
        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            SetChangeResultImp(operationParams);
        }
        
        public void AddChangeHandler(DataChangeHandler handler)
        {
            AddChangeHandlerImp(handler);
        }
        
        public void DelChangeHandler(DataChangeHandler handler)
        {
            DelChangeHandlerImp(handler);
        }


        /// <summary>
        /// Callback for the constructor's query. Any result that is not an LJDtHeroCfg is ignored,
        /// so _heroCfg keeps its previous value.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtHeroCfg)
            {
                _heroCfg = data as LJDtHeroCfg;
            }
        }

        /// <summary>
        /// Turns a parsed player snapshot into hero objects ordered by stand position. The snapshot
        /// is deserialized once into a map, and ParsePlayerToDtHero uses that map for every hero
        /// index. For example, heroes at stand positions 3, 1 and 2 come back as 1, 2, 3. List.Sort
        /// is not stable, so heroes sharing a position can come out in either order.
        /// </summary>
        public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            Dictionary<int, LJGameLivingAbstarct> dicHeros = LJStringConvertPlayer.Deserialize(parsePlayer);
            List<LJDtHero> heros = new List<LJDtHero>();
            for (int i = 0; i < parsePlayer.Heroes.Count; i++)
            {
                LJPDtHero dtHero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, dicHeros);
                heros.Add(dtHero as LJDtHero);
            }

            heros.Sort((LJDtHero hero1, LJDtHero hero2) =>
                {
                    return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
                }
                );

            return heros;
        }

        /// <summary>
        /// Looks up the hero's table by id and returns the skill of the given type at the given
        /// level. An unknown hero id yields 0. The enum is narrowed to a byte for the table lookup.
        /// </summary>
        private int GetHeroSkillId(int heroId, LJSkillTypeEnum skillType, short level)
        {
            LJDtHeroTab tab = _heroCfg.GetTab(heroId) as LJDtHeroTab;
            if (tab == null)
            {
                return 0;
            }

            return tab.GetSkillByType((byte)skillType, level);
        }

        


        /// <summary>
        /// Holds the arena's base state: the player's rank, coins, remaining attempts, cooldown,
        /// ticket purchases and the three defend teams. It also handles the cooldown, ticket,
        /// challenger and award operations.
        /// </summary>
        protected class PartPeakedNessArena : LJData.Part
        {
            public PartPeakedNessArena(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// The two checks are independent. A base-info query sends a request and waits for
            /// SetQueryResultImp, while a war-record view is answered immediately from the data
            /// already held.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.QPPeakedNessArenaBase)
                {
                    LJNetReqPeakedNessBase req = new LJNetReqPeakedNessBase();
                    pData.netMgr.SendRequest(req);
                }

                if (param is LJDtPeakedNessArena.OPPeakedViewWarRecord)
                {
                    OnSetQueryResult();
                }
            }

            /// <summary>
            /// Copies the base-info response into the owner. The five SublimeInfo fields are
            /// overwritten only when SublimeInfo is present; otherwise the old values stay.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakedNessArenaBaseResult)
                {
                    LJDtPeakedNessArena.OPPeakedNessArenaBaseResult opeakedBase = param as LJDtPeakedNessArena.OPPeakedNessArenaBaseResult;

                    if (opeakedBase.Res.SublimeInfo != null)
                    {
                        pData.mRanking = opeakedBase.Res.SublimeInfo.MyRank;
                        pData.mSublimeCoinNum = opeakedBase.Res.SublimeInfo.SublimeCoinNum;
                        pData.mRemainNum = opeakedBase.Res.SublimeInfo.RemainNum;
                        pData.mCoolDownTime = opeakedBase.Res.SublimeInfo.CoolDownTime;
                        pData.mTicketTimes = opeakedBase.Res.SublimeInfo.BuyTicketTimes;

                    }

                    // The three defend teams are emptied before the response is read, so a null
                    // DefendersN means an empty team rather than a stale one. For example, if
                    // Defenders1 is null, DefendTeam1 ends up empty even if it held heroes before.
                    pData.DefendTeam0.Clear();
                    pData.DefendTeam1.Clear();
                    pData.DefendTeam2.Clear();                 

                    if (null != opeakedBase.Res.Defenders0)
                    {

                        pData.DefendTeam0.Clear();
                        for (int i = 0; i < opeakedBase.Res.Defenders0.Count; i++)
                        {


                            pData.DefendTeam0.Add(opeakedBase.Res.Defenders0[i]);



                        }

                    }

                    if (null != opeakedBase.Res.Defenders1)
                    {
                        pData.DefendTeam1.Clear();
                        for (int i = 0; i < opeakedBase.Res.Defenders1.Count; i++)
                        {

                            pData.DefendTeam1.Add(opeakedBase.Res.Defenders1[i]);


                        }

                    }

                    if (null != opeakedBase.Res.Defenders2)
                    {
                        pData.DefendTeam2.Clear();
                        for (int i = 0; i < opeakedBase.Res.Defenders2.Count; i++)
                        {

                            pData.DefendTeam2.Add(opeakedBase.Res.Defenders2[i]);


                        }

                }
                    // This call sits inside the base-result branch, so listeners hear about it
                    // only once the rank fields and all three teams are updated. Any other
                    // parameter type reaching this method produces no notification.
                    OnSetQueryResult();
                }
            }

            /// <summary>
            /// Turns change operations into network requests, one request per matching branch. The
            /// answers arrive later through SetChangeResultImp, which updates the fields.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJDtPeakedNessArena pData = data as LJDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakedResetCD)
                {
                    // Sets a descriptive label on a shared SDK singleton before the request is
                    // sent. The ticket purchase branch does the same with its own label.
                    UpsightSDK.Instance.lastDiaChangeType = "- peakedness cooldown";

                    LJNetReqPeakedResetCD req = new LJNetReqPeakedResetCD();
                    pData.netMgr.SendRequest(req);
                }
                else if (param is LJDtPeakedNessArena.OPPeakedBuyTick)
                {
                    UpsightSDK.Instance.lastDiaChangeType = "- peakedness buyTicket";

                    LJNetReqPeakedBuyTicket req = new LJNetReqPeakedBuyTicket();
                    pData.netMgr.SendRequest(req);

                }


                if (param is LJDtPeakedNessArena.OPPeakedChallengers)
                {

                    LJNetReqPeakedNessChallengers req = new LJNetReqPeakedNessChallengers();
                    pData.netMgr.SendRequest(req);
                }

                if (param is LJDtPeakedNessArena.OPPeakedGetAward)
                {

                    LJNetReqPeakedNessAward req = new LJNetReqPeakedNessAward();
                    pData.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// Applies a change response and collects notifications for it. OnSetChangeResult is
            /// called once at the end, even with an empty list, so an unrecognised parameter type
            /// still completes the change with no events.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                LJDtPeakedNessArena pData = data as LJDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakedBuytickResult)
                {


                    LJDtPeakedNessArena.OPPeakedBuytickResult reqSets = param as LJDtPeakedNessArena.OPPeakedBuytickResult;
                    if (reqSets.Res != null)
                    {
                        if (reqSets.Res.SublimeInfo != null)
                        {
                            // A ticket purchase refreshes attempts, cooldown and purchase count,
                            // but leaves rank and coin total as they were.
                            pData.mRemainNum = reqSets.Res.SublimeInfo.RemainNum;
                            pData.mCoolDownTime = reqSets.Res.SublimeInfo.CoolDownTime;
                            pData.mTicketTimes = reqSets.Res.SublimeInfo.BuyTicketTimes;                            
                        }
                    }

                    // The event is queued whether or not Res was present, so listeners refresh
                    // even when nothing was updated.
                    LJDtPeakedNessArena.OPPeakedNessUpdateEvent updateEvent = new LJDtPeakedNessArena.OPPeakedNessUpdateEvent();
                    operationParams.Add(updateEvent);
                }
                else if (param is LJDtPeakedNessArena.OPPeakedResetCDResult)
                {
                    LJDtPeakedNessArena.OPPeakedResetCDResult reqSets = param as LJDtPeakedNessArena.OPPeakedResetCDResult;
                    if (reqSets.Res != null)
                    {
                        // A cooldown reset changes only the cooldown value.
                        pData.mCoolDownTime = reqSets.Res.CoolDownTime;
                    }

                    LJDtPeakedNessArena.OPPeakedNessUpdateEvent updateEvent = new LJDtPeakedNessArena.OPPeakedNessUpdateEvent();
                    operationParams.Add(updateEvent);
                }
                else if (param is LJDtPeakedNessArena.OPPeakedChallengersResult)
                {

                    LJDtPeakedNessArena.OPPeakedChallengersResult reqSets = param as LJDtPeakedNessArena.OPPeakedChallengersResult;
                     if (reqSets.Res != null)
                     {
                         // The challenger list is rebuilt only when Res is present. Within that, a
                         // null ChallengerInfos leaves the list empty, and an absent Res leaves
                         // the old list untouched.
                         pData.mChallengerMap.Clear();
                         if (null != reqSets.Res.ChallengerInfos)
                         {
                             for (int i = 0; i < reqSets.Res.ChallengerInfos.Count; i++)
                             {
                                 // Each entry is a new LJSublimeChallengeInfo. Its fields are
                                 // assigned from the response, and the defender strings go into
                                 // its own list instead of sharing the response's list.
                                 LJSublimeChallengeInfo challengeInfo = new LJSublimeChallengeInfo();
                                 challengeInfo.Index = reqSets.Res.ChallengerInfos[i].Index;
                                 challengeInfo.Icon = reqSets.Res.ChallengerInfos[i].Icon;
                                 challengeInfo.Level = reqSets.Res.ChallengerInfos[i].Level;
                                 challengeInfo.Name = reqSets.Res.ChallengerInfos[i].Name;
                                 challengeInfo.Rank = reqSets.Res.ChallengerInfos[i].Rank;
                                 challengeInfo.WinTimes = reqSets.Res.ChallengerInfos[i].WinTimes;
                                 challengeInfo.CharId = reqSets.Res.ChallengerInfos[i].CharId;
                                 challengeInfo.AllianceName = reqSets.Res.ChallengerInfos[i].AllianceName;

                                 // The list is created if the new object has none, then emptied,
                                 // so the entry holds exactly the response's defenders.
                                 if (null == challengeInfo.Defenders)
                                 {
                                     challengeInfo.Defenders = new List<string>();
                                 }

                                 challengeInfo.Defenders.Clear();

                                 if (null != reqSets.Res.ChallengerInfos[i].Defenders)
                                 {
                                     for (int j = 0; j < reqSets.Res.ChallengerInfos[i].Defenders.Count; j++)
                                     {
                                         challengeInfo.Defenders.Add(reqSets.Res.ChallengerInfos[i].Defenders[j]);
                                     }
                                 }




                                 pData.mChallengerMap.Add(challengeInfo);
                             }
                         }
                     }

                    LJDtPeakedNessArena.OPPeakedNessUpdateEvent updateEvent = new LJDtPeakedNessArena.OPPeakedNessUpdateEvent();
                    operationParams.Add(updateEvent);
                }
                else if (param is LJDtPeakedNessArena.OPPeakedGetAwardResult)
                {

                    LJDtPeakedNessArena.OPPeakedGetAwardResult reqSets = param as LJDtPeakedNessArena.OPPeakedGetAwardResult;
                    if (reqSets.Res != null)
                    {
                        int AwardCoinNum = reqSets.Res.AwardCoinNum;

                        // Claiming the award sets the stored coin count to zero. Unlike the other
                        // results, the update event is queued only when Res is present.
                        pData.mSublimeCoinNum = 0;

                        LJDtPeakedNessArena.OPPeakedNessUpdateEvent updateEvent = new LJDtPeakedNessArena.OPPeakedNessUpdateEvent();
                        operationParams.Add(updateEvent);
                    }
                }

                OnSetChangeResult(operationParams);
            }
        }

        /// <summary>
        /// Fetches and stores the top ranking list. No change operation is mapped to it, and its
        /// change-result handler just reports an empty list.
        /// </summary>
        protected class PartPeakedNessRanking : LJData.Part
        {
            public PartPeakedNessRanking(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.QPPeakedNessArenaRanking)
                {

                    LJNetReqPeakedNessRanking req = new LJNetReqPeakedNessRanking();
                    pData.netMgr.SendRequest(req);


                }
            }

            /// <summary>
            /// Rebuilds mTopMap in response order. TopInfos is read without a null check, so the
            /// response has to carry a list, though it may be empty.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;
                if (param is LJDtPeakedNessArena.OPPeakedNessArenaRankingResult)
                {
                    LJDtPeakedNessArena.OPPeakedNessArenaRankingResult opeakedBase = param as LJDtPeakedNessArena.OPPeakedNessArenaRankingResult;

                
                    pData.mTopMap.Clear();

                    for (int i = 0; i < opeakedBase.Res.TopInfos.Count; i++)
                    {

                        LJSublimeTopInfo mTopInfo = new LJSublimeTopInfo();

                        mTopInfo.CharId = opeakedBase.Res.TopInfos[i].CharId;
                        mTopInfo.Rank = opeakedBase.Res.TopInfos[i].Rank;
                        mTopInfo.Icon = opeakedBase.Res.TopInfos[i].Icon;
                        mTopInfo.Level = opeakedBase.Res.TopInfos[i].Level;
                        mTopInfo.Name = opeakedBase.Res.TopInfos[i].Name;
                        mTopInfo.AllianceName = opeakedBase.Res.TopInfos[i].AllianceName;

                        // WarInfos gets a new list only when the response has one; otherwise the
                        // field keeps whatever the new object started with.
                        if (null != opeakedBase.Res.TopInfos[i].WarInfos)
                        {
                            mTopInfo.WarInfos = new List<string>();
                            for (int j = 0; j < opeakedBase.Res.TopInfos[i].WarInfos.Count; j++)
                            {
                                mTopInfo.WarInfos.Add(opeakedBase.Res.TopInfos[i].WarInfos[j]);
                            }
                        }

                        pData.mTopMap.Add(mTopInfo);
                    }
                    // Notifies only after the whole list is rebuilt, and only for the ranking
                    // result type.
                    OnSetQueryResult();
                  
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();

                OnSetChangeResult(operationParams);
            }
        }

        /// <summary>
        /// Fetches and stores the player's war records, which PartReplayPeaked later reads by
        /// position.
        /// </summary>
        protected class PartPeakedNessRecord : LJData.Part
        {
            public PartPeakedNessRecord(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;
               

                if (param is LJDtPeakedNessArena.QPPeakedNessArenaRecord)
                {

                    LJNetReqPeakedNessRecord req = new LJNetReqPeakedNessRecord();
                    pData.netMgr.SendRequest(req);

                }
            }

            /// <summary>
            /// Rebuilds mWarMap in response order, and that order is what
            /// OPPeakRecordReplay.RecordIndex refers to. For example, RecordIndex 0 replays the
            /// first record received. Res itself is read without a null check.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;
                if (param is LJDtPeakedNessArena.OPPeakedNessArenaRecordResult)
                {
                    LJDtPeakedNessArena.OPPeakedNessArenaRecordResult opeakedBase = param as LJDtPeakedNessArena.OPPeakedNessArenaRecordResult;

                    pData.mWarMap.Clear();

                    if (null != opeakedBase.Res.WarRecodeInfos)
                    {
                        for (int i = 0; i < opeakedBase.Res.WarRecodeInfos.Count; i++)
                        {

                            LJWarRecodeInfo warRecordInfo = new LJWarRecodeInfo();

                            warRecordInfo.RecodeId = opeakedBase.Res.WarRecodeInfos[i].RecodeId;
                            warRecordInfo.ChallengerId = opeakedBase.Res.WarRecodeInfos[i].ChallengerId;
                            warRecordInfo.DefenderId = opeakedBase.Res.WarRecodeInfos[i].DefenderId;
                            warRecordInfo.WarTime = opeakedBase.Res.WarRecodeInfos[i].WarTime;
                            warRecordInfo.ChallengerRank = opeakedBase.Res.WarRecodeInfos[i].ChallengerRank;
                            warRecordInfo.DefenderRank = opeakedBase.Res.WarRecodeInfos[i].DefenderRank;
                            warRecordInfo.ChallengerName = opeakedBase.Res.WarRecodeInfos[i].ChallengerName;
                            warRecordInfo.DefenderName = opeakedBase.Res.WarRecodeInfos[i].DefenderName;
                            warRecordInfo.ChallengerLevel = opeakedBase.Res.WarRecodeInfos[i].ChallengerLevel;
                            warRecordInfo.DefenderLevel = opeakedBase.Res.WarRecodeInfos[i].DefenderLevel;
                            warRecordInfo.ChallengerIcon = opeakedBase.Res.WarRecodeInfos[i].ChallengerIcon;
                            warRecordInfo.DefenderIcon = opeakedBase.Res.WarRecodeInfos[i].DefenderIcon;
                            warRecordInfo.ChallengerVip = opeakedBase.Res.WarRecodeInfos[i].ChallengerVip;
                            warRecordInfo.DefenderVip = opeakedBase.Res.WarRecodeInfos[i].DefenderVip;
                            warRecordInfo.WinnerId = opeakedBase.Res.WarRecodeInfos[i].WinnerId;

                            // The list is created if the new object has none, then emptied before
                            // filling, so each record holds only its own bouts.
                            if (null == warRecordInfo.WarResults)
                            {
                                warRecordInfo.WarResults = new List<LJSublimeWarResult>();
                            }

                            warRecordInfo.WarResults.Clear();

                            if (null != opeakedBase.Res.WarRecodeInfos[i].WarResults)
                            {
                                for (int j = 0; j < opeakedBase.Res.WarRecodeInfos[i].WarResults.Count; j++)
                                {
                                    // Each bout keeps the challenger and defender snapshots in
                                    // their unparsed form. They are parsed only when a replay is
                                    // built from this record.
                                    LJSublimeWarResult mWarResult = new LJSublimeWarResult();
                                    mWarResult.RandomSeed = opeakedBase.Res.WarRecodeInfos[i].WarResults[j].RandomSeed;
                                    mWarResult.Challenger = opeakedBase.Res.WarRecodeInfos[i].WarResults[j].Challenger;
                                    mWarResult.Defender = opeakedBase.Res.WarRecodeInfos[i].WarResults[j].Defender;
                                    mWarResult.FightEndResult = opeakedBase.Res.WarRecodeInfos[i].WarResults[j].FightEndResult;
                                    warRecordInfo.WarResults.Add(mWarResult);
                                }
                            }

                            pData.mWarMap.Add(warRecordInfo);

                        }

                    }
                    OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();

                OnSetChangeResult(operationParams);
            }
        }

        /// <summary>
        /// Sends the locally edited defend teams and stores the teams the server confirms. The
        /// request is made through the query path rather than Change.
        /// </summary>
        protected class PartPeakedNessTeamChange : LJData.Part
        {
            public PartPeakedNessTeamChange(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPeakedNessTeamChange)
                {

                    // Fresh request lists are filled from DefendTeam0 to DefendTeam2, so the
                    // request does not share storage with the lists callers keep editing.
                    LJNetReqPeakedNessTeamChange req = new LJNetReqPeakedNessTeamChange();

                    req.Defenders0 = new List<int>();
                    req.Defenders1 = new List<int>();
                    req.Defenders2 = new List<int>();

                    for (int i = 0; i < pData.DefendTeam0.Count; i++)
                    {

                        req.Defenders0.Add(pData.DefendTeam0[i]);


                    }
                    for (int j = 0; j < pData.DefendTeam1.Count; j++)
                    {

                        req.Defenders1.Add(pData.DefendTeam1[j]);


                    }
                    for (int t = 0; t < pData.DefendTeam2.Count; t++)
                    {

                        req.Defenders2.Add(pData.DefendTeam2[t]);


                    }

                    // All three teams go in a single request, in team order 0, 1, 2.
                    pData.netMgr.SendRequest(req);


                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;


                if (param is LJDtPeakedNessArena.OPPeakedNessTeamChangeResult)
                {
                    LJDtPeakedNessArena.OPPeakedNessTeamChangeResult opeakedBase = param as LJDtPeakedNessArena.OPPeakedNessTeamChangeResult;

                    
                    // When Defenders0 is present, all three teams are replaced, and a null Defenders1
                    // or Defenders2 leaves that team empty. When it is null, all three local teams
                    // are left as they were.
                    if (null != opeakedBase.Res.Defenders0)
                    {

                        pData.DefendTeam0.Clear();
                        for (int i = 0; i < opeakedBase.Res.Defenders0.Count; i++)
                        {


                            pData.DefendTeam0.Add(opeakedBase.Res.Defenders0[i]);


                        }
                        pData.DefendTeam1.Clear();
                        for (int i = 0; null != opeakedBase.Res.Defenders1 && i < opeakedBase.Res.Defenders1.Count; i++)
                        {

                            pData.DefendTeam1.Add(opeakedBase.Res.Defenders1[i]);


                        }

                        pData.DefendTeam2.Clear();
                        for (int i = 0; null != opeakedBase.Res.Defenders2 && i < opeakedBase.Res.Defenders2.Count; i++)
                        {

                            pData.DefendTeam2.Add(opeakedBase.Res.Defenders2[i]);


                        }


                    }

                    // Listeners are notified even when Defenders0 was null and the local teams did
                    // not change.
                    OnSetQueryResult();
                   
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();



                OnSetChangeResult(operationParams);
            }
        }

        /// <summary>
        /// Starts a fight against the selected opponent. The server's war results become a queue of
        /// bouts in mPeakedArenaFight for the fight scene.
        /// </summary>
        protected class PartPeakedFight : LJData.Part
        {
            public PartPeakedFight(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakedFight)
                {
                    LJDtPeakedNessArena.OPPeakedFight reqSets = param as LJDtPeakedNessArena.OPPeakedFight;

                    LJNetReqPeakedNessFight req = new LJNetReqPeakedNessFight();

                    req.Challenge0 = new List<int>();
                    req.Challenge1 = new List<int>();
                    req.Challenge2 = new List<int>();

                    // Only positive hero ids are sent, so zero or negative entries act as empty
                    // slots. For example, ChallgnerTeam1 of [5, 0, 7] becomes Challenge0 of [5,
                    // 7]. The numbering shifts: team 1 fills Challenge0, team 2 fills Challenge1
                    // and team 3 fills Challenge2.
                    for (int i = 0; i < pData.ChallgnerTeam1.Count; i++)
                    {

                        if (pData.ChallgnerTeam1[i] > 0)
                        {
                            req.Challenge0.Add(pData.ChallgnerTeam1[i]);

                        }
                    }
                    for (int j = 0; j < pData.ChallgnerTeam2.Count; j++)
                    {
                        if (pData.ChallgnerTeam2[j] > 0)
                        {
                            req.Challenge1.Add(pData.ChallgnerTeam2[j]);

                        }
                    }

                    for (int t = 0; t < pData.ChallgnerTeam3.Count; t++)
                    {
                        if (pData.ChallgnerTeam3[t] > 0)
                        {
                            req.Challenge2.Add(pData.ChallgnerTeam3[t]);

                        }
                    }
                    // The opponent index comes from shared UI state, not from the operation
                    // parameter.
                    req.Index = LJUIDataArena.Instance.CurPeakRecordIndex;


                    pData.netMgr.SendRequest(req);


                }
            }

            /// <summary>
            /// When Res is present, the queue is cleared and rebuilt with one LJChallgeTeamMember
            /// per bout, in response order. Both snapshots of a bout are parsed, names and icons
            /// come from the parsed players, and hero lists come from ConvertRecordHero. When Res
            /// is null, the previous queue stays and listeners are still notified.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakedFightResult)
                {
                    LJDtPeakedNessArena.OPPeakedFightResult reqSets = param as LJDtPeakedNessArena.OPPeakedFightResult;


                    if (null != reqSets.Res)
                    {

                        pData.mPeakedArenaFight.Clear();
                        for (int i = 0; i < reqSets.Res.WarResults.Count; i++)
                        {

                            LJChallgeTeamMember member = new LJChallgeTeamMember();

                            LJParsePlayer cParsePlayer = LJParsePlayerTools.ParsePlayer(reqSets.Res.WarResults[i].Challenger);
                            LJParsePlayer dParsePlayer = LJParsePlayerTools.ParsePlayer(reqSets.Res.WarResults[i].Defender);

                            member.ChallengerCharID = cParsePlayer.Player.CharId;
                            member.ChallengerName = cParsePlayer.Player.CharName;
                            member.ChallengerIcon = cParsePlayer.Player.Icon;
                            member.DefenderCharID = dParsePlayer.Player.CharId;
                            member.DefenderName = dParsePlayer.Player.CharName;
                            member.DefenderIcon = dParsePlayer.Player.Icon;
                            member.chaMapHero = pData.ConvertRecordHero(cParsePlayer);
                            member.defMapHero = pData.ConvertRecordHero(dParsePlayer);
                            member.RandomSeed = reqSets.Res.WarResults[i].RandomSeed;
                            member.WarResult = reqSets.Res.WarResults[i].FightEndResult;
                            pData.mPeakedArenaFight.ChallgeQueue.Add(member);
                        }
                    }

                    OnSetQueryResult();
                }
            }
            


            protected override void ChangeImp(LJDtOperationParam param)
            {

            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();

               
               

                OnSetChangeResult(operationParams);
            }
        }

        /// <summary>
        /// Builds replay bout queues, either from a stored war record or from a server report
        /// string, then opens the fight or the record panel.
        /// </summary>
        protected class PartReplayPeaked : LJData.Part
        {
            public PartReplayPeaked(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// The replay query is answered locally. Calling its own SetQueryResultImp with null
            /// only notifies listeners and sends no request.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                if (param is LJDtPeakedNessArena.QPPeakedReplay)
                {
                    SetQueryResultImp(null);
                    
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OnSetQueryResult();
            }

            

            /// <summary>
            /// Replays a stored record by index. The queue is cleared as soon as any record exists,
            /// before the index is checked. For example, with 3 records, index 3 clears the queue
            /// and returns without opening a fight, and index 1 fills it from the second record.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtPeakedNessArena pData = data as LJPDtPeakedNessArena;

                if (param is LJDtPeakedNessArena.OPPeakRecordReplay)
                {
                    LJDtPeakedNessArena.OPPeakRecordReplay operationParam = param as LJDtPeakedNessArena.OPPeakRecordReplay;

                    if (pData.mWarMap != null && pData.mWarMap.Count > 0)
                    {
                        int index = operationParam.RecordIndex;
                        pData.mPeakedArenaFight.Clear();

                        if (index >= 0 && index < pData.mWarMap.Count)
                        {
                            LJWarRecodeInfo dataOR = pData.mWarMap[index];
                            for (int i = 0; i < dataOR.WarResults.Count; i++)
                            {
                                LJChallgeTeamMember member = new LJChallgeTeamMember();

                                // Ids, names and icons come from the record header and are the
                                // same for every bout. Only heroes, seed and result vary from bout
                                // to bout.
                                member.ChallengerCharID = dataOR.ChallengerId;
                                member.ChallengerIcon = dataOR.ChallengerIcon;
                                member.ChallengerName = dataOR.ChallengerName;
                                member.DefenderCharID = dataOR.DefenderId;
                                member.DefenderName = dataOR.DefenderName;
                                member.DefenderIcon = dataOR.DefenderIcon;
                                
                                LJParsePlayer cParsePlayer = LJParsePlayerTools.ParsePlayer(dataOR.WarResults[i].Challenger);
                                LJParsePlayer dParsePlayer = LJParsePlayerTools.ParsePlayer(dataOR.WarResults[i].Defender);
                                member.chaMapHero = pData.ConvertRecordHero(cParsePlayer);
                                member.defMapHero = pData.ConvertRecordHero(dParsePlayer);

                                member.RandomSeed = dataOR.WarResults[i].RandomSeed;
                                member.WarResult = dataOR.WarResults[i].FightEndResult;
                                pData.mPeakedArenaFight.ChallgeQueue.Add(member);
                            }

                            //回放战斗跳转
                            LJUIHelperFight.Instance.GoToFight(LJFightType.PeakedReplayFight, string.Empty);
                        }
                    }
                }
                else if (param is LJDtPeakedNessArena.OPPeakRecordReplayResult)
                {
                    // Rebuilds the queue from a report whose fields each pack one entry per bout,
                    // separated by '*'. Nothing happens unless the seed, challenger and accepter
                    // strings are all non-empty.
                    LJDtPeakedNessArena.OPPeakRecordReplayResult opeakedReplayResult = param as
                        LJDtPeakedNessArena.OPPeakRecordReplayResult;

                    if (!string.IsNullOrEmpty(opeakedReplayResult.ReportInfo.RandomSpeed) 
                        && !string.IsNullOrEmpty(opeakedReplayResult.ReportInfo.ChallengerWarCharInfo) 
                        && !string.IsNullOrEmpty(opeakedReplayResult.ReportInfo.AccepterWarCharInfo))
                    {
                        string[] cWarCharInfo = opeakedReplayResult.ReportInfo.ChallengerWarCharInfo.Split('*');
                        string[] dWarCharInfo = opeakedReplayResult.ReportInfo.AccepterWarCharInfo.Split('*');
                        string[] randomSpeed = opeakedReplayResult.ReportInfo.RandomSpeed.Split('*');
                        string[] warResult = opeakedReplayResult.ReportInfo.WarResult.Split('*');

                        // The challenger, accepter and seed counts must agree, or the method
                        // returns before touching the existing queue. For example, challenger text
                        // "a*b" with accepter text "c" gives 2 against 1 and is ignored.
                        if (cWarCharInfo.Length != dWarCharInfo.Length)
                        {
                            return;
                        }
                        if (cWarCharInfo.Length != randomSpeed.Length)
                        {
                            return;
                        }

                        // Cleared only after the counts have been checked, so a rejected report
                        // leaves the previous queue intact.
                        pData.mPeakedArenaFight.Clear();

                        int count = cWarCharInfo.Length;

                        for (int i = 0; i < count; i++)
                        {
                            LJParsePlayer cParsePlayer = LJParsePlayerTools.ParsePlayer(cWarCharInfo[i]);
                            LJParsePlayer dParsePlayer = LJParsePlayerTools.ParsePlayer(dWarCharInfo[i]);

                            LJChallgeTeamMember member = new LJChallgeTeamMember();
                            // Every bout gets the same winner id from the report header.
                            member.WinerId = opeakedReplayResult.ReportInfo.WinerId;
                            member.ChallengerCharID = cParsePlayer.Player.CharId;
                            member.ChallengerIcon = cParsePlayer.Player.Icon;
                            member.ChallengerName = cParsePlayer.Player.CharName;
                            member.DefenderCharID = dParsePlayer.Player.CharId;
                            member.DefenderName = dParsePlayer.Player.CharName;
                            member.DefenderIcon = dParsePlayer.Player.Icon;
                            member.chaMapHero = pData.ConvertRecordHero(cParsePlayer);
                            member.defMapHero = pData.ConvertRecordHero(dParsePlayer);

                            // Each seed piece is parsed as an int. int.Parse throws
                            // FormatException on a non-numeric piece, leaving the queue only
                            // partly filled.
                            member.RandomSeed = int.Parse(randomSpeed[i]);

                            member.WarResult = new LJFightEndResultBaseProtocol();
                            // Only the exact piece "1" counts as a win. Any other piece, such as
                            // "0", "2" or " 1", becomes Fail.
                            if (string.Compare(warResult[i], "1") == 0)
                            {
                                member.WarResult.WarResult = LJWarResult.Success;
                            }
                            else
                            {
                                member.WarResult.WarResult = LJWarResult.Fail;
                            }
                            

                            pData.mPeakedArenaFight.ChallgeQueue.Add(member);
                        }

                      

                        // The flag is set on the fight helper before the record panel opens, so it
                        // is already in place when the panel shows.
                        LJUIHelperFight.Instance.IsViewPeakedFight = 1;
                        
                        LJUIUtils.Instance.ShowPanel(
                            LJUIGlobal.IdUIPeakedNessFightRecord,
                            true,
                            true,
                            false,
                            null);
                    }

                    
                }
            }

            /// <summary>
            /// Replay changes report no change result from this part.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
    }
}
