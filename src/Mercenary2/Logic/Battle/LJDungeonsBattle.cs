using System.Collections.Generic;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// A maze (dungeon) fight: the maze entered, built from the server's maze (its row's cells,
    /// the cells passed, the cell stood on), walked a step at a time on the walk screen; a step
    /// the server answers with a fight fights the cell's monsters as a PvE battle, one with goods
    /// opens the cell's box; with every monster and box found the maze is over.
    /// </summary>
    public class LJDungeonsBattle : LJPVEBattle
    {
        /// <summary>
        /// The maze's guided first fight.
        /// </summary>
        public bool IsVirtualBattle { get; set; }

        private LJMazeLogic mazeLogic = new LJMazeLogic();

        private LJDtMazeLogic dtMazeLogic;

        /// <summary>
        /// The cell the team stands on, the one a fight is reported for.
        /// </summary>
        private int curPointId;

        public LJMazeLogic GetMazeLogic()
        {
            return mazeLogic;
        }

        public LJDtMazeLogic GetDtMazeLogic()
        {
            return dtMazeLogic;
        }

        /// <summary>
        /// Fights again: the battle loads anew in the same scene state.
        /// </summary>
        public void BattleReLoadScene()
        {
            Unload();
            Load();
        }

        protected override void OnLoadTabData()
        {
            base.OnLoadTabData();
            if (dtMazeLogic != null)
            {
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtMazeLogic, OnMazeChange));
            LJDtMazeLogic.QPMazeLogicInfo param = new LJDtMazeLogic.QPMazeLogicInfo();
            param.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnMazeQueried, param));
        }

        /// <summary>
        /// The maze's scene loaded: builds the maze's cells, shows the cells passed and their neighbours, puts the team on
        /// the cell it stands on and opens the walk screen with the mini-map's camera.
        /// </summary>
        private void OnMazeQueried(LJData data)
        {
            if (dtMazeLogic != null)
            {
                return;
            }
            dtMazeLogic = data as LJDtMazeLogic;
            scene.Load(LJSceneGlobal.IdMigongDay, OnMazeSceneLoaded);
        }

        private void OnMazeSceneLoaded()
        {
            Camera.main.gameObject.AddComponent<LJCameraManager>();
            LJDtMysticCastleTab tab = LJUIUtils.Instance.GetMysticCastleCfg().GetTab(dtMazeLogic.ConfigID) as LJDtMysticCastleTab;
            GameObject root = new GameObject("Maze");
            mazeLogic.mBuild.BuildCells(tab.ExtraInfo, dtMazeLogic.AlreadyPassPoint, root.transform);
            foreach (GameCellInfo cell in mazeLogic.mBuild.GameCellInfos)
            {
                if (cell.IsPassed || cell.CellID == dtMazeLogic.CurrentPointID)
                {
                    StandOn(cell);
                }
            }
            new GameObject("MiniMapCamera").AddComponent<LJBhvMiniMapTexture>();
            levelLoading.SetProgress(1f);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeWalk);
        }

        /// <summary>
        /// The team stands on a cell: it is passed and shown with its neighbours.
        /// </summary>
        private void StandOn(GameCellInfo cell)
        {
            cell.IsPassed = true;
            mazeLogic.mBuild.ClipCells(cell);
            if (cell.CellID == dtMazeLogic.CurrentPointID)
            {
                mazeLogic.mStandCell = cell;
                SetCurPointId(cell.CellID);
                ReLoadPlayer();
                mazeLogic.SetBBvis(true);
            }
        }

        /// <summary>
        /// The team (the move center) is put on the cell it stands on.
        /// </summary>
        public void ReLoadPlayer()
        {
            GameObject center = GameObject.Find("move center");
            center.transform.localPosition = mazeLogic.mStandCell.CellObject.transform.localPosition;
        }

        public void SetCurPointId(int pointId)
        {
            curPointId = pointId;
        }

        /// <summary>
        /// While a cell's fight is on, the map takes no step.
        /// </summary>
        public bool BattleStateIsWait()
        {
            return isCellFight;
        }

        private bool isCellFight;

        /// <summary>
        /// A step to the next cell in a direction: none at the maze's edge or when the step's
        /// stamina is short (LJDtMazeLogic.IsCanMove); the fight's lineup is the maze's heroes.
        /// </summary>
        public void ClickDirection(LJMazeDirection dir)
        {
            GameCellInfo next = mazeLogic.mBuild.GetNextCell(mazeLogic.mStandCell, dir);
            if (next == null || !dtMazeLogic.IsCanMove(dir))
            {
                return;
            }
            LJDtMazeLogic.OPMazeLogicMoveInfo op = new LJDtMazeLogic.OPMazeLogicMoveInfo();
            op.PointId = next.CellID;
            op.Dir = dir;
            op.FightPrepareBase = new LJFightPrepareBase();
            op.FightPrepareBase.LineupHeroIds = dtMazeLogic.FightHeros;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, op));
        }

        /// <summary>
        /// A step answered: the team stands on the cell; a box found there is counted (the walk
        /// screen shows its goods).
        /// </summary>
        private void OnMazeChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            foreach (LJDtOperationParam param in changeParams)
            {
                if (param is LJDtMazeLogic.OPMazeLogicMoveInfoRes)
                {
                    LJCharLabyrinthRemoveResultProtocol info = ((LJDtMazeLogic.OPMazeLogicMoveInfoRes)param).Info;
                    GameCellInfo cell = System.Array.Find(mazeLogic.mBuild.GameCellInfos, c => c.CellID == dtMazeLogic.CurrentPointID);
                    bool found = !cell.IsPassed;
                    StandOn(cell);
                    if (found && info.FightePrepareResult == null && info.GoodsInfos != null && info.GoodsInfos.Count > 0)
                    {
                        dtMazeLogic.GetBox(cell.CellID);
                        CheckMazeOver();
                    }
                }
            }
        }

        /// <summary>
        /// With every monster and box of the maze found, the maze is over.
        /// </summary>
        private void CheckMazeOver()
        {
            LJDtMysticCastleTab tab = LJUIUtils.Instance.GetMysticCastleCfg().GetTab(dtMazeLogic.ConfigID) as LJDtMysticCastleTab;
            if (dtMazeLogic.AlreadyFoundMonsterNum >= tab.GetMonsterCount() && dtMazeLogic.AlreadyFoundBoxNum >= tab.GetBoxCount())
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeOver);
            }
        }
    }
}
