/*
 * Keeps the client copy of the maze state and turns maze actions into network requests. A
 * QPMazeLogicInfo query sends an info request, and the info result overwrites the stored state.
 * Change sends one request per action type, and each result type updates only the fields it
 * carries before the result itself, plus any notice, is passed to the change handlers. PartInfo
 * serves the info query and every maze action, while PartAssist serves only the helper query and
 * ignores changes. Both parts reach the shared fields and netMgr through their data object, so
 * SetNetManager has to be called before any query or change.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Maze (labyrinth): the maze state (info part), which every maze action updates, and the
    /// helpers a player may take along (assist part).
    /// </summary>
    public class LJPDtMazeLogic : LJDtMazeLogic, LJIPDtNet, LJIProtectedData
    {
        public LJPDtMazeLogic()
        {
            // One PartInfo instance is registered under every maze action type and its result
            // type, so all of them read and write the same fields.
            Part partInfo = new PartInfo(this);
            parts[typeof(QPMazeLogicInfo)] = partInfo;
            parts[typeof(OPMazeLogicInfoRes)] = partInfo;
            parts[typeof(OPMazeEnterInfo)] = partInfo;
            parts[typeof(OPMazeEnterInfoRes)] = partInfo;
            parts[typeof(OPMazeLogicMoveInfo)] = partInfo;
            parts[typeof(OPMazeLogicMoveInfoRes)] = partInfo;
            parts[typeof(OPMazeLogicBuyStepInfo)] = partInfo;
            parts[typeof(OPMazeLogicBuyStepInfoRes)] = partInfo;
            parts[typeof(OpMazeLogicBattleEndInfo)] = partInfo;
            parts[typeof(OPMazeLogicBattleEndInfoRes)] = partInfo;
            parts[typeof(OpMazeReset)] = partInfo;
            parts[typeof(OpMazeResetRes)] = partInfo;
            parts[typeof(OpMazeGetPassAward)] = partInfo;
            parts[typeof(OpMazeGetPassAwardRes)] = partInfo;
            parts[typeof(OpMazeFlashInfo)] = partInfo;
            parts[typeof(OPMazeFlashRes)] = partInfo;
            parts[typeof(OpMazeSweepInfo)] = partInfo;
            parts[typeof(OPMazeSweepRes)] = partInfo;

            // The assist part keeps only the helper list and answers one query type.
            Part partAssist = new PartAssist(this);
            parts[typeof(QPMazeAssist)] = partAssist;
            parts[typeof(OPMazeAssistRes)] = partAssist;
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

        protected class PartInfo : Part
        {
            public PartInfo(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                // The query parameter's contents are not read; every info query sends the same
                // parameterless request.
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                p.netMgr.SendRequest(new LJNetReqMazeInfo());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                // Other parameter types return without calling OnSetQueryResult.
                if (param is OPMazeLogicInfoRes)
                {
                    OPMazeLogicInfoRes op = (OPMazeLogicInfoRes)param;
                    LJGetCharLabyrinthInfoResultProtocol info = op.Info;
                    p.mConfigID = info.ConfigId;
                    p.mCurrentPointID = info.CurrentPointId;
                    // A null pass-point list from the server is stored as an empty list rather
                    // than null.
                    p.mAlreadyPassPoint = info.AlreadyPassPoints != null ? info.AlreadyPassPoints : new List<int>();
                    p.mAlreadyFoundBoxNum = info.AlreadyFoundBoxNum;
                    p.mAlreadyFoundMonsterNum = info.AlreadyFoundMonsterNum;
                    p.mRemainFreeStepNum = info.RemainFreeStepNum;
                    p.mDiammandStepTotal = info.DiamandStepTotal;
                    p.mTodayBuyNum = info.TodayBuyNum;
                    p.mTodayResetNum = info.TodayResetNum;
                    // AlreadyPassMaps may be stored as null here, which is why the sweep result
                    // creates a list when it is missing.
                    p.FightHeros = info.Heres;
                    p.AlreadyPassMaps = info.AlreadyPassMaps;
                    // The strength values come from the result parameter itself, not from the
                    // protocol object.
                    p.CurStrength = op.CurStrength;
                    p.MaxStrength = op.MaxStrength;
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                // Stays null for parameter types no branch matches, in which case nothing is sent.
                LJINetRequest req = null;
                if (param is OPMazeEnterInfo)
                {
                    OPMazeEnterInfo op = (OPMazeEnterInfo)param;
                    LJNetReqMazeEnter r = new LJNetReqMazeEnter();
                    r.Quality = op.Quality;
                    r.Heros = op.Heros;
                    r.Friends = op.Friends;
                    // The chosen heroes are stored when the request goes out, before the server
                    // confirms the entry.
                    p.FightHeros = op.Heros;
                    req = r;
                }
                else if (param is OPMazeLogicMoveInfo)
                {
                    OPMazeLogicMoveInfo op = (OPMazeLogicMoveInfo)param;
                    LJNetReqMazeMove r = new LJNetReqMazeMove();
                    r.PointId = op.PointId;
                    r.RemoveType = op.Dir;
                    r.FightPrepareBase = op.FightPrepareBase;
                    // The current point moves to the target right away; the move result does not
                    // set it again.
                    p.mCurrentPointID = op.PointId;
                    req = r;
                }
                else if (param is OPMazeLogicBuyStepInfo)
                {
                    // Buying steps, resetting and claiming the pass award carry no fields, so
                    // their requests are sent empty.
                    req = new LJNetReqMazeBuyStep();
                }
                else if (param is OpMazeLogicBattleEndInfo)
                {
                    OpMazeLogicBattleEndInfo op = (OpMazeLogicBattleEndInfo)param;
                    LJNetReqMazeEnd r = new LJNetReqMazeEnd();
                    r.PointId = op.PointId;
                    r.FighteEndBase = op.FighteEndBase;
                    req = r;
                }
                else if (param is OpMazeReset)
                {
                    req = new LJNetReqMazeReset();
                }
                else if (param is OpMazeGetPassAward)
                {
                    req = new LJNetReqMazeGetPassAward();
                }
                else if (param is OpMazeFlashInfo)
                {
                    OpMazeFlashInfo op = (OpMazeFlashInfo)param;
                    LJNetReqMazeFlash r = new LJNetReqMazeFlash();
                    // The current and target cell ids go in the request; the stored point changes
                    // only when OPMazeFlashRes arrives.
                    r.CurrentPoint = op.CurrentCellId;
                    r.FlashPoint = op.FlashCellId;
                    req = r;
                }
                else if (param is OpMazeSweepInfo)
                {
                    LJNetReqMazeSweep r = new LJNetReqMazeSweep();
                    r.MapId = ((OpMazeSweepInfo)param).MapId;
                    req = r;
                }
                if (req != null)
                {
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                // The result parameter is always the first entry, so handlers receive it even for
                // result types no branch below matches.
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                opList.Add(param);
                if (param is OPMazeEnterInfoRes)
                {
                    // Entering a maze starts from the server's config and point with empty
                    // progress; step counts and buy or reset counts keep their earlier values.
                    LJCharLabyrinthEnterResultProtocol info = ((OPMazeEnterInfoRes)param).Info;
                    p.mConfigID = info.ConfigId;
                    p.mCurrentPointID = info.PointId;
                    p.mAlreadyPassPoint = new List<int>();
                    p.mAlreadyFoundBoxNum = 0;
                    p.mAlreadyFoundMonsterNum = 0;
                }
                else if (param is OPMazeLogicMoveInfoRes)
                {
                    LJCharLabyrinthRemoveResultProtocol info = ((OPMazeLogicMoveInfoRes)param).Info;
                    p.mRemainFreeStepNum = info.RemainFreeStepNum;
                    p.mDiammandStepTotal = info.DiamandStepTotal;
                    p.DropGoods = info.GoodsInfos;
                    // CanMove is set on every move result whatever it contains, and DropGoods is
                    // replaced even when GoodsInfos is null.
                    p.CanMove = true;
                    // A move that starts a fight stores the seed, items and challenger and adds no
                    // notice; box goods raise OPDataChangeNotice only when no fight was prepared.
                    // For example, a result with FightePrepareResult null and two goods gives the
                    // list [result, OPDataChangeNotice], while a result with FightePrepareResult
                    // set gives just [result] even if goods came too.
                    if (info.FightePrepareResult != null)
                    {
                        p.RandomSeed = info.FightePrepareResult.RandomSpeed;
                        p.FightItems = info.FightePrepareResult.FightItems;
                        p.Challenger = info.FightePrepareResult.Challenger;
                    }
                    else if (info.GoodsInfos != null && info.GoodsInfos.Count > 0)
                    {
                        // a box opened: its goods are shown
                        opList.Add(new OPDataChangeNotice());
                    }
                }
                else if (param is OPMazeLogicBuyStepInfoRes)
                {
                    LJCharLabyrinthBuyStepResultProtocol info = ((OPMazeLogicBuyStepInfoRes)param).info;
                    // Only mDiammandStepTotal and the day's buy count change; mRemainFreeStepNum
                    // keeps its last value.
                    p.mDiammandStepTotal = info.DiamandStepTotal;
                    p.mTodayBuyNum = info.TodayBuyNum;
                }
                else if (param is OpMazeResetRes)
                {
                    LJNetResMazeReset res = ((OpMazeResetRes)param).Res;
                    // A reset clears progress as an entry does but keeps mCurrentPointID and
                    // FightHeros, and mTodayResetNum takes the server's count.
                    p.mConfigID = res.ConfigId;
                    p.mTodayResetNum = res.TodayResetNum;
                    p.mAlreadyPassPoint = new List<int>();
                    p.mAlreadyFoundBoxNum = 0;
                    p.mAlreadyFoundMonsterNum = 0;
                }
                else if (param is OpMazeGetPassAwardRes)
                {
                    // The award goods are stored for readers; no extra notice is added.
                    p.AwardGoods = ((OpMazeGetPassAwardRes)param).Res.GoodsInfos;
                }
                else if (param is OPMazeFlashRes)
                {
                    p.mCurrentPointID = ((OPMazeFlashRes)param).Res.CurrentPoint;
                }
                else if (param is OPMazeSweepRes)
                {
                    LJNetResMazeSweepResult res = ((OPMazeSweepRes)param).Res;
                    // Creates the pass-map list if the info query left it null.
                    if (p.AlreadyPassMaps == null)
                    {
                        p.AlreadyPassMaps = new List<int>();
                    }
                    // The sweep result also travels as an OPMazeSweepNotice, so handlers get
                    // [OPMazeSweepRes, OPMazeSweepNotice].
                    OPMazeSweepNotice notice = new OPMazeSweepNotice();
                    notice.Res = res;
                    opList.Add(notice);
                }
                this.OnSetChangeResult(opList);
            }
        }

        protected class PartAssist : Part
        {
            public PartAssist(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                // Sends the helper request without reading the parameter.
                p.netMgr.SendRequest(new LJNetReqMazeAssist());
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtMazeLogic p = (LJPDtMazeLogic)this.data;
                if (param is OPMazeAssistRes)
                {
                    p.AssistInfo = ((OPMazeAssistRes)param).Res.FriendHeroInfo;
                    this.OnSetQueryResult();
                    // Only this part drops its state back to None after reporting; the info part
                    // keeps whatever state OnSetQueryResult leaves.
                    this.state = StateEnum.None;
                }
            }

            /// <summary>
            /// Changes routed to the assist part do nothing: no request is sent and no result is
            /// reported.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
    }
}
