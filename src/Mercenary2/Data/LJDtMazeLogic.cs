/*
 * Keeps the client's state for a maze run. The nested parameter classes carry the requests and
 * protocol results that pass through the data message system. The fields hold the config id,
 * current point, boxes and monsters found, step and reset counts and strength. IsCanMove finds the
 * next cell in the active dungeon battle, and when the castle config gives that cell a strength
 * cost, it stores that cost in LJUIDataMaze. BattleMoster and IsCanMoveNoPrompt read that stored
 * cost later, so IsCanMove has to run first. KillMoster and GetBox update the counters and the
 * passed-point list, and a dialog callback sends the buy-step request.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Logic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Logic.Battle;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtMazeLogic : LJData
    {

        #region class QP/OP Param

        public class QPMazeLogicInfo : LJDtQueryParam
        {
            public QPMazeLogicInfo()
            {

            }
        }

        /// <summary>
        /// Enter-info result: the labyrinth info protocol plus the current and maximum strength.
        /// </summary>
        public class OPMazeLogicInfoRes : LJDtOperationParam
        {
            public LJGetCharLabyrinthInfoResultProtocol Info;
            public int CurStrength;
            public int MaxStrength;
        }

        public class QPMazeLogicInfoVirtual : LJDtQueryParam
        {
            public QPMazeLogicInfoVirtual()
            {

            }
        }

        public class OPMazeLogicInfoResVirtual : LJDtOperationParam
        { 
         
        }


        public class OPMazeEnterInfo : LJDtOperationParam
        {
            public OPMazeEnterInfo()
            {

            }

            public LJQualityEnum Quality { set; get; }
            public List<int> Heros { set; get; }
            public List<LJPveFriend> Friends { set; get; }
        }

        public class OPMazeEnterInfoRes : LJDtOperationParam
        {
            public LJCharLabyrinthEnterResultProtocol Info;
        }

        /// <summary>
        /// Move request: the target point, the direction and the fight setup used if a fight starts
        /// there.
        /// </summary>
        public class OPMazeLogicMoveInfo : LJDtOperationParam
        {
            public int PointId;
            public LJMazeDirection Dir;
            public LJFightPrepareBase FightPrepareBase;
        }

        public class OPMazeLogicMoveInfoRes : LJDtOperationParam
        {
            public LJCharLabyrinthRemoveResultProtocol Info;
        }

        public class OPMazeLogicBuyStepInfo : LJDtOperationParam
        {
            public OPMazeLogicBuyStepInfo()
            {

            }
        }

        public class OPMazeLogicBuyStepInfoRes : LJDtOperationParam
        {
            public LJCharLabyrinthBuyStepResultProtocol info;
        }

        public class OpMazeLogicBattleEndInfo : LJDtOperationParam
        {
            public int PointId;
            public LJFighteEndBase FighteEndBase;
        }

        public class OPMazeLogicBattleEndInfoRes : LJDtOperationParam
        {
            public LJCharLabyrinthWarEndResultProtocol info;
        }

        public class OpMazeReset : LJDtOperationParam
        {
            public OpMazeReset()
            {

            }
        }

        public class OpMazeResetRes : LJDtOperationParam
        {
            public LJNetResMazeReset Res;
        }

        public class OpMazeGetPassAward:LJDtOperationParam
        {
            public OpMazeGetPassAward()
            {

            }
        }

        public class OpMazeGetPassAwardRes:LJDtOperationParam
        {
            public LJNetResMazeGetPassAward Res;
        }

        public class OPDataChangeNotice : LJDtOperationParam
        {
            public OPDataChangeNotice()
            {

            }
        }

        public class QPMazeAssist:LJDtQueryParam
        {
            public QPMazeAssist()
            {

            }
        }

        public class OPMazeAssistRes : LJDtOperationParam
        {
            public LJNetResMazeAssist Res;
        }

        /// <summary>
        /// Flash request between two cells, from CurrentCellId to FlashCellId.
        /// </summary>
        public class OpMazeFlashInfo : LJDtOperationParam
        {
            public int CurrentCellId;
            public int FlashCellId;
        }

        public class OPMazeFlashRes : LJDtOperationParam
        {
            public LJNetResMazeFlashResult Res;
        }

        public class OpMazeSweepInfo :LJDtOperationParam
        {
            public OpMazeSweepInfo()
            {

            }

            public int MapId { set; get; }
        }

        public class OPMazeSweepRes : LJDtOperationParam
        {
            public LJNetResMazeSweepResult Res;
        }

        public class OPMazeSweepNotice : LJDtOperationParam
        {
            public LJNetResMazeSweepResult Res;
        }


        #endregion


        #region DataMember


        /// <summary>
        /// Protected counters that the read-only properties below expose.
        /// </summary>
        protected int mConfigID;
        protected int mCurrentPointID;
        protected int mAlreadyFoundBoxNum;
        protected int mAlreadyFoundMonsterNum;
        protected int mRemainFreeStepNum;
        protected int mDiammandStepTotal;
        protected int mTodayBuyNum;
        protected int mTodayResetNum;
        protected int mNowBuyStepCost;

        public bool CanMove { get; protected set; }
        public int RandomSeed { get; protected set; }
        public List<LJGoodsInfo> DropGoods { get; protected set; }
        public List<LJGoodsInfo> AwardGoods { get; protected set; }
        public List<List<LJFightDropItem>> FightItems { get; protected set; }

        public uint Gold { get; protected set; }
        public uint HeroExp { get; protected set; }
        public uint CharExp { get; protected set; }

        public List<LJGoodsInfo> GoodsInfo
        {
            get;
            set;
        }

        public List<int> FightHeros { get; protected set; }
        public List<int> AlreadyPassMaps { get; set; }
        public string Challenger;

        /// <summary>
        /// Starts as an empty list, so AlreadyPassPoint is not null unless a subclass replaces it.
        /// </summary>
        protected List<int> mAlreadyPassPoint = new List<int>();

        /// <summary>
        /// Checked against a cell's cost in IsCanMove and IsCanMoveNoPrompt, and lowered by
        /// BattleMoster.
        /// </summary>
        public int CurStrength;
        public int MaxStrength;

        public List<LJPveFriendHeroInfo> AssistInfo { get; protected set; }

        public List<LJDtHero> AssistHero { get; protected set; }

        public Dictionary<int, LJDtHero> DicBattleHeros = new Dictionary<int, LJDtHero>(); 

        #endregion

        #region DataProperty


        public int ConfigID
        {
            get
            {
                return mConfigID;
            }
        }

        public int CurrentPointID
        {
            get
            {
                return mCurrentPointID;
            }
        }

        public int AlreadyFoundBoxNum
        {
            get
            {
                return mAlreadyFoundBoxNum;
            }
        }

        public int AlreadyFoundMonsterNum
        {
            get
            {
                return mAlreadyFoundMonsterNum;
            }
        }

        public int RemainFreeStepTotal
        {
            get
            {
                return mRemainFreeStepNum;
            }
        }

        public int DiammandStepTotal
        {
            get
            {
                return mDiammandStepTotal;
            }
        }

        public int TodayBuyNum
        {
            get
            {
                return mTodayBuyNum;
            }
        }

        public int TodayResetNum
        {
            get
            {
                return mTodayResetNum;
            }
        }

        public List<int> AlreadyPassPoint
        {
            get
            {
                return mAlreadyPassPoint;
            }
        }

        #endregion

        public LJDtMazeLogic()
        {

        }

        /// <summary>
        /// Returns false only when the next cell in this direction has a strength cost above
        /// CurStrength, and in that case it opens the buy-strength flow before returning.
        /// </summary>
        public bool IsCanMove(LJMazeDirection type)
        {
            LJDtMysticCastleCfg mysticCfg = LJUIUtils.Instance.GetMysticCastleCfg();
            LJDtMysticCastleTab tabCur = mysticCfg.GetTab(mConfigID) as LJDtMysticCastleTab;

            // With no config tab for mConfigID there is no cost rule, so the move is allowed.
            if (null == tabCur)
            {
                return true;
            }
            // The next cell comes from the maze logic of the current battle, so this is meant to
            // run while LJBattle.Instance is an LJDungeonsBattle.
            LJDungeonsBattle nowBattle = LJBattle.Instance as LJDungeonsBattle;
            GameCellInfo cellNext = nowBattle.GetMazeLogic().mBuild.GetNextCell(nowBattle.GetMazeLogic().mStandCell, type);

            // A cell already passed costs nothing to re-enter, and no stored cost is updated.
            if (cellNext.IsPassed)
            {
                return true;
            }

            List<List<int>> cur = tabCur.ExtraInfo;
            foreach (List<int> aOpt in cur)
            {
                // A row needs at least six entries, with the cell id in column 0 and the strength
                // cost in column 4. Shorter rows are skipped.
                if (aOpt.Count <= 5)
                {
                    continue;
                }

                if (aOpt[0] == cellNext.CellID)
                {
                    // Example: row {12, 0, 0, 0, 5, 0} for cell 12 with CurStrength 3 sets
                    // ConsumeStrength to 5, and since 3 < 5 it opens the buy dialog and returns
                    // false. With CurStrength 8 the loop goes on and the method returns true.
                    bool IsShowPrompt = CurStrength >= aOpt[4];

                    // The cost is stored even when the check passes, because BattleMoster and
                    // IsCanMoveNoPrompt read it later. If several rows match, the last row read
                    // sets the stored value.
                    LJUIDataMaze.Instance.ConsumeStrength = aOpt[4];

                    if (!IsShowPrompt)
                    {
                        LJUIDataBuyPhysical.Instance.OpenByMissionInfo = true;
                        LJUIDataBuyPhysical.Instance.BuyPhysical();
                        return false;
                    }

                }

            }

            return true;
        }

        /// <summary>
        /// Counts a defeated monster and records its point. The list does no duplicate check, so a
        /// repeated id is added again.
        /// </summary>
        public void KillMoster(int id)
        {
            mAlreadyFoundMonsterNum++;

            mAlreadyPassPoint.Add(id);
        }

        /// <summary>
        /// Subtracts whatever cost IsCanMove last stored, so it must follow IsCanMove for the same
        /// cell.
        /// </summary>
        public void BattleMoster()
        {
            CurStrength = CurStrength - LJUIDataMaze.Instance.ConsumeStrength;
        }

        /// <summary>
        /// Counts an opened box and records its point in the same list that monsters use.
        /// </summary>
        public void GetBox(int id)
        {
            mAlreadyFoundBoxNum++;

            mAlreadyPassPoint.Add(id);
        }

        private void CheckMazePass()
        {
        }


        /// <summary>
        /// Callback for the buy-step confirmation dialog. Only an Ok result sends the buy-step
        /// operation to the maze data id, and any other result does nothing.
        /// </summary>
        private void OnCallBackDialogBuyStep(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtMazeLogic.OPMazeLogicBuyStepInfo cParam = new LJDtMazeLogic.OPMazeLogicBuyStepInfo();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, cParam));
            }
        }

        /// <summary>
        /// Runs the same strength test as IsCanMove without any config lookup or UI, using the cost
        /// IsCanMove last stored.
        /// </summary>
        public bool IsCanMoveNoPrompt()
        {
            if (CurStrength >= LJUIDataMaze.Instance.ConsumeStrength)
            {
                return true;
            }

            return false;
        }

    }
}
