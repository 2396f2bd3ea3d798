using System.Collections.Generic;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Load;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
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

        /// <summary>
        /// The maze walked (LJMSDungeonsBattle's battle).
        /// </summary>
        public LJDungeonsBattle()
        {
        }

        /// <summary>
        /// A cell's fight, fought from the walk as a PvE battle of the cell's mission with the
        /// start the server gave the step; the walk goes on when it is over.
        /// </summary>
        private LJDungeonsBattle(LJDungeonsBattle walk, int missionId, LJFightePrepareResultProtocol prepare)
        {
            this.walk = walk;
            this.fightMissionId = missionId;
            this.fightPrepare = prepare;
        }

        private LJDungeonsBattle walk;
        private LJDungeonsBattle cellFight;
        private int fightMissionId;
        private LJFightePrepareResultProtocol fightPrepare;

        public override void Update()
        {
            if (cellFight != null)
            {
                cellFight.Update();
                return;
            }
            base.Update();
        }

        public override void DestroyResource()
        {
            if (cellFight != null)
            {
                cellFight.Unload();
                cellFight = null;
            }
            if (walk == null)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtMazeLogic, OnMazeChange));
            }
            base.DestroyResource();
        }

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
            if (walk != null)
            {
                BeginCellFight();
                return;
            }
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
        /// The server's maze: the maze's scene is loaded.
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

        /// <summary>
        /// The maze's scene loaded: builds the maze's cells, shows the cells passed and their
        /// neighbours, puts the team on the cell it stands on and opens the walk screen with the
        /// mini-map's camera.
        /// </summary>
        private void OnMazeSceneLoaded()
        {
            Camera.main.gameObject.AddComponent<LJCameraManager>();
            LJDtMysticCastleTab tab = MazeTab();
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
            CheckMazeOver();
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
        /// A cell's fight set up as the PvE battle's start: its mission's monsters and scene, the
        /// server's random seed, drops and the heroes of the lineup, in their places.
        /// </summary>
        private void BeginCellFight()
        {
            if (sceneIdToLoad != 0 || battleHeros.Count > 0)
            {
                return;
            }
            missionId = fightMissionId;
            random = new LogicBattleTool.Math.Random(fightPrepare.RandomSpeed);
            if (fightPrepare.FightItems != null)
            {
                foreach (List<LJFightDropItem> items in fightPrepare.FightItems)
                {
                    battleItemDrops.Add(GetBattleDropData(items));
                }
            }
            LJPlayerWarCharacter war = LJStringConvertToWarCharacter.ConvertWarCharacter(fightPrepare.Challenger, LJMapTypeEnum.None) as LJPlayerWarCharacter;
            foreach (var hero in war.Heroes)
            {
                battleHeros.Add((LJDtHero)hero);
            }
            battleHeros.Sort((a, b) => a.StandPosition.CompareTo(b.StandPosition));
            sceneIdToLoad = (ushort)(missionCfg.GetTab(missionId) as LJDtMissionTab).SceneId;
        }

        /// <summary>
        /// The cell's fight over (won or lost): reported for the cell the team stands on.
        /// </summary>
        public void OnCellFightEnd(LJWarResult result)
        {
            LJDtMazeLogic.OpMazeLogicBattleEndInfo op = new LJDtMazeLogic.OpMazeLogicBattleEndInfo();
            op.PointId = walk.curPointId;
            op.FighteEndBase = new LJFighteEndBase();
            op.FighteEndBase.WarResult = result;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, op));
        }

        /// <summary>
        /// After the fight's win screen: the fight is left and the walk goes on in the maze's
        /// scene.
        /// </summary>
        private void OnMazeFightGoOn(int state)
        {
            LJUIDataFight.Instance.OnMazeFightResult -= OnMazeFightGoOn;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazeFightWin);
            cellFight.Unload();
            cellFight = null;
            Instance = this;
            BattleStateBase.Instance = this;
            isCellFight = false;
            mazeLogic = new LJMazeLogic();
            scene.Load(LJSceneGlobal.IdMigongDay, OnMazeSceneLoaded);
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
                    if (info.FightePrepareResult != null)
                    {
                        dtMazeLogic.BattleMoster();
                        isCellFight = true;
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazeWalk);
                        List<int> cellInfo = MazeTab().ExtraInfo.Find(c => c.Count > 5 && c[0] == cell.CellID);
                        cellFight = new LJDungeonsBattle(this, cellInfo[5], info.FightePrepareResult);
                        cellFight.Load();
                    }
                    else if (found && info.GoodsInfos != null && info.GoodsInfos.Count > 0)
                    {
                        dtMazeLogic.GetBox(cell.CellID);
                        CheckMazeOver();
                    }
                }
                else if (param is LJDtMazeLogic.OPMazeLogicBattleEndInfoRes)
                {
                    // won: the cell's monsters are counted, the win screen shows the step's goods;
                    // lost: back to the walk, the cell's monsters still there
                    LJCharLabyrinthWarEndResultProtocol info = ((LJDtMazeLogic.OPMazeLogicBattleEndInfoRes)param).info;
                    if (info.FightEndResult != null && info.FightEndResult.WarResult == LJWarResult.Success)
                    {
                        dtMazeLogic.KillMoster(curPointId);
                        LJUIDataFight.Instance.OnMazeFightResult += OnMazeFightGoOn;
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeFightWin);
                    }
                    else
                    {
                        OnMazeFightGoOn(0);
                    }
                }
            }
        }

        /// <summary>
        /// With every monster and box of the maze found, the maze is over: its pass is asked of
        /// the server.
        /// </summary>
        private LJDtMysticCastleTab MazeTab()
        {
            return LJUIUtils.Instance.GetMysticCastleCfg().GetTab(dtMazeLogic.ConfigID) as LJDtMysticCastleTab;
        }

        private void CheckMazeOver()
        {
            LJDtMysticCastleTab tab = MazeTab();
            if (dtMazeLogic.AlreadyFoundMonsterNum >= tab.GetMonsterCount() && dtMazeLogic.AlreadyFoundBoxNum >= tab.GetBoxCount())
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, new LJDtMazeLogic.OpMazeGetPassAward()));
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeOver);
            }
        }
    }
}
