/*
 * Keeps the client's alliance-battle data and moves it between game code and the server. The
 * constructor fills the inherited parts table, which maps each query, operation and result param
 * type to one of eight nested Part objects. The public LJIProtectedData methods only forward to
 * the base class's Imp methods. Inside a Part, QueryImp and ChangeImp turn a param into an
 * LJNetReq request and send it through netMgr, which SetNetManager assigns. SetQueryResultImp and
 * SetChangeResultImp copy server results into fields of this object or of the
 * LJUIDataAllianceBattle singleton, then call OnSetQueryResult or OnSetChangeResult. Some fields
 * written during a request, such as isPlayerFightRecord and donateItem, are read back when its
 * result arrives.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Util;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Extends LJDtAllianceBattle, whose fields (netMgr, worldRecord, Fight, DonateItemInfo and
    /// others) act as the shared state for every nested Part, since each Part casts its data
    /// reference back to this type.
    /// </summary>
    public class LJPDtAllianceBattle : LJDtAllianceBattle, LJIPDtNet,LJIProtectedData
    {
        /// <summary>
        /// Each group below shares one Part instance, so a request type and its result type reach
        /// the same object. Adding a new message means registering both the request and the result
        /// type here, or it has no handler entry in parts.
        /// </summary>
        public LJPDtAllianceBattle()
        {
            // PartAllianceBattle takes the main battle info, join, declare, join-state change,
            // lineup change, item donation, player state, player or alliance fight records and
            // fight replay.
            PartAllianceBattle p0 = new PartAllianceBattle(this);
            parts[typeof(QPAllianceBattleInfo)] = p0;
            parts[typeof(QPAllianceBattleInfoRes)] = p0;
            parts[typeof(OPAllianceBattleJoin)] = p0;
            parts[typeof(OPAllianceBattleJoinRes)] = p0;
            parts[typeof(OPAllianceBattleDeclare)] = p0;
            parts[typeof(OPAllianceBattleDeclareRes)] = p0;
            parts[typeof(OPAllianceBattleChangeJoinState)] = p0;
            parts[typeof(OPAllianceBattleChangeJoinStateRes)] = p0;
            parts[typeof(OPAllianceBattleChangeLineup)] = p0;
            parts[typeof(OPAllianceBattleChangLineupRes)] = p0;
            parts[typeof(OPAllianceBattleDonateItem)] = p0;
            parts[typeof(OPAllianceBattleDonateItemRes)] = p0;
            parts[typeof(QPAllianceBattlePlayerStateInfo)] = p0;
            parts[typeof(QPAllianceBattlePlayerStateInfoRes)] = p0;
            parts[typeof(QPAllianceBattlePlayerRecord)] = p0;
            parts[typeof(QPAllianceBattlePlayerRecordRes)] = p0;
            parts[typeof(OPAllianceBattleFightReplay)] = p0;
            parts[typeof(OPAllianceBattleFightReplayRes)] = p0;
            // QpAllianceRecordInfo has no result type of its own; its answer comes back as
            // QPAllianceBattlePlayerRecordRes, which is registered above on the same part.
            parts[typeof(QpAllianceRecordInfo)] = p0;
     

            // PartBattle covers fight prepare and fight end, both sent as queries rather than
            // operations.
            PartBattle pPartBattle = new PartBattle(this);
            parts[typeof(QPAllianceBattleFightPrepare)] = pPartBattle;
            parts[typeof(QPAllianceBattleFightPrepareRes)] = pPartBattle;
            parts[typeof(QPAllianceBattleFightEnd)] = pPartBattle;
            parts[typeof(QPAllianceBattleFightEndRes)] = pPartBattle;

            // PartTeamSetting only fetches enroll info; its change methods are empty.
            PartTeamSetting pTeam = new PartTeamSetting(this);
            parts[typeof(QPAllianceBattleEnrollInfo)] = pTeam;
            parts[typeof(QPAllianceBattleEnrollInfoRes)] = pTeam;

            // PartDonate handles donation info, donating and clearing the donation cooldown.
            PartDonate pDonate = new PartDonate(this);
            parts[typeof(QPAllianceBattleDonationInfo)] = pDonate;
            parts[typeof(QPAllianceBattleDonationInfoRes)] = pDonate;
            parts[typeof(OPAllianceBattleDonate)] = pDonate;
            parts[typeof(OPAllianceBattleDonateRes)] = pDonate;
            parts[typeof(OPAllianceBattleClearDonateCD)] = pDonate;
            parts[typeof(OPAllianceBattleClearDonateCDRes)] = pDonate;

            // The technology info result is registered as OPAllianceBattleTechnologyInfoRes even
            // though it answers a query; the key must match the exact type the result arrives as.
            PartTechnology pTechnology = new PartTechnology(this);
            parts[typeof(QPAllianceBattleTechnologyInfo)] = pTechnology;
            parts[typeof(OPAllianceBattleTechnologyInfoRes)] = pTechnology;
            parts[typeof(OPAllianceBattleTechnologyAddExp)] = pTechnology;
            parts[typeof(OPAllianceBattleTechnologyAddExpRes)] = pTechnology;

            // QPAllianceBattleNum is answered by OPAllianceBattleNumRes, so both prefixes point at
            // the shop part.
            PartShop pPartShop = new PartShop(this);
            parts[typeof(QPAllianceBattleShop)] = pPartShop;
            parts[typeof(QPAllianceBattleShopRes)] = pPartShop;
            parts[typeof(QPAllianceBattleNum)] = pPartShop;
            parts[typeof(OPAllianceBattleNumRes)] = pPartShop;
            parts[typeof(OPAllianceBattleShopBuy)] = pPartShop;
            parts[typeof(OPAllianceBattleShopBuyRes)] = pPartShop;

            // PartRecord serves the world record list and the refresh of a single current record.
            PartRecord pPartRecord = new PartRecord(this);
            parts[typeof(QPAllianceBattleAllianceRecord)] = pPartRecord;
            parts[typeof(QPAllianceBattleAllianceRecordRes)] = pPartRecord;
            parts[typeof(OPAllianceCurRecord)] = pPartRecord;
            parts[typeof(OPAllianceCurRecordRes)] = pPartRecord;

            // PartResult fetches the alliance fight result and has no change operations.
            PartResult pPartResult = new PartResult(this);
            parts[typeof(QpAllianceFightResult)] = pPartResult;
            parts[typeof(OpAllianceFightResultRes)] = pPartResult;


        }
        #region LJIProtectedData
        /// <summary>
        /// Every Part sends through the netMgr stored here, so this must be called before any Query
        /// or Change that reaches a Part that sends a request.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// Passes the whole list to the base QueryImp in one call.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp(queryParams, queryHandler);
        }

        /// <summary>
        /// Called with server results; the base implementation is what reaches a Part's
        /// SetQueryResultImp.
        /// </summary>
        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            SetQueryResultImp(operationParams);
        }

        /// <summary>
        /// Forwards operations to the base ChangeImp unchanged.
        /// </summary>
        public void Change(List<LJDtOperationParam> operationParams)
        {
            ChangeImp(operationParams);
        }

        /// <summary>
        /// Forwards operation results to the base SetChangeResultImp unchanged.
        /// </summary>
        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            SetChangeResultImp(operationParams);
        }

        /// <summary>
        /// Registration is kept by the base class; this type adds no handler list of its own.
        /// </summary>
        public void AddChangeHandler(DataChangeHandler handler)
        {
            AddChangeHandlerImp(handler);
        }

        /// <summary>
        /// Counterpart of AddChangeHandler, also delegated to the base class.
        /// </summary>
        public void DelChangeHandler(DataChangeHandler handler)
        {
            DelChangeHandlerImp(handler);
        }

        #endregion LJIProtectedData

        #region nested class

        /// <summary>
        /// Keeps battle.worldRecord in step with the server, either by replacing it whole or by
        /// swapping one entry.
        /// </summary>
        protected class PartRecord : LJData.Part
        {
            public PartRecord(LJData data)
                : base(data)
            {
            }
            /// <summary>
            /// Sends a request with no fields set; any other param type routed here is ignored
            /// without a request.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleAllianceRecord)
                {
                    QPAllianceBattleAllianceRecord paramTrue = param as QPAllianceBattleAllianceRecord;
                    LJNetReqAllianceBattleAllianceRecord req = new LJNetReqAllianceBattleAllianceRecord();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Replaces worldRecord with the list from the response instead of merging.
            /// OnSetQueryResult runs whatever the param type.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleAllianceRecordRes)
                {
                    QPAllianceBattleAllianceRecordRes paramTrue = param as QPAllianceBattleAllianceRecordRes;
                    pdtAllianceBattle.worldRecord = paramTrue.WorldRecords;
                }
                OnSetQueryResult();
            }
            /// <summary>
            /// Asks for the current record; the answer comes back as OPAllianceCurRecordRes.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (param is OPAllianceCurRecord)
                {
                    LJNetReqAllianceCurRecord req = new LJNetReqAllianceCurRecord();
                    battle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Uses only the first record in the response and swaps it into the cached list at the
            /// index with the same Id, keeping its position. Example: cached [A(Id 1), B(Id 2),
            /// C(Id 3)] and response [B'(Id 2)] give [A, B', C]. If either list is empty or no Id
            /// matches, the cache stays as it was.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is OPAllianceCurRecordRes)
                {
                    OPAllianceCurRecordRes paramTrue = param as OPAllianceCurRecordRes;
                    List<LJAllianceWorldRecord> tempWorldRecord = paramTrue.WorldRecords;
                    if (battle.worldRecord.Count != 0 && tempWorldRecord.Count != 0)
                    {
                        LJAllianceWorldRecord tempAllianceWorldRecord = tempWorldRecord[0];
                        for (int i = 0; i < battle.worldRecord.Count; ++i)
                        {
                            if (battle.worldRecord[i].Id == tempAllianceWorldRecord.Id)
                            {
                                // Remove followed by Insert at i puts the new record at the old
                                // index; break ends the loop so at most one entry is replaced.
                                battle.worldRecord.Remove(battle.worldRecord[i]);
                                battle.worldRecord.Insert(i, tempAllianceWorldRecord);
                                break;
                            }
                        }
                    }
                    // Added even when nothing was merged, so listeners hear about every
                    // current-record response.
                    operationParams.Add(paramTrue);
                }
                // For other param types the list is empty but listeners are still notified.
                OnSetChangeResult(operationParams);
            }
        }


        /// <summary>
        /// Handles fight start and fight end; results go partly to this object and partly to the UI
        /// singletons.
        /// </summary>
        protected class PartBattle : LJData.Part
        {
            public PartBattle(LJData data)
                : base(data)
            {
            }
            /// <summary>
            /// Both branches read their data from state outside the param: prepare uses the stored
            /// challenger teams and end uses the param's FighteEndBase.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleFightPrepare)
                {
                    QPAllianceBattleFightPrepare paramTrue = new QPAllianceBattleFightPrepare();
                    LJNetReqAllianceBattleFightPrepare req = new LJNetReqAllianceBattleFightPrepare();
                    // The two lineups are copied from ChallgnerTeam1 and ChallgnerTeam2 with every
                    // -1 entry dropped and order kept; for example [5, -1, 7] becomes [5, 7].
                    List<int> tempT = new List<int>();
                    List<int> tempT1 = new List<int>();
                    foreach( int tempId in pdtAllianceBattle.ChallgnerTeam1)
                    {
                        if(tempId!=-1)
                        {
                            tempT.Add(tempId);
                        }
                    }
                    foreach (int tempId in pdtAllianceBattle.ChallgnerTeam2)
                    {
                        if(tempId!=-1)
                        {
                            tempT1.Add(tempId);
                        }
                    }
                    req.LineupHeroIds = tempT;
                    req.LineupHeroIds2 = tempT1;
                    // The character id comes from the UI singleton's curAllianceBattleCharId, not
                    // from the query param, so that value must be set before the prepare query.
                    req.CharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceBattleFightEnd)
                {
                    // Copies five fields of FighteEndBase into the request one by one; fields not
                    // listed here are not sent.
                    QPAllianceBattleFightEnd paramTrue = param as QPAllianceBattleFightEnd;
                    LJNetReqAllianceBattleFightEnd req = new LJNetReqAllianceBattleFightEnd();
                    req.WarRank = paramTrue.FighteEndBase.WarRank;
                    req.FireSkillInfo = paramTrue.FighteEndBase.FireSkillInfo;
                    req.AutoBattleInfo = paramTrue.FighteEndBase.AutoBattleInfo;
                    req.Accepter = paramTrue.FighteEndBase.Accepter;
                    req.Challenger = paramTrue.FighteEndBase.Challenger;
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Fight results are written to both this object and the UI singletons, then listeners
            /// are notified for any param type.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleFightPrepareRes)
                {
                    QPAllianceBattleFightPrepareRes paramTrue = param as QPAllianceBattleFightPrepareRes;
                    // RandomSpeed is stored as CharRank, and FighTime goes up by one for each
                    // prepare result received.
                    LJUIDataAllianceBattle.Instance.CharRank = paramTrue.Res.RandomSpeed;
                    LJUIDataAllianceBattle.Instance.FighTime++;
                    LJUIDataAllianceBattle.Instance.SetAllianceChallengeData(paramTrue.Res.Challenger, paramTrue.Res.Accepter, TeamType.FightStart);
                }
                else if (param is QPAllianceBattleFightEndRes)
                {
                    QPAllianceBattleFightEndRes paramTrue = param as QPAllianceBattleFightEndRes;
                    // winStar, WarResult and honour are stored for every fight end result,
                    // whatever the stage.
                    pdtAllianceBattle.winStar = paramTrue.Res.WinStar;
                    pdtAllianceBattle.WarResult = paramTrue.Res.WarResult;
                    pdtAllianceBattle.honour = paramTrue.Res.Honour;
                    // The challenger and accepter strings are passed to the UI with FightEnd only
                    // when LJUIHelperFight reports stage number 1.
                    if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
                    {
                        LJUIDataAllianceBattle.Instance.SetAllianceChallengeData(paramTrue.Res.ChallengerStr, paramTrue.Res.AccepterStr, TeamType.FightEnd);
                    }
                }
                OnSetQueryResult();
            }
            /// <summary>
            /// PartBattle has no change operations; both change overrides do nothing.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
        /// <summary>
        /// Technology info is kept in the UI singleton, not on this data object.
        /// </summary>
        protected class PartTechnology : LJData.Part
        {
            public PartTechnology(LJData data)
                : base(data)
            {
            }
            /// <summary>
            /// Sends an info request with no fields for QPAllianceBattleTechnologyInfo only.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleTechnologyInfo)
                {
                    LJNetReqAllianceBattleTechnologyInfo req = new LJNetReqAllianceBattleTechnologyInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                // Replaces allianceBattleTechnologyInfo with the list from the response as a
                // whole.
                if (param is OPAllianceBattleTechnologyInfoRes)
                {
                    OPAllianceBattleTechnologyInfoRes paramTrue = param as OPAllianceBattleTechnologyInfoRes;
                    LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo = paramTrue.TechnologyInfos;
                }
                OnSetQueryResult();
            }
            /// <summary>
            /// Copies the technology Id and the item list spent on experience into the request.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (param is OPAllianceBattleTechnologyAddExp)
                {
                    OPAllianceBattleTechnologyAddExp paramTrue = param as OPAllianceBattleTechnologyAddExp;
                    LJNetReqAllianceBattleTechnologyAddExp req = new LJNetReqAllianceBattleTechnologyAddExp();
                    req.Id = paramTrue.Id;
                    req.Items = paramTrue.ItemInfos;
                    battle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// The add-experience result changes no local state; it is only forwarded, so listeners
            /// must query again to see new levels.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is OPAllianceBattleTechnologyAddExpRes)
                {
                    OPAllianceBattleTechnologyAddExpRes paramTrue = param as OPAllianceBattleTechnologyAddExpRes;
                    operationParams.Add(paramTrue);
                }
                OnSetChangeResult(operationParams);
            }
        }
        /// <summary>
        /// Fetches enroll info; PartAllianceBattle later updates single entries of the EnrollInfo
        /// stored here by CharId.
        /// </summary>
        protected class PartTeamSetting : LJData.Part
        {
            public PartTeamSetting(LJData data)
                : base(data)
            {
            }
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleEnrollInfo)
                {
                    LJNetReqAllianceBattleEnrollInfo req = new LJNetReqAllianceBattleEnrollInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Replaces EnrollInfo whole with the server's copy.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle battle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleEnrollInfoRes)
                {
                    QPAllianceBattleEnrollInfoRes paramTrue = param as QPAllianceBattleEnrollInfoRes;
                    battle.EnrollInfo = paramTrue.EnrollInfo;
                }
                OnSetQueryResult();
            }
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
        /// <summary>
        /// Keeps battle.DonateItemInfo up to date from donation info, donate and cooldown-clear
        /// results.
        /// </summary>
        protected class PartDonate : LJData.Part
        {
            public PartDonate(LJData data)
                : base(data)
            {
            }
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleDonationInfo)
                {
                    LJNetReqAllianceBattleDonationInfo req = new LJNetReqAllianceBattleDonationInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Copies six donation fields. AllianceHonour is not part of this response and keeps
            /// its last value.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle battle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleDonationInfoRes)
                {
                    QPAllianceBattleDonationInfoRes paramTrue = param as QPAllianceBattleDonationInfoRes;
                    battle.DonateItemInfo.IsGreatestDonate = paramTrue.IsMostDonation;
                    battle.DonateItemInfo.IsStrongerDonate = paramTrue.IsMoreDonation;
                    battle.DonateItemInfo.IsLimmit = paramTrue.IsLimmit;
                    battle.DonateItemInfo.DonateCD = paramTrue.CoolDownTime;
                    battle.DonateItemInfo.MoreStoneId = paramTrue.MoreStoneId;
                    battle.DonateItemInfo.MostStoneId = paramTrue.MostStoneId;
                }
                OnSetQueryResult();
            }
            /// <summary>
            /// Clearing the cooldown sends an empty request; donating sends the donation type and
            /// item list from the param.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (param is OPAllianceBattleClearDonateCD)
                {
                    LJNetReqAllianceBattleClearDonateCD req = new LJNetReqAllianceBattleClearDonateCD();
                    battle.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceBattleDonate)
                {
                    OPAllianceBattleDonate paramTrue = param as OPAllianceBattleDonate;
                    LJNetReqAllianceBattleDonate req = new LJNetReqAllianceBattleDonate();
                    req.DonationType = paramTrue.DonationType;
                    req.Items = paramTrue.Items;
                    battle.netMgr.SendRequest(req);
                }

            }
            /// <summary>
            /// A donate result updates seven fields including AllianceHonour, while a
            /// cooldown-clear result updates only IsLimmit and DonateCD. Both are forwarded to
            /// listeners.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is OPAllianceBattleDonateRes)
                {
                    OPAllianceBattleDonateRes paramTrue = param as OPAllianceBattleDonateRes;
                    battle.DonateItemInfo.IsLimmit = paramTrue.IsLimmit;
                    battle.DonateItemInfo.IsGreatestDonate = paramTrue.IsMostDonation;
                    battle.DonateItemInfo.IsStrongerDonate = paramTrue.IsMoreDonation;
                    battle.DonateItemInfo.MoreStoneId = paramTrue.MoreStoneId;
                    battle.DonateItemInfo.MostStoneId = paramTrue.MostStoneId;
                    battle.DonateItemInfo.DonateCD = paramTrue.CoolDownTime;
                    battle.DonateItemInfo.AllianceHonour = paramTrue.Honour;
                    operationParams.Add(paramTrue);
                }
                else if (param is OPAllianceBattleClearDonateCDRes)
                {
                    OPAllianceBattleClearDonateCDRes paramTrue = param as OPAllianceBattleClearDonateCDRes;
                    battle.DonateItemInfo.IsLimmit = paramTrue.IsLimmit;
                    battle.DonateItemInfo.DonateCD = paramTrue.CoolDownTime;
                    operationParams.Add(paramTrue);
                }
                OnSetChangeResult(operationParams);
            }
        }
        /// <summary>
        /// Manages the player's shop counts (PlayerShopItems) and the unlocked shop items
        /// (ShopUnLockItems).
        /// </summary>
        protected class PartShop : LJData.Part
        {
            public PartShop(LJData data)
                : base(data)
            {
            }
            /// <summary>
            /// QPAllianceBattleNum and QPAllianceBattleShop send different request types, and their
            /// results arrive as OPAllianceBattleNumRes and QPAllianceBattleShopRes.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleNum)
                {
                    LJNetReqAllianceBattlePeopleShopInfo req = new LJNetReqAllianceBattlePeopleShopInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceBattleShop)
                {
                    LJNetReqAllianceBattleShop req = new LJNetReqAllianceBattleShop();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// The count result replaces only PlayerShopItems; the shop result replaces both
            /// PlayerShopItems and ShopUnLockItems.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle battle = data as LJPDtAllianceBattle;
                if (param is OPAllianceBattleNumRes)
                {
                    OPAllianceBattleNumRes paramTrue = param as OPAllianceBattleNumRes;
                    battle.PlayerShopItems = paramTrue.PlayerItems;
                }
                else if (param is QPAllianceBattleShopRes)
                {
                    QPAllianceBattleShopRes paramTrue = param as QPAllianceBattleShopRes;
                    battle.PlayerShopItems = paramTrue.PlayerItems;
                    battle.ShopUnLockItems = paramTrue.Items;
                }
                OnSetQueryResult();
            }
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (param is OPAllianceBattleShopBuy)
                {
                    OPAllianceBattleShopBuy paramTrue = param as OPAllianceBattleShopBuy;
                    LJNetReqAllianceBattleShopBuy req = new LJNetReqAllianceBattleShopBuy();
                    // The request carries the item id as a string even though the param holds it
                    // in another form.
                    req.ItemId = paramTrue.ItemId.ToString();
                    req.IsAllianceShop = paramTrue.IsAllianceShop;
                    req.Num = paramTrue.ItemNum;
                    battle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Merges the bought counts into PlayerShopItems instead of replacing the dictionary.
            /// Example: {"a":1,"b":2} merged with {"b":5,"c":1} gives {"a":1,"b":5,"c":1}.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is OPAllianceBattleShopBuyRes)
                {
                    OPAllianceBattleShopBuyRes paramTrue = param as OPAllianceBattleShopBuyRes;
                    // PlayerShopItems is null if no shop query has stored it yet, so an empty
                    // dictionary is created before merging.
                    if(battle.PlayerShopItems==null)
                    {
                        battle.PlayerShopItems = new Dictionary<string, int>();
                    }
                    foreach (var item in paramTrue.items)
                    {
                        battle.PlayerShopItems[item.Key] = item.Value;
                    }
               
                    operationParams.Add(paramTrue);
                }
                OnSetChangeResult(operationParams);
            }
        }
        /// <summary>
        /// Stores the alliance fight result returned by the server as a single value.
        /// </summary>
        protected class PartResult : LJData.Part
        {
            public PartResult(LJData data)
                : base(data)
            {
            }
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QpAllianceFightResult)
                {
                    LJNetReqAllianceFightResult req = new LJNetReqAllianceFightResult();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
            }
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAllianceBattle battle = data as LJPDtAllianceBattle;
                if (param is OpAllianceFightResultRes)
                {
                    OpAllianceFightResultRes paramTrue = param as OpAllianceFightResultRes;
                    // Replaces AllianceFightResult with the response's Res; listeners are notified
                    // for any param type.
                    battle.AllianceFightResult = paramTrue.Res;
                }
                OnSetQueryResult();
            }
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }


		/// <summary>
		/// The largest part: main battle info, enrollment, lineups, item donation, player states,
		/// fight records and replays.
		/// </summary>
		protected class PartAllianceBattle : LJData.Part
		{
			public PartAllianceBattle( LJData data )
				: base( data )
			{
			}

            /// <summary>
            /// Each branch sends one request. The two record branches share
            /// LJNetReqAllianceBattlePlayerRecord and differ only in whether CharId or Id is set.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleInfo)
                {
                    LJNetReqAllianceBattleGetInfo req = new LJNetReqAllianceBattleGetInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceBattlePlayerStateInfo)
                {
                    LJNetReqAllianceBattlePlayerStateInfo req = new LJNetReqAllianceBattlePlayerStateInfo();
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
                else if (param is QPAllianceBattlePlayerRecord)
                {
                    QPAllianceBattlePlayerRecord paramTrue = param as QPAllianceBattlePlayerRecord;
                    LJNetReqAllianceBattlePlayerRecord req = new LJNetReqAllianceBattlePlayerRecord();
                    req.CharId = paramTrue.CharId;
                    // The flag is set before sending so SetQueryResultImp knows that the next
                    // record result is a player record. If two record queries overlap, the flag
                    // holds the value from the later one.
                    pdtAllianceBattle.isPlayerFightRecord = true;
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }
                else if (param is QpAllianceRecordInfo)
                {
                    var paramTure = param as QpAllianceRecordInfo;
                    var req = new LJNetReqAllianceBattlePlayerRecord();
                    req.Id = paramTure.recordId;
                    // Marks the next record result as an alliance record, which is then stored in
                    // allianceFightRecord and grouped for the UI.
                    pdtAllianceBattle.isPlayerFightRecord = false;
                    pdtAllianceBattle.netMgr.SendRequest(req);
                }


            }
			/// <summary>
			/// Dispatches on the result type; after any branch, or none, OnSetQueryResult runs
			/// once.
			/// </summary>
			protected override void SetQueryResultImp( LJDtOperationParam param )
			{
				LJPDtAllianceBattle pdtAllianceBattle = data as LJPDtAllianceBattle;
                if (param is QPAllianceBattleInfoRes)
                {
                    QPAllianceBattleInfoRes paramTrue = param as QPAllianceBattleInfoRes;
                    // Copies state, enroll, match and fight data, and mirrors the state into the
                    // UI singleton so both views agree.
                    pdtAllianceBattle.BattleState = paramTrue.Res.State;
                    pdtAllianceBattle.Enroll = paramTrue.Res.Enroll;
                    pdtAllianceBattle.Match = paramTrue.Res.Match;
                    pdtAllianceBattle.Fight = paramTrue.Res.Fight;
                    LJUIDataAllianceBattle.Instance.BattleState = paramTrue.Res.State;
                    // The player dictionaries are rebuilt only when the state is past Enroll and
                    // Fight data exists; otherwise they keep their previous contents.
                    if(pdtAllianceBattle.BattleState > LJAllianceWorldStateTypeEnum.Enroll && pdtAllianceBattle.Fight != null)
                    {
                        List<LJPlayerInfo> playerInfo = pdtAllianceBattle.Fight.PlayerInfos;
                        List<LJPlayerInfo> enemyPlayerPlayerInfo = pdtAllianceBattle.Fight.EnemyPlayerInfos;
                        pdtAllianceBattle.PlayerHeroInfo.Clear();
                        pdtAllianceBattle.EnemyPlayerPlayerHeroInfo.Clear();

                        // A null or empty alliance name is replaced by a single space.
                        if(string.IsNullOrEmpty(pdtAllianceBattle.Fight.AllianceName))
                        {
                            pdtAllianceBattle.Fight.AllianceName = " ";      
                        }


                        // Both dictionaries are keyed by CharId, so later lookups such as the
                        // lineup and donate results find a player directly.
                        foreach (LJPlayerInfo player in playerInfo)
						{
                            pdtAllianceBattle.PlayerHeroInfo.Add(player.CharId, player);
						}
                        foreach (LJPlayerInfo player in enemyPlayerPlayerInfo)
                        {
                            pdtAllianceBattle.EnemyPlayerPlayerHeroInfo.Add(player.CharId, player);
                        }
                        // People counts only the own side's players.
                        LJUIDataAllianceBattle.Instance.People = playerInfo.Count;
                    }
                    // Any state other than Fight clears both main info holders, so stale states do
                    // not outlive the fight.
                    if(pdtAllianceBattle.BattleState != LJAllianceWorldStateTypeEnum.Fight)
                    {
                        pdtAllianceBattle.playerMainInfo.Clear();
                        pdtAllianceBattle.enemyMainInfo.Clear();
                    }


                }
                else if(param is QPAllianceBattlePlayerStateInfoRes)
                {
                    QPAllianceBattlePlayerStateInfoRes paramTrue = param as QPAllianceBattlePlayerStateInfoRes;
                    // If either side's list is missing, both holders are put into the disabled
                    // state and their existing entries are kept.
                    if (paramTrue.StateInfo == null || paramTrue.EnemyStateInfo == null) //没有数据操作  视为布阵结束
                    {
                        pdtAllianceBattle.playerMainInfo.DisableFightState();
                        pdtAllianceBattle.enemyMainInfo.DisableFightState();

                    }
                    else
                    {
                        pdtAllianceBattle.playerMainInfo.Clear();
                        pdtAllianceBattle.enemyMainInfo.Clear();
                        // Pairs the two lists by index and stops at the shorter one; with 5 own
                        // and 3 enemy entries, 3 pairs are processed.
                        for (int i = 0; i < paramTrue.StateInfo.Count && i< paramTrue.EnemyStateInfo.Count; ++i)
                        {
                            LJPlayerStateInfo temp = paramTrue.StateInfo[i];
                            LJPlayerStateInfo tempEnemy = paramTrue.EnemyStateInfo[i];
                            pdtAllianceBattle.playerMainInfo.AddHeroInfo(temp);
                            // Each holder gets its own side's info plus the opposing entry's star:
                            // enemyMainInfo receives the own player's star, and playerMainInfo
                            // receives the enemy's.
                            pdtAllianceBattle.enemyMainInfo.AddHeroStar(temp.Star);
                            pdtAllianceBattle.enemyMainInfo.AddHeroInfo(tempEnemy);
                            pdtAllianceBattle.playerMainInfo.AddHeroStar(tempEnemy.Star);
                            // A state is attached to the Fight entry at the same index only when
                            // the CharId there matches; the index must exist in Fight.PlayerInfos
                            // and EnemyPlayerInfos.
                            if(pdtAllianceBattle.Fight.PlayerInfos[i].CharId == temp.CharId)
                            {
                                pdtAllianceBattle.Fight.PlayerInfos[i].StateInfo = temp;
                            }
                            if (pdtAllianceBattle.Fight.EnemyPlayerInfos[i].CharId == tempEnemy.CharId)
                            {
                                pdtAllianceBattle.Fight.EnemyPlayerInfos[i].StateInfo = tempEnemy;
                            }
                        }

         
                    }
                }
            
                else if (param is QPAllianceBattlePlayerRecordRes)
                {
                    QPAllianceBattlePlayerRecordRes paramTrue = param as QPAllianceBattlePlayerRecordRes;
                    // The flag set by QueryImp decides which list receives this shared result
                    // type.
                    if(pdtAllianceBattle.isPlayerFightRecord)
                    {
					    if (pdtAllianceBattle.fightRecord != null)
					    {
					        // The old list is cleared before the reference is replaced, which
					        // empties it for any other holder of that same list.
					        pdtAllianceBattle.fightRecord.Clear();
					    }
                        pdtAllianceBattle.fightRecord = paramTrue.FightRecords;
                    }
                    else
                    {
                        // The previous alliance list is emptied, replaced, then grouped by
                        // character into the UI record holders.
                        pdtAllianceBattle.allianceFightRecord.Clear();
                        pdtAllianceBattle.allianceFightRecord = paramTrue.FightRecords;
                        //整理一下
                        ParseAllianceFightRecord(pdtAllianceBattle);
                   }
                }
                
                OnSetQueryResult();
			}
			/// <summary>
			/// Each branch builds a request; the lineup and donate-item branches also read or write
			/// local state before sending.
			/// </summary>
			protected override void ChangeImp( LJDtOperationParam param )
			{
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (param is OPAllianceBattleJoin)
                {
					LJNetReqAllianceBattleJoin req = new LJNetReqAllianceBattleJoin();
					battle.netMgr.SendRequest(req);
				}
                else if (param is OPAllianceBattleDeclare)
                {
					OPAllianceBattleDeclare paramTrue = param as OPAllianceBattleDeclare;
					LJNetReqAllianceBattleDeclare req = new LJNetReqAllianceBattleDeclare();
					// The param's Num goes into the request's FighterNum.
					req.FighterNum = paramTrue.Num;
					battle.netMgr.SendRequest(req);
				}
                else if (param is OPAllianceBattleChangeJoinState)
                {
                    OPAllianceBattleChangeJoinState paramTrue = param as OPAllianceBattleChangeJoinState;
                    LJNetReqAllianceBattleChangeState req = new LJNetReqAllianceBattleChangeState();
                    // Only CharId is sent; the new state comes back in
                    // OPAllianceBattleChangeJoinStateRes.
                    req.CharId = paramTrue.CharId;
                    battle.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceBattleChangeLineup)
                {
                    // The two defence lineups are built from DefendTeam0 and DefendTeam1 with -1
                    // entries skipped and order kept; for example [3, -1, 9] becomes [3, 9].
                    LJNetReqAllianceBattleChangeLineup req = new LJNetReqAllianceBattleChangeLineup();
                    req.Lineup1 = new List<int>();
                    req.Lineup2 = new List<int>();
                    for (int i = 0; i < battle.DefendTeam0.Count;i++)
                    { 
                        if(battle.DefendTeam0[i]==-1)
                        {
                            continue;
                        }
                        req.Lineup1.Add(battle.DefendTeam0[i]);
                    }
                    for (int i = 0; i < battle.DefendTeam1.Count; i++)
                    {
                        if (battle.DefendTeam1[i] == -1)
                        {
                            continue;
                        }
                        req.Lineup2.Add(battle.DefendTeam1[i]);
                    }
                  
                    battle.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceBattleDonateItem)
                {
                    // The donated item id, slot and item are stored in battle.donateItem before
                    // sending, because the result handler applies the change from this stored copy
                    // rather than from the response.
                    OPAllianceBattleDonateItem paramTrue = param as OPAllianceBattleDonateItem;
                    LJNetReqAllianceBattleDonateItem req = new LJNetReqAllianceBattleDonateItem();
                    req.CharId = paramTrue.CharId;
                    req.ItemId = paramTrue.ItemId;
                    req.Pos = paramTrue.Pos.ToString();
                    battle.donateItem.ItemId = paramTrue.ItemId;
                    battle.donateItem.Pos = paramTrue.Pos.ToString();
                    // For ItemId -1 the stored item is null, and the result handler then removes
                    // the slot instead of filling it.
                    if(paramTrue.ItemId!=-1)
                    {
                        battle.donateItem.item = paramTrue.item;
                    }
                    else
                    {
                        battle.donateItem.item = null;
                    }
                    battle.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceBattleFightReplay)
                {
                    OPAllianceBattleFightReplay paramTrue = param as OPAllianceBattleFightReplay;
                    LJNetReqAllianceBattleFightReplay req = new LJNetReqAllianceBattleFightReplay();
                    // Sends only the replay Id; the result is forwarded to listeners without being
                    // stored.
                    req.Id = paramTrue.Id;
                    battle.netMgr.SendRequest(req);
                }
            }
            /// <summary>
            /// Each handled result is added to operationParams and passed to OnSetChangeResult
            /// once; unmatched types notify with an empty list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                if (param is OPAllianceBattleJoinRes)
                {
                    OPAllianceBattleJoinRes paramTrue = param as OPAllianceBattleJoinRes;
                    // A join result updates only Enroll.RequestNum, so Enroll must already be set
                    // by an info or declare result.
                    battle.Enroll.RequestNum = paramTrue.RequestNum;
                    operationParams.Add(paramTrue);
                }
                else if (param is OPAllianceBattleDeclareRes)
                {
                    // Applies the declare result like an info refresh, but without the blank
                    // alliance-name substitution and without clearing the main info holders.
                    OPAllianceBattleDeclareRes paramTrue = param as OPAllianceBattleDeclareRes;
                    battle.BattleState = paramTrue.Res.State;
                    battle.Enroll = paramTrue.Res.Enroll;
                    battle.Match = paramTrue.Res.Match;
                    battle.Fight = paramTrue.Res.Fight;
                    LJUIDataAllianceBattle.Instance.BattleState = paramTrue.Res.State;
                    if (battle.BattleState > LJAllianceWorldStateTypeEnum.Enroll && battle.Fight != null)
                    {
                        List<LJPlayerInfo> playerInfo = battle.Fight.PlayerInfos;
                        List<LJPlayerInfo> enemyPlayerPlayerInfo = battle.Fight.EnemyPlayerInfos;
                        battle.PlayerHeroInfo.Clear();
                        battle.EnemyPlayerPlayerHeroInfo.Clear();
                        foreach (LJPlayerInfo player in playerInfo)
                        {
                            battle.PlayerHeroInfo.Add(player.CharId, player);
                        }
                        foreach (LJPlayerInfo player in enemyPlayerPlayerInfo)
                        {
                            battle.EnemyPlayerPlayerHeroInfo.Add(player.CharId, player);
                        }
                        LJUIDataAllianceBattle.Instance.People = playerInfo.Count;
                    }
						
                    operationParams.Add(paramTrue);
                }
                else if (param is OPAllianceBattleChangeJoinStateRes)
                {
                    OPAllianceBattleChangeJoinStateRes paramTrue = param as OPAllianceBattleChangeJoinStateRes;
                    // Updates the enroll count and writes the character's new state into
                    // EnrollInfo under its CharId.
                    battle.Enroll.EnrollNum = paramTrue.EnrollNum;
                    battle.EnrollInfo[paramTrue.CharId] = paramTrue.EnrollState;
                    operationParams.Add(paramTrue);
                }
                else if (param is OPAllianceBattleChangLineupRes)
                {
                    // Finds the player's own entry by battle.charId, replaces its WarCharInfos
                    // with the two new lineups and sets FightValue to the sum of both parsed
                    // values; for example 1200 and 800 give 2000. With no matching entry, only the
                    // notification is sent.
                    OPAllianceBattleChangLineupRes paramTrue = param as OPAllianceBattleChangLineupRes;
                    LJPlayerInfo myselfInfo = null;
                    if (battle.PlayerHeroInfo!=null
                        && battle.charId != null
                        && battle.PlayerHeroInfo.TryGetValue(battle.charId, out myselfInfo))
                    {
                        myselfInfo.WarCharInfos.Clear();
                        myselfInfo.WarCharInfos.Add(paramTrue.lineHeroWarInfos1);
                        myselfInfo.WarCharInfos.Add(paramTrue.lineHeroWarInfos2);
                        LJParsePlayer player1 = LJParsePlayerTools.ParsePlayer(paramTrue.lineHeroWarInfos1);
                        LJParsePlayer player2 = LJParsePlayerTools.ParsePlayer(paramTrue.lineHeroWarInfos2);
                        myselfInfo.FightValue = player1.Player.FighteValue + player2.Player.FighteValue;
                    }
                    operationParams.Add(paramTrue);

                }
                else if (param is OPAllianceBattleDonateItemRes)
                {
                    OPAllianceBattleDonateItemRes paramTrue = param as OPAllianceBattleDonateItemRes;
                    LJPlayerInfo myselfInfo = null;
                    // Looks up the own entry by the UI singleton's curAllianceBattleCharId, a
                    // different key from the lineup branch above.
                    if (battle.PlayerHeroInfo!=null && LJUIDataAllianceBattle.Instance.curAllianceBattleCharId != null && battle.PlayerHeroInfo.TryGetValue(LJUIDataAllianceBattle.Instance.curAllianceBattleCharId, out myselfInfo))
                    {
                        // Applies the donateItem saved by ChangeImp: ItemId -1 removes the slot at
                        // Pos if present, and any other id stores the saved item at Pos.
                        if(battle.donateItem.ItemId== -1)
                        {
                            if(myselfInfo.Items.ContainsKey(battle.donateItem.Pos))
                            {
                                myselfInfo.Items.Remove(battle.donateItem.Pos);
                            }
                        }
                        else
                        {

                           myselfInfo.Items[battle.donateItem.Pos]= battle.donateItem.item;
                        }
                    }
                    operationParams.Add(paramTrue);

                }
                else if (param is OPAllianceBattleFightReplayRes)//战场记录
                {
                    // Replay results are forwarded unchanged for listeners to play back.
                    OPAllianceBattleFightReplayRes paramTrue = param as OPAllianceBattleFightReplayRes;
                    operationParams.Add(paramTrue);
                }
                OnSetChangeResult(operationParams);
			}

            /// <summary>
            /// Empties both UI record holders, then groups the alliance records by CharId: attack
            /// records go to curAllianceBattleRecord and the rest to curAllianceEnemyBattleRecord,
            /// in their original order. Example: attack records for CharIds 7, 7, 9 give {7: two
            /// records, 9: one record}.
            /// </summary>
            private void ParseAllianceFightRecord(LJDtAllianceBattle battle)
            {
                
                LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.Clear();
                LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.Clear();
                // For a null or empty list an empty list is stored and the method returns, leaving
                // the UI's allianceFightRecord unchanged.
                if (battle.allianceFightRecord == null || battle.allianceFightRecord.Count == 0)
                {
                    battle.allianceFightRecord = new List<LJFightRecord>();
                    return;
                }

                //攻守标志
                int playerAllianceId = LJUIDataAlliance.Instance.AllianceDt.AllianceData.Alliance;
                // The UI receives the same list reference, not a copy, so later changes to
                // battle.allianceFightRecord also show there.
                LJUIDataAllianceBattle.Instance.allianceFightRecord = battle.allianceFightRecord;
                foreach (var item in battle.allianceFightRecord)
                {
                    if (item.IsAttack == true)
                    {
                        // The first record for a CharId creates its list; later ones are appended
                        // to that list.
                        if (LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.sortFightRecord.ContainsKey(item.CharId))
                        {
                            LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.sortFightRecord[item.CharId].Add(item);
                        }
                        else
                        {
                            LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.sortFightRecord.Add(item.CharId, new List<LJFightRecord> { item });
                        }
                    }
                    if (item.IsAttack == false)
                    {

                        if (LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.sortFightRecord.ContainsKey(item.CharId))
                        {
                            LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.sortFightRecord[item.CharId].Add(item);
                        }
                        else
                        {
                            LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.sortFightRecord.Add(item.CharId, new List<LJFightRecord> { item });
                        }
                    }


                }




            }
        }

        #endregion nested class

    }
}
