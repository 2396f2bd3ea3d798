/*
 * Holds the player's alliance state, turns alliance queries and operations into network requests,
 * and folds the replies back into that state. The constructor keys every query and operation param
 * type, requests and replies alike, to one of two Part objects. PartBefor covers the alliance
 * list, joining, creating and searching, and PartAfter covers the own alliance and its management.
 * Each part's QueryImp or ChangeImp sends a request through netMgr, and the matching reply param
 * arrives through SetQueryResult or SetChangeResult, which updates the fields and passes the param
 * to OnSetQueryResult or OnSetChangeResult. SetNetManager has to run before any query or change,
 * because every part sends through p.netMgr.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Alliance: the list of alliances for a player outside one (before part) and the own
    /// alliance's data and management (after part). Creating, joining, leaving or disbanding
    /// drops the cached own-alliance data so the next query fetches it again.
    /// </summary>
    public class LJPDtAlliance : LJDtAlliance, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Kept as a field, unlike the before part, because ResetAllianceData must reach it later
        /// to clear its state.
        /// </summary>
        private Part partAfter;

        /// <summary>
        /// Each request param and its reply param are keyed to the same part instance, so one part
        /// handles both halves of an exchange.
        /// </summary>
        public LJPDtAlliance()
        {
            // The before part is reached only through the parts map, so a local variable is enough
            // here.
            Part partBefor = new PartBefor(this);
            parts[typeof(QPAllianceBefor)] = partBefor;
            parts[typeof(OPAllianceBeforRes)] = partBefor;
            parts[typeof(OPAllianceJoin)] = partBefor;
            parts[typeof(OPAllianceJoinRes)] = partBefor;
            parts[typeof(OPAllianceCreate)] = partBefor;
            parts[typeof(OPAllianceCreateRes)] = partBefor;
            parts[typeof(OPAllianceSearch)] = partBefor;
            parts[typeof(OPAllianceSearchRes)] = partBefor;

            partAfter = new PartAfter(this);
            parts[typeof(QPAllianceAfter)] = partAfter;
            parts[typeof(OPAllianceAfterRes)] = partAfter;
            parts[typeof(OPAllianceGetRequestList)] = partAfter;
            parts[typeof(OPAllianceGetRequestListRes)] = partAfter;
            parts[typeof(OPAllianceLevelUp)] = partAfter;
            parts[typeof(OPAllianceLevelUpRes)] = partAfter;
            parts[typeof(OPAllianceProcessJoin)] = partAfter;
            parts[typeof(OPAllianceProcessJoinRes)] = partAfter;
            parts[typeof(OPAllianceSetting)] = partAfter;
            parts[typeof(OPAllianceSettingRes)] = partAfter;
            parts[typeof(OPAllianceSetNotice)] = partAfter;
            parts[typeof(OPAllianceSetNoticeRes)] = partAfter;
            parts[typeof(OPAllianceDisband)] = partAfter;
            parts[typeof(OPAllianceDisbandRes)] = partAfter;
            parts[typeof(OPAllianceQuit)] = partAfter;
            parts[typeof(OPAllianceQuitRes)] = partAfter;
            parts[typeof(OPAllianceKick)] = partAfter;
            parts[typeof(OPAllianceKickRes)] = partAfter;
            parts[typeof(OPAllianceHandOver)] = partAfter;
            parts[typeof(OPAllianceHandOverRes)] = partAfter;
            parts[typeof(OPAlliancePresbyter)] = partAfter;
            parts[typeof(OPAlliancePresbyterRes)] = partAfter;
        }

        /// <summary>
        /// Must be set before the first Query or Change, because the parts read netMgr straight
        /// from this object when they send.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// These public members only forward to the base class's Imp methods of the same name.
        /// </summary>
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
        /// Membership changed: the own alliance is fetched again on the next query.
        /// </summary>
        protected void ResetAllianceData()
        {
            // Dropping the cached own-alliance record means readers see null until PartAfter
            // stores a fresh AllianceData reply.
            _allianceData = null;
            // Only the after part's state is reset; the alliance list held by the before part is
            // left as it is.
            partAfter.state = Part.StateEnum.None;
        }

        protected class PartBefor : Part
        {
            public PartBefor(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                // One request without params is sent, whatever the incoming query param holds.
                p.netMgr.SendRequest(new LJNetReqAllianceGetInfos());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                if (param is OPAllianceBeforRes)
                {
                    LJNetResAllianceGetInfos res = ((OPAllianceBeforRes)param).Res;
                    // The list is cleared before it is refilled, so the reply replaces earlier
                    // results instead of adding to them; a null AllianceInfos leaves the list
                    // empty.
                    p._allianceInfos.Clear();
                    if (res.AllianceInfos != null)
                    {
                        p._allianceInfos.AddRange(res.AllianceInfos);
                    }
                    p.LastExitTime = res.LastExitTime;
                    this.OnSetQueryResult();
                }
            }

            /// <summary>
            /// Each operation builds its own request from the param's fields; an unlisted param
            /// type sends nothing.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                if (param is OPAllianceJoin)
                {
                    LJNetReqAllianceJoin req = new LJNetReqAllianceJoin();
                    req.AllianceId = ((OPAllianceJoin)param).AllianceId;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceCreate)
                {
                    OPAllianceCreate op = (OPAllianceCreate)param;
                    LJNetReqAllianceCreate req = new LJNetReqAllianceCreate();
                    req.Name = op.Name;
                    req.LogoId = op.LogoId;
                    req.Language = op.Language;
                    p.netMgr.SendRequest(req);
                }
                else if (param is OPAllianceSearch)
                {
                    LJNetReqAllianceSearch req = new LJNetReqAllianceSearch();
                    req.AllianceId = ((OPAllianceSearch)param).AllianceId;
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPAllianceJoinRes || param is OPAllianceCreateRes)
                {
                    // Join and create replies change membership, so the own-alliance cache is
                    // dropped before handlers run, and handlers already see it cleared.
                    p.ResetAllianceData();
                    opList.Add(param);
                }
                else if (param is OPAllianceSearchRes)
                {
                    opList.Add(param);
                }
                // Any other param type still reaches OnSetChangeResult, but with an empty list.
                this.OnSetChangeResult(opList);
            }
        }

        protected class PartAfter : Part
        {
            public PartAfter(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                // Fetches the own alliance's data; the reply comes back as OPAllianceAfterRes.
                p.netMgr.SendRequest(new LJNetReqAllianceGetData());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                if (param is OPAllianceAfterRes)
                {
                    LJNetResAllianceGetData res = ((OPAllianceAfterRes)param).Res;
                    // AllianceData is stored even when it is null, while Level below changes only
                    // for a non-null record, so with null data Level keeps its earlier value.
                    p._allianceData = res.AllianceData;
                    p.Contribution = res.Contribution;
                    p.PlayerContribution = res.PlayerContribution;
                    p.cancelDotateTime = res.CancelDonateTimes;
                    p.AllinanceHonour = res.Honour;
                    p.IsAllianceWorldClose = res.IsAllianceWorldClose;
                    if (res.AllianceData != null)
                    {
                        p.Level = res.AllianceData.Level;
                    }
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                // Stays null for an unlisted param type, and the check at the end then sends
                // nothing.
                LJINetRequest req = null;
                if (param is OPAllianceGetRequestList)
                {
                    req = new LJNetReqAllianceGetRequestList();
                }
                else if (param is OPAllianceLevelUp)
                {
                    req = new LJNetReqAllianceLevelUp();
                }
                else if (param is OPAllianceProcessJoin)
                {
                    OPAllianceProcessJoin op = (OPAllianceProcessJoin)param;
                    LJNetReqAllianceProcessJoin r = new LJNetReqAllianceProcessJoin();
                    r.RequestId = op.RequestId;
                    r.RequestType = op.RequestType;
                    req = r;
                }
                else if (param is OPAllianceSetting)
                {
                    OPAllianceSetting op = (OPAllianceSetting)param;
                    LJNetReqAllianceSetting r = new LJNetReqAllianceSetting();
                    r.LogoId = op.LogoId;
                    r.SettingType = op.SettingType;
                    r.MinLevelLimit = op.MinLevelLimit;
                    r.Language = op.Lanaguage;
                    req = r;
                }
                else if (param is OPAllianceSetNotice)
                {
                    LJNetReqAllianceSetNotice r = new LJNetReqAllianceSetNotice();
                    r.NewManifesto = ((OPAllianceSetNotice)param).NewManifesto;
                    req = r;
                }
                else if (param is OPAllianceDisband)
                {
                    req = new LJNetReqAllianceDisband();
                }
                else if (param is OPAllianceQuit)
                {
                    req = new LJNetReqAllianceQuit();
                }
                else if (param is OPAllianceKick)
                {
                    LJNetReqAllianceKick r = new LJNetReqAllianceKick();
                    r.KickCharId = ((OPAllianceKick)param).KickCharId;
                    req = r;
                }
                else if (param is OPAllianceHandOver)
                {
                    LJNetReqAllianceHandOver r = new LJNetReqAllianceHandOver();
                    r.NewChairmanId = ((OPAllianceHandOver)param).NewChairmanId;
                    req = r;
                }
                else if (param is OPAlliancePresbyter)
                {
                    OPAlliancePresbyter op = (OPAlliancePresbyter)param;
                    LJNetReqAlliancePresbyter r = new LJNetReqAlliancePresbyter();
                    r.PresbyterId = op.PresbyterId;
                    r.OptType = op.OptType;
                    req = r;
                }
                if (req != null)
                {
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtAlliance p = (LJPDtAlliance)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                // Every reply param is forwarded, whether or not it also updates local state
                // below.
                opList.Add(param);
                if (param is OPAllianceLevelUpRes)
                {
                    OPAllianceLevelUpRes op = (OPAllianceLevelUpRes)param;
                    // Level and honour come from the reply param; the cached record's level is
                    // kept in step only when a record is cached.
                    p.Level = op.level;
                    p.AllinanceHonour = op.allianceHounour;
                    if (p._allianceData != null)
                    {
                        p._allianceData.Level = op.level;
                    }
                }
                else if (param is OPAllianceSettingRes)
                {
                    // The values written to the cache are the ones echoed in the reply, not the
                    // ones from the request param; with no cached record nothing is written.
                    LJNetResAllianceSetting res = ((OPAllianceSettingRes)param).Res;
                    if (p._allianceData != null)
                    {
                        p._allianceData.LogoId = res.LogoId;
                        p._allianceData.JoinType = res.SettingType;
                        p._allianceData.JoinLevel = res.MinLevelLimit;
                        p._allianceData.Language = res.Language;
                    }
                }
                else if (param is OPAllianceSetNoticeRes)
                {
                    if (p._allianceData != null)
                    {
                        p._allianceData.Notice = ((OPAllianceSetNoticeRes)param).Res.NewManifesto;
                    }
                }
                else if (param is OPAllianceKickRes)
                {
                    // KickPlayer, HandOver and the presbyter methods are given the id echoed in
                    // the reply.
                    p.KickPlayer(((OPAllianceKickRes)param).Res.KickCharId);
                }
                else if (param is OPAllianceHandOverRes)
                {
                    p.HandOver(((OPAllianceHandOverRes)param).Res.NewChairmanId);
                }
                else if (param is OPAlliancePresbyterRes)
                {
                    LJNetResAlliancePresbyter res = ((OPAlliancePresbyterRes)param).Res;
                    // Only Set assigns; any other OptType value is treated as removal.
                    if (res.OptType == LJPresbyterOptType.Set)
                    {
                        p.SetPresbyter(res.PresbyterId);
                    }
                    else
                    {
                        p.UnsetPresbyter(res.PresbyterId);
                    }
                }
                else if (param is OPAllianceDisbandRes || param is OPAllianceQuitRes)
                {
                    // Disbanding or quitting clears the own-alliance cache before handlers are
                    // told, as joining and creating do in the before part.
                    p.ResetAllianceData();
                }
                // The call runs after the local updates above, so handlers read state that already
                // reflects the reply.
                this.OnSetChangeResult(opList);
            }
        }
    }
}
