/*
 * Runs one expedition fight as a frame-driven state machine on top of LJBattle. Update polls the
 * current BattleStateBase, and when that state reports done, it swaps in the state returned by
 * OnStateEnd and begins it. The normal path is Loading, Select, LoadFighter, Move, BattleReady,
 * Battle, then WinDropBox and Win, or Lose, both of which lead back to Select. Move, BattleReady
 * and Battle can also jump back to Select when the fight UI raises BackToSelectFighter. Every
 * state reaches the battle through the static BattleStateBase.Instance and shares its teams list,
 * with the player side at index 0 and the enemies at index 1. Enemy data, battle data and the
 * fight result travel through asynchronous data queries.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Character.Mercenary;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Load;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.UI;
using UnityEngine;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;
using LogicBattleTool;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.TalkingDataShareSdk;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Holds the slot positions, teams, drop list and damage tallies that the nested states read
    /// and write. The UI steers the running state through ReSelect, BattleBegin and
    /// BattleSelectFighter.
    /// </summary>
    public class LJExpeditionBattle : LJBattle
    {
        /// <summary>
        /// Scene anchor found by name once the scene loads. Both sides' slot positions, the enemy
        /// facing and the team look target are measured from it.
        /// </summary>
        Transform battlePoint;

        /// <summary>
        /// Latest expedition data from either query in the Select state; the battle-data reply
        /// overwrites the enemy-data reply. Its mission number labels the reported events and
        /// drives the last-win check.
        /// </summary>
        LJDtExpedition battledata;
        /// <summary>
        /// After Select receives enemy data, this holds exactly two teams: index 0 is the player
        /// side and index 1 the enemy side. Later states index both directly, so they rely on that
        /// layout.
        /// </summary>
        public List<LJBattleTeam> teams = new List<LJBattleTeam>();
        /// <summary>
        /// Starts as the loading state. Because it is created here, it never gets OnStateBegin;
        /// Update replaces it as each state finishes.
        /// </summary>
        BattleStateBase battleState = new BattleStateLoading();
        /// <summary>
        /// World positions of the five player slots, filled in OnSceneLoaded and indexed by a
        /// fighter's PositionId minus one.
        /// </summary>
        List<Vector3> battlePlayerPoint = new List<Vector3>();
        /// <summary>
        /// World positions of the five enemy slots, indexed by each enemy's place in teams[1].
        /// </summary>
        List<Vector3> battleEnemyPoint = new List<Vector3>();
        /// <summary>
        /// Built from the first FightItems entry when battle data arrives, then handed to the logic
        /// battle at fight start. It stays empty when that list is null or empty.
        /// </summary>
        private List<LogicBattleTool.DropItemDate> battleItemDrops = new List<LogicBattleTool.DropItemDate>();

        /// <summary>
        /// Per-slot damage tallies filled by reference from LJSingleBattle.GetAttackDemage when a
        /// fight ends, then copied to the fight UI in OnEndBattle.
        /// </summary>
        List<int> heroDemage = new List<int>();
        List<int> monsterDemage = new List<int>();
        /// <summary>
        /// Indices, in the StandPosition-sorted enemy list, of the enemies that had more than 0.5
        /// HP when enemy data arrived.
        /// </summary>
        private List<int> startIndex = new List<int>();

        /// <summary>
        /// March speed in world units per second, used to time the run to the slots. A 10-unit gap
        /// gives a readyTime of 2 seconds.
        /// </summary>
        static float readySpeed = 5;

        /// <summary>
        /// Registers this instance as the battle every state object talks to; a later instance
        /// replaces it.
        /// </summary>
        public LJExpeditionBattle()
        {
            BattleStateBase.Instance = this;
        }
        /// <summary>
        /// Forces the machine back to selection without running OnStateEnd on the old state or
        /// OnStateBegin on the new one.
        /// </summary>
        public void ReSelect()
        {
            battleState = new BattleStateSelect();
        }
        /// <summary>
        /// Starts loading the expedition scene. The Loading state polls SceneLoad and only moves on
        /// once it is true.
        /// </summary>
        protected override void OnLoadTabData()
        {
            base.OnLoadTabData();
            scene.Load(LJSceneGlobal.ExpeditionBattle, OnSceneLoaded);
        }
        /// <summary>
        /// Callback for the scene load; the slot lists and camera components below need the scene
        /// to exist.
        /// </summary>
        protected void OnSceneLoaded()
        {
            sceneLoad = true;
            // The damage display and time-stop components are attached to the main camera here,
            // once per scene load.
            Camera.main.gameObject.AddComponent<LJDemageShower>();
            Camera.main.gameObject.AddComponent<LJTimeStopManager>();
            // If no node has this name, Find returns null and reading transform throws, so the
            // scene must contain it.
            battlePoint = GameObject.Find("Node3.1").transform;
            // Each slot starts 2.5 units (5 * 0.5) behind the anchor along its forward vector,
            // then adds the table's x along right and y along forward. For example, a LeftPostion
            // entry of (2, 1) gives anchor + 2*right - 1.5*forward. Exactly five entries are read
            // from each side's table.
            for (int i = 0; i < 5; i++)
            {
                battlePlayerPoint.Add(battlePoint.position - battlePoint.forward * 5f * 0.5f +
                                      battlePoint.right * (float)BattleTool.Instance.LeftPostion[i].x +
                                      battlePoint.forward * (float)BattleTool.Instance.LeftPostion[i].y);
            }
            // Enemy slots use the same formula with the RightPostion table.
            for (int i = 0; i < 5; i++)
            {
                battleEnemyPoint.Add(battlePoint.position - battlePoint.forward * 5f * 0.5f +
                                     battlePoint.right * (float)BattleTool.Instance.RightPostion[i].x +
                                     battlePoint.forward * (float)BattleTool.Instance.RightPostion[i].y);
            }

            // The item buttons show the current item ids but stay disabled until the Battle state
            // enables them.
            LJUIDataFight.Instance.SetItemInit(0, Item1);
            LJUIDataFight.Instance.SetItemInit(1, Item2);
            LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Disbale);
            LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Disbale);
        }

        /// <summary>
        /// Runs each frame. When the current state reports done, its OnStateEnd picks the next
        /// state, and that state's OnStateBegin runs in the same frame. A null next state skips the
        /// begin call.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (battleState.OnStateUpdate())
            {
                battleState = battleState.OnStateEnd();
                if (battleState != null)
                {
                    battleState.OnStateBegin();
                }
            }
        }

        /// <summary>
        /// Scene teardown also destroys every fighter and summon that the states created.
        /// </summary>
        public override void DestroyResource()
        {
            base.DestroyResource();
            DestroyFighter();
        }

        /// <summary>
        /// Called by states that leave for selection after the UI sets BackToSelectFighter; the
        /// flag is cleared first so the next state does not act on it again. Pass true when a fight
        /// was in progress: item usage, summons, the single battle and the recorded inputs are
        /// reset as well. With false, as from Move or BattleReady, only the fighters are destroyed.
        /// </summary>
        public void BackToSelectFighter(bool bBattleState)
        {
            LJUIHelperFight.Instance.BackToSelectFighter = false;
            if (bBattleState)
            {
                Item1Used = false;
                Item2Used = false;
                for (int i = 0; i < summonFighters.Count; ++i)
                {
                    summonFighters[i].Destroy();
                }
                summonFighters.Clear();
                // OnBattleEnd on the LJSingleBattle instance is called only when one exists.
                if (LJSingleBattle.Instance != null)
                {
                    LJSingleBattle.Instance.OnBattleEnd();
                }
                DestroyFighter();
                OnEndBattleInit();
            }
            else
            {
                DestroyFighter();
            }
        }

        /// <summary>
        /// Destroys every team fighter and nulls its slot so later loops skip it, then empties
        /// teams and summons. Select must rebuild teams before any state indexes it again.
        /// </summary>
        void DestroyFighter()
        {
            for (int i = 0; i < teams.Count; ++i)
            {
                if (teams[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < teams[i].Fighters.Count; ++j)
                {
                    if (teams[i].Fighters[j] != null)
                    {
                        teams[i].Fighters[j].Destroy();
                        teams[i].Fighters[j] = null;
                    }
                }
            }
            teams.Clear();
            for (int i = 0; i < summonFighters.Count; ++i)
            {
                summonFighters[i].Destroy();
            }
            summonFighters.Clear();
        }

        /// <summary>
        /// Fills the fight-end query from the final fighter state. Fighters with a SummonMaster are
        /// skipped on both sides, and only player deaths are counted. A win is ranked by those
        /// deaths: none gives Three, one gives Two, and two or more give One. A timeout gives
        /// Timeout and a loss gives None; for example, a win with two dead heroes is ranked One.
        /// </summary>
        private void OnEndBattle(LJDtExpedition.QPExpeditionFightEnd param, LogicBattleTool.BattleResult win)
        {
            int deadCount = 0;
            param.MyFightHeroInfos = new List<LJFighterInfo>();
            param.EnemyFightHeroInfos = new List<LJFighterInfo>();
            for (int i = 0; i < teams[0].Fighters.Count; ++i)
            {
                if (teams[0].Fighters[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }
                LJFighterInfo data = new LJFighterInfo();
                data.CurHealth = teams[0].Fighters[i].LogicFighterDate.Hp;
                data.CurEnergy = teams[0].Fighters[i].LogicFighterDate.Ep;
                data.IsReborn = teams[0].Fighters[i].LogicFighterDate.IsRebirth;
                data.Index = teams[0].Fighters[i].LogicFighterDate.OrgIndex;
                data.Id = teams[0].Fighters[i].TabId;
                if (teams[0].Fighters[i].IsDead)
                {
                    deadCount++;
                }
                param.MyFightHeroInfos.Add(data);
            }

            for (int i = 0; i < teams[1].Fighters.Count; ++i)
            {
                if (teams[1].Fighters[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }
                LJFighterInfo data = new LJFighterInfo();
                data.CurHealth = teams[1].Fighters[i].LogicFighterDate.Hp;
                data.CurEnergy = teams[1].Fighters[i].LogicFighterDate.Ep;
                data.IsReborn = teams[1].Fighters[i].LogicFighterDate.IsRebirth;
                data.Index = teams[1].Fighters[i].LogicFighterDate.OrgIndex;
                data.Id = teams[1].Fighters[i].TabId;
                param.EnemyFightHeroInfos.Add(data);
            }
            // The challenger damage comes from heroDemage and the defender damage from
            // monsterDemage, one UI entry per index.
            for (int i = 0; i < heroDemage.Count; ++i)
            {
                LJUIDataFight.Instance.SetChallengerHeroDamage(i, heroDemage[i]);
            }
            for (int i = 0; i < monsterDemage.Count; ++i)
            {
                LJUIDataFight.Instance.SetDefenderHeroDamage(i, monsterDemage[i]);
            }
            if (win == LogicBattleTool.BattleResult.WIN)
            {
                if (deadCount == 0)
                {
                    param.WarRank = LJWarRankEnum.Three;
                }
                else if (deadCount == 1)
                {
                    param.WarRank = LJWarRankEnum.Two;
                }
                else
                {
                    param.WarRank = LJWarRankEnum.One;
                }
            }
            else if (win == LogicBattleTool.BattleResult.TIMEEND)
            {
                param.WarRank = LJWarRankEnum.Timeout;
            }
            else if (win == LogicBattleTool.BattleResult.LOSE)
            {
                param.WarRank = LJWarRankEnum.None;
            }
            // Records the inputs gathered in every fight since the last reset, plus whether each
            // item slot was spent.
            param.FireSkillInput = playerSkillInput;
            param.AutoBattleInput = autoBattleInput;
            param.ClickItemInput = playerClickItemInput;
            param.ClickDropItemInput = playerClickDropItemInput;
            param.UsePos1 = Item1Used;
            param.UsePos2 = Item2Used;
            param.Refresh = true;
        }

        /// <summary>
        /// Clears the item-used flags and every recorded input list, so the next fight's record
        /// starts empty.
        /// </summary>
        public void OnEndBattleInit()
        {
            Item1Used = false;
            Item2Used = false;
            playerSkillInput.Clear();
            autoBattleInput.Clear();
            playerClickItemInput.Clear();
            playerClickDropItemInput.Clear();
            playerClickChangeFighterIn.Clear();
            playerClickChangeFighterOut.Clear();
        }

        /// <summary>
        /// Called from the UI. It only acts while selection is running, where it makes the Select
        /// state fetch battle data on its next update.
        /// </summary>
        public void BattleBegin()
        {
            var select = battleState as BattleStateSelect;
            if (select != null)
            {
                select.OnBattleBegin();
            }
        }

        /// <summary>
        /// Called from the UI. It only acts while the Win or Lose screen is up, letting that state
        /// end and return to selection.
        /// </summary>
        public void BattleSelectFighter()
        {
            var win = battleState as BattleStateWin;
            if (win != null)
            {
                win.OnBattleSelectFighter();
            }

            var lose = battleState as BattleStateLose;
            if (lose != null)
            {
                lose.OnBattleSelectFighter();
            }
        }

        // 状态添加
        #region State
        public abstract class BattleStateBase
        {
            /// <summary>
            /// Set by the battle's constructor. Every state reads teams, slots and data through it,
            /// so states only work after an LJExpeditionBattle exists.
            /// </summary>
            public static LJExpeditionBattle Instance;
            /// <summary>
            /// Set in OnStateBegin by the states that time themselves against Time.time.
            /// </summary>
            protected float StateBeginTime;
        
            protected BattleStateBase()
            {
            }
            public abstract void OnStateBegin();

            /// <summary>
            /// Returns true when the state is done; Update then calls OnStateEnd in the same frame.
            /// </summary>
            public abstract bool OnStateUpdate();

            /// <summary>
            /// Does this state's cleanup and returns the next state.
            /// </summary>
            public abstract BattleStateBase OnStateEnd();

            // 人物死亡 隐藏 剥离
            protected void UpdateDead()
            {
                // Calls UpdateBattleEnd on every remaining fighter of every team. It skips null
                // teams, null fighter lists and slots already nulled by DestroyFighter.
                for (int i = 0; i < Instance.teams.Count; ++i)
                {
                    if (Instance.teams[i] == null || Instance.teams[i].Fighters == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < Instance.teams[i].Fighters.Count; ++j)
                    {
                        if (Instance.teams[i].Fighters[j] != null)
                        {
                            Instance.teams[i].Fighters[j].UpdateBattleEnd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First state. It waits for the expedition scene and then hands over to selection.
        /// </summary>
        public class BattleStateLoading : BattleStateBase
        {
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                // Polled every frame until the scene load has finished.
                if (Instance.SceneLoad)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public override BattleStateBase OnStateEnd()
            {
                // The loading bar is set to full just before selection starts.
                Instance.levelLoading.SetProgress(1);
                return new BattleStateSelect();
            }
        }

        /// <summary>
        /// Requests enemy data on its first update and builds both teams from the reply. It then
        /// waits for the UI's BattleBegin to request battle data, and ends once that reply arrives;
        /// OnStateEnd then spawns the player heroes.
        /// </summary>
        public class BattleStateSelect : BattleStateBase
        {
            /// <summary>
            /// Set by OnBattleBegin and cleared as soon as the battle-data query is sent, so each
            /// begin request sends one query.
            /// </summary>
            private bool getDate = false;
            /// <summary>
            /// Set only by the battle-data reply.
            /// </summary>
            private bool stateEnd = false;
            /// <summary>
            /// Ensures the enemy query is sent only once per entry into this state.
            /// </summary>
            private bool bLoadEnemy = false;
            private LJPlayerWarCharacter playerWarCharacter;
            private List<LJDtHero> heros = new List<LJDtHero>();
            private List<LJDtHero> enemys = new List<LJDtHero>();
            /// <summary>
            /// Removes the grayscale effect that the Lose state puts on the main camera. It then
            /// switches the UI to the expedition main panel and turns off the BattleCamera. If no
            /// object named BattleCamera exists, Find returns null and GetComponent throws.
            /// </summary>
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                if (Camera.main != null)
                {
                    LJGrayscaleEffect grayEffect = Camera.main.gameObject.GetComponent<LJGrayscaleEffect>();
                    if (grayEffect != null)
                    {
                        UnityEngine.Object.Destroy(grayEffect);
                    }
                }
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIExpeditionMain, true, false);
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIFightField));
                bLoadEnemy = false;
                LJUIHelperFight.Instance.BackToSelectFighter = false;
                GameObject cameraObj = GameObject.Find("BattleCamera");
                Camera camera = cameraObj.GetComponent<Camera>();
                if (camera != null)
                {
                    camera.enabled = false;
                }
            }

            public override bool OnStateUpdate()
            {
                if (!bLoadEnemy)
                {
                    bLoadEnemy = true;
                    // The enemy reply is handled by OnEnemyDataQueried, which rebuilds teams and
                    // queues enemy loading.
                    LJDtExpedition.QPExpeditionInfo query = new LJDtExpedition.QPExpeditionInfo();
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton, OnEnemyDataQueried, new LJDtQueryParam[] { query }));
                }
                if (getDate)
                {
                    getDate = false;
                    // The battle reply is handled by OnBattleDataQueried, which ends this state.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton, OnBattleDataQueried, new LJDtQueryParam[] { new LJDtExpedition.QPExpeditionInfo() }));
                }
                return stateEnd;
            }

            /// <summary>
            /// Spawns one player fighter per hero into teams[0], which OnEnemyDataQueried created,
            /// so the enemy reply must arrive first. teams[0] was rebuilt empty, so each fighter
            /// lands at index i, and i is also its UI slot.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                for (int i = 0; i < heros.Count; ++i)
                {
                    Instance.teams[0].Fighters.Add(new LJFighter(Instance.LoadFighter(heros[i]), heros[i].Tab.ModelResId, i));
                    Instance.teams[0].Fighters[i].StandPosition = heros[i].StandPosition;
                    Instance.teams[0].Fighters[i].TabId = heros[i].Tab.Id;
                    Instance.teams[0].Fighters[i].DeadVoiceId = heros[i].Tab.DieVoice;
                    Instance.teams[0].Fighters[i].IsPlayer = true;
                    // The HP bar is current HP over total health, computed in the battle number
                    // type; for example, 300 of 1200 gives 0.25. The energy bar uses
                    // FinalSkillEnergy as its full mark.
                    LJUIDataFight.Instance.SetHeroHp(i, (float)(heros[i].Hp / (LogicBattleTool.Math.FightNumber)heros[i].HealthTotal));
                    LJUIDataFight.Instance.SetHeroMp(i, (float)(heros[i].Ep / (LogicBattleTool.Math.FightNumber)BattleTool.Instance.FinalSkillEnergy));
                    Instance.AllFighter.Add(Instance.teams[0].Fighters[i]);
                }
                // A start event is reported, labelled with the current mission number.
                LJTalkingDataShareSdkScript.Instance.OnBegin("BeginExpeditionBattle" + Instance.battledata.CurrentMission.ToString());
                return new BattleStateLoadFighter();
            }
            public void OnBattleBegin()
            {
                getDate = true;
            }

            /// <summary>
            /// Reads the enemy roster, orders and filters it, resets both teams, and queues the
            /// enemy fighters for loading. A reply of another type leaves battledata null and
            /// changes nothing else.
            /// </summary>
            private void OnEnemyDataQueried(LJData data)
            {
                Instance.battledata = data as LJDtExpedition;
                if (Instance.battledata != null)
                {
                    // Bubble sort of the enemies by ascending StandPosition, done in place on the
                    // data object. For example, stand positions 3, 1, 2 end as 1, 2, 3.
                    for (int i = 0; i < Instance.battledata.EnemyFighter._heros.Count - 1; ++i)
                    {
                        for (int j = 0; j < Instance.battledata.EnemyFighter._heros.Count - i-1; ++j)
                        {
                            if (Instance.battledata.EnemyFighter._heros[j].StandPosition > Instance.battledata.EnemyFighter._heros[j + 1].StandPosition)
                            {
                                LJDtHero temp = Instance.battledata.EnemyFighter._heros[j];
                                Instance.battledata.EnemyFighter._heros[j] = Instance.battledata.EnemyFighter._heros[j + 1];
                                Instance.battledata.EnemyFighter._heros[j + 1] = temp;
                            }
                        }
                    }
                    Instance.startIndex.Clear();
                    // Only enemies above 0.5 HP are fielded, and startIndex keeps each one's
                    // sorted index. For example, HP values 0, 40 and 12 field the enemies at
                    // indices 1 and 2, and startIndex becomes [1, 2].
                    for (int i = 0; i < Instance.battledata.EnemyFighter._heros.Count; ++i)
                    {
                        if (Instance.battledata.EnemyFighter._heros[i].Hp > 0.5f)
                        {
                            enemys.Add(Instance.battledata.EnemyFighter._heros[i]);
                            Instance.startIndex.Add(i);
                        }
                    }
                    // Fighters from an earlier pass are destroyed, and both teams are then rebuilt
                    // empty; teams is cleared whether or not it held two entries.
                    if (Instance.teams.Count > 1)
                    {
                        for (int i = 0; i < Instance.teams[0].Fighters.Count; ++i)
                        {
                            Instance.teams[0].Fighters[i].Destroy();
                        }
                        for (int i = 0; i < Instance.teams[1].Fighters.Count; ++i)
                        {
                            Instance.teams[1].Fighters[i].Destroy();
                        }
                    }
                    Instance.teams.Clear();
                    Instance.teams.Add(new LJBattleTeam(true, 0));
                    Instance.teams.Add(new LJBattleTeam(false, 0));
                    // One load task is made per non-null enemy. Index numbers the tasks, while i
                    // keeps the enemy's list position, and the team is queued only when it has at
                    // least one task.
                    LJLoadFighterTaskTeam team = new LJLoadFighterTaskTeam(Instance, enemys);
                    int Index = 0;
                    for (int i = 0; i < enemys.Count; ++i)
                    {
                        if (enemys[i] != null)
                        {
                            LJLoadFighterTask task = new LJLoadFighterTask(Index, i, team);
                            team.AddTask(task);
                            ++Index;
                        }
                    }
                    if (team.TaskCount > 0)
                    {
                        LJLoadTaskManager.Instance.AddTaskTeam(team);
                    }
                    else
                    {
                        team = null;
                    }
                }
            }
            /// <summary>
            /// The reply ends selection on the next update. The seeded random becomes the one the
            /// logic battle uses in the Battle state. Item1 and Item2 are later compared with the
            /// logic battle's items to detect use, while StartItem1 and StartItem2 keep the picks
            /// from the props UI.
            /// </summary>
            private void OnBattleDataQueried(LJData data)
            {
                Instance.battledata = data as LJDtExpedition;
                if (Instance.battledata != null)
                {
                    stateEnd = true;
                    Instance.random = new LogicBattleTool.Math.Random(Instance.battledata.RandomSeed);
                    if (Instance.battledata.FightItems != null && Instance.battledata.FightItems.Count > 0)
                    {
                        Instance.battleItemDrops = Instance.GetBattleDropData(Instance.battledata.FightItems[0]);
                    }

                    // The heroes converted from the challenger data become the player team that
                    // OnStateEnd spawns.
                    playerWarCharacter = LJStringConvertToWarCharacter.ConvertWarCharacter(Instance.battledata.Challenger, LJMapTypeEnum.None) as LJPlayerWarCharacter;
                    for (int i = 0; i < playerWarCharacter.Heroes.Count; ++i)
                    {
                        heros.Add(((LJDtHero)playerWarCharacter.Heroes[i]));
                    }
                    Instance.Item1 = LJUIDataProps.Instance.CurSelectProp1ItemId;
                    Instance.Item2 = LJUIDataProps.Instance.CurSelectProp2ItemId;
                    Instance.StartItem1 = LJUIDataProps.Instance.CurSelectProp1ItemId;
                    Instance.StartItem2 = LJUIDataProps.Instance.CurSelectProp2ItemId;
                }
            }
        }

        /// <summary>
        /// Waits until every spawned fighter has a scene object, then places the enemies.
        /// </summary>
        public class BattleStateLoadFighter : BattleStateBase
        {
            public override void OnStateBegin()
            {
            }

            /// <summary>
            /// Any null slot, null entity or entity without a GameObj keeps the state waiting. It
            /// ends only when every fighter in both teams is loaded.
            /// </summary>
            public override bool OnStateUpdate()
            {
                bool isComplete = true;
                for (int i = 0; i < Instance.teams.Count; ++i)
                {
                    for (int j = 0; j < Instance.teams[i].Fighters.Count; ++j)
                    {
                        if (Instance.teams[i].Fighters[j] == null ||
                            Instance.teams[i].Fighters[j].entity == null ||
                            Instance.teams[i].Fighters[j].entity.GameObj == null)
                        {
                            isComplete = false;
                        }
                    }
                }

                return isComplete;

            }

            /// <summary>
            /// Puts each enemy on the slot matching its index in teams[1], with indices 0 to 4
            /// covered, and turns it to face opposite the anchor's right vector. The player team's
            /// InitBorn then runs before the march.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                for (int i = 0; i < Instance.teams[1].Fighters.Count; ++i)
                {
                    if (Instance.teams[1].Fighters != null)
                    {
                        Vector3 pos = Instance.battleEnemyPoint[i];
                        Instance.teams[1].Fighters[i].entity.SetPosition(pos.x, pos.y, pos.z);
                        Vector3 foward = -Instance.battlePoint.transform.right;
                        Instance.teams[1].Fighters[i].entity.SetForward(foward.x, foward.y, foward.z);
                    }
                }
                Instance.teams[0].InitBorn();
                return new BattleStateMove();
            }
        }

        public class BattleStateMove : BattleStateBase
        {
            /// <summary>
            /// Lets the player team start moving, swaps the selection UI for the fight field, and
            /// refreshes the HP and energy bars from the logic fighter data.
            /// </summary>
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;

                foreach (LJBattleTeam team in Instance.teams)
                {
                    if (team.IsPlayer)
                    {
                        team.EnableTeamMove();
                    }
                }
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExpeditionSelect));
                LJMsgUIShow.MsgArg param=new LJMsgUIShow.MsgArg();
                param.IsModel = false;
                param.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIFightField,param));
                for (int i = 0; i < Instance.teams[0].Fighters.Count; ++i)
                {
                    // These bars read the logic fighter data, unlike the hero data used in Select.
                    float hpRadio = Instance.teams[0].Fighters[i].LogicFighterDate.Hp / Instance.teams[0].Fighters[i].LogicFighterDate.AttributeBase[11];
                    float epRadio = Instance.teams[0].Fighters[i].LogicFighterDate.Ep / (float)BattleTool.Instance.FinalSkillEnergy;
                    LJUIDataFight.Instance.SetHeroHp(i, hpRadio);
                    LJUIDataFight.Instance.SetHeroMp(i, epRadio);
                }
            }

            /// <summary>
            /// Ends when the back flag is up, or when the first player team has stopped moving.
            /// Only that first player team is updated and checked.
            /// </summary>
            public override bool OnStateUpdate()
            {
                UpdateDead();
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    return true;
                }
                foreach (LJBattleTeam team in Instance.teams)
                {
                    if (team.IsPlayer)
                    {
                        team.UpdateMove();
                        return !team.IsTeamMoving();
                    }
                }
                return false;
            }

            /// <summary>
            /// The back flag leads to selection without the fight reset, since no fight has
            /// started.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    Instance.BackToSelectFighter(false);
                    return new BattleStateSelect();
                }
                return new BattleStateBattleReady();
            }
        }

        /// <summary>
        /// Runs the player fighters from where they stand to their slots over readyTime, then snaps
        /// them onto the slots.
        /// </summary>
        public class BattleStateBattleReady : BattleStateBase
        {
            /// <summary>
            /// Start positions recorded at state begin, in teams[0] order.
            /// </summary>
            List<Vector3> position = new List<Vector3>();
            List<Cymevel.Mercenary2.Character.Mercenary.Fighter.LJFighter> fighters = new List<Cymevel.Mercenary2.Character.Mercenary.Fighter.LJFighter>();

            /// <summary>
            /// Replaced in OnStateBegin by the time computed from the march distance.
            /// </summary>
            float readyTime = 1;
            /// <summary>
            /// beginPos is the first living fighter's position in teams[0] order. The fighters are
            /// then sorted by ascending StandPosition, and each living one faces its slot and plays
            /// the run animation. readyTime is the distance from beginPos to fighters[0]'s slot
            /// divided by readySpeed; for example, a 7.5-unit gap gives 1.5 seconds.
            /// </summary>
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                Vector3 beginPos = Vector3.zero;
                bool isSetBeginPos = false;
                for (int i = 0; i < Instance.teams[0].Fighters.Count; ++i)
                {
                    position.Add(Instance.teams[0].Fighters[i].entity.GetPosition());
                    if (!isSetBeginPos && !Instance.teams[0].Fighters[i].IsDead)
                    {
                        beginPos = position[i];
                        isSetBeginPos = true;
                    }
                }
                foreach (LJBattleTeam team in Instance.teams)
                {
                    if (team.IsPlayer)
                    {
                        foreach (Cymevel.Mercenary2.Character.Mercenary.Fighter.LJFighter fighter in team.Fighters)
                        {
                            fighters.Add(fighter);
                        }
                    }
                }

                for (int i = 0; i < fighters.Count - 1; ++i)
                {
                    for (int j = 0; j < fighters.Count - i - 1; ++j)
                    {
                        if (fighters[j].StandPosition > fighters[j + 1].StandPosition)
                        {
                            Cymevel.Mercenary2.Character.Mercenary.Fighter.LJFighter temp = fighters[j];
                            fighters[j] = fighters[j + 1];
                            fighters[j + 1] = temp;
                        }
                    }
                }
                for (int i = 0; i < fighters.Count; ++i)
                {
                    if (fighters[i].IsDead || fighters[i].entity == null)
                    {
                        continue;
                    }
                    fighters[i].entity.SetPosition(position[i].x, position[i].y, position[i].z);
                    Vector3 foward = Instance.battlePlayerPoint[fighters[i].PositionId - 1] - position[i];
                    foward = foward.normalized;
                    fighters[i].entity.SetForward(foward.x, foward.y, foward.z);
                    fighters[i].PlayAnimation("run", 2, 1.6667f, FighterAnimationLayer.Run);
                }

                // After sorting, fighters[0] has the lowest StandPosition, whether alive or dead.
                Vector3 endPos = Instance.battlePlayerPoint[fighters[0].PositionId-1];
                readyTime = (endPos - beginPos).magnitude / readySpeed;
                
				Transform lookTr = Instance.battlePoint;
				// The team's look target lies 10.5 units (21 * 0.5) along the anchor's right
				// vector.
				Instance.teams[0].LookAtBattle(false, lookTr.position + lookTr.right * 21.0f * 0.5f);
            }
            /// <summary>
            /// Before readyTime, each living fighter moves along the straight line from its start
            /// to its slot by the elapsed fraction; 0.75 s into a 1.5 s march puts it halfway.
            /// After readyTime, every living fighter is set on its slot and the state ends. The
            /// back flag ends the state at once.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    return true;
                }
                if (Time.time - StateBeginTime > readyTime)
                {
                    for (int i = 0; i < fighters.Count; ++i)
                    {
                        if (fighters[i].IsDead || fighters[i].entity == null)
                        {
                            continue;
                        }
                        Vector3 pos = Instance.battlePlayerPoint[fighters[i].PositionId - 1];
                        fighters[i].entity.SetPosition(pos.x, pos.y, pos.z);
                    }
                    return true;
                }
                for (int i = 0; i < fighters.Count; ++i)
                {
                    if (fighters[i].IsDead || fighters[i].entity == null)
                    {
                        continue;
                    }
                    Vector3 pos = Instance.battlePlayerPoint[fighters[i].PositionId - 1];
                    // The lerp start is indexed by i, matching the start set in OnStateBegin.
                    pos = Vector3.Lerp(position[i], pos, (Time.time - StateBeginTime) / readyTime);

                    RaycastHit hit;
                    // Casts down up to 10 units from 2 units above the lerped point with the given
                    // layer mask, so the fighter follows the ground height. With no hit, it keeps
                    // the lerped height.
                    if (Physics.Raycast(new Ray(pos + Vector3.up * 2f, Vector3.down), out hit, 10f, 13))
                    {
                        fighters[i].entity.SetPosition(pos.x, hit.point.y, pos.z);
                    }
                    else
                    {
                        fighters[i].entity.SetPosition(pos.x, pos.y, pos.z);
                    }
                }
                return false;
            }

            /// <summary>
            /// The back flag returns to selection without the fight reset. Otherwise, run effects
            /// are turned off on every player fighter, dead or alive, before the fight starts.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    Instance.BackToSelectFighter(false);
                    return new BattleStateSelect();
                }

                for (int i = 0; i < fighters.Count; ++i)
                {
                    fighters[i].DisableRunEffect();
                }
                return new BattleStateBattle();
            }

        }
        
        public class BattleStateBattle : BattleStateBase
        {
            /// <summary>
            /// Drives the fight's scene side around the LogicBattle built in OnStateBegin.
            /// </summary>
            private LJSingleBattle single;
            /// <summary>
            /// Set in EndBattle, where both WIN and TIMEEND count as a win.
            /// </summary>
            bool isWin = false;
            /// <summary>
            /// Once set, Update stops ticking the fight and only plays out the ending.
            /// </summary>
            bool isEnd = false;
            /// <summary>
            /// Set by the reply to the fight-end query.
            /// </summary>
            private bool isGetMsg = false;
            /// <summary>
            /// Builds the logic battle from the shared seeded random and adds every fighter of both
            /// teams as FIRST entries, with the player side flagged true. It then enables both item
            /// buttons, hands the drops to the logic battle, and wraps everything in an
            /// LJSingleBattle.
            /// </summary>
            public override void OnStateBegin()
            {
                isEnd = false;
                StateBeginTime = Time.time;
                LogicBattle battle = new LogicBattle(LogicBattleTool.BattleType.NORMAL, Instance.random, BattleTool.Instance);
                for (int i = 0; i < Instance.teams[0].Fighters.Count; ++i)
                {
                    battle.AddFighter(Instance.teams[0].Fighters[i].LogicFighterDate, true, LogicBattleTool.AddFighterType.FIRST);
                    Instance.teams[0].Fighters[i].OnFightBegin();
                }
                for (int i = 0; i < Instance.teams[1].Fighters.Count; ++i)
                {
                    battle.AddFighter(Instance.teams[1].Fighters[i].LogicFighterDate, false, LogicBattleTool.AddFighterType.FIRST);
                    Instance.teams[1].Fighters[i].OnFightBegin();
                }
                battle.SetItem(Instance.Item1, Instance.Item2);
                LJUIDataFight.Instance.SetItemInit(0, Instance.Item1);
                LJUIDataFight.Instance.SetItemInit(1, Instance.Item2);
                LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Enable);
                LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Enable);
                LJUIDataFight.Instance.SetFightStart();
                battle.SetDropItem(Instance.battleItemDrops);
                single = new LJSingleBattle(battle, Instance.teams[0].Fighters, Instance.teams[1].Fighters, Instance.battlePoint);

            }
            /// <summary>
            /// The back flag leads to a full reset through BackToSelectFighter(true). Otherwise
            /// each fighter's fight is ended, the player team from last to first, then the single
            /// battle, and both item buttons are disabled. A win passes through the drop-box pause;
            /// anything else goes to Lose.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    Instance.BackToSelectFighter(true);
                    return new BattleStateSelect();
                }
                LJUIDataFight.Instance.SetFightEnd();
                for (int i = Instance.teams[0].Fighters.Count - 1; i >= 0; --i)
                {
                    Instance.teams[0].Fighters[i].OnFightEnd();
                }
                for (int i = 0; i < Instance.teams[1].Fighters.Count; ++i)
                {
                    Instance.teams[1].Fighters[i].OnFightEnd();
                }
                single.OnBattleEnd();
                LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Disbale);
                LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Disbale);
                if (isWin)
                {
                    return new BattleStateWinDropBox();
                }
                else
                {
                    return new BattleStateLose();
                }
            }

            /// <summary>
            /// After EndBattle, the ending keeps updating each frame; the state waits for the
            /// fight-end reply and then for the single battle's actions to finish. Before that, the
            /// back flag ends the state at once, and otherwise the fight is ticked. Any result
            /// other than NONE records the fight and calls EndBattle, but the state only ends on a
            /// later frame.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (isEnd)
                {
                    if (isGetMsg)
                    {
                        single.UpdateBattleEnd();
                        return single.IsBattleActionEnd();
                    }
                    else
                    {
                        single.UpdateBattleEnd();
                        return false;
                    }
                }
                if (LJUIHelperFight.Instance.BackToSelectFighter)
                {
                    return true;
                }
                LogicBattleTool.BattleResult  win = single.Update();
                if (win != LogicBattleTool.BattleResult.NONE)
                {
                    single.GetAttackDemage(ref Instance.heroDemage, ref Instance.monsterDemage);
                    Instance.playerSkillInput.Add(single.PlayerInput);
                    Instance.autoBattleInput.Add(single.AutoBattle);
                    Instance.playerClickItemInput.Add(single.PlayerClickItem);
                    Instance.playerClickDropItemInput.Add(single.PlayerClickDropItem);
                    // A slot counts as used when the logic battle's item no longer matches the
                    // starting one, with an empty slot read as 0. For example, if Item1 is 1001
                    // and the battle's Item1 is now null, 0 differs from 1001 and Item1Used is
                    // set.
                    int Item1 = single.Battle.Item1 == null ? 0 : single.Battle.Item1.Id;
                    int Item2 = single.Battle.Item2 == null ? 0 : single.Battle.Item2.Id;
                    if (Instance.Item1 != Item1)
                    {
                        Instance.Item1Used = true;
                    }
                    if (Instance.Item2 != Item2)
                    {
                        Instance.Item2Used = true;
                    }
                    EndBattle(win);
                }
                return false;
            }

            /// <summary>
            /// Reply to the fight-end query. On a win, the drops, the challenger list and the
            /// last-win flag go to the expedition UI data, and last-win is true when the current
            /// mission is 15. Any reply of the right type, win or loss, lets Update finish.
            /// </summary>
            void OnGetMsg(LJData data)
            {
                LJDtExpedition expeditonData = data as LJDtExpedition;
                if (expeditonData != null)
                {
                    if (isWin)
                    {
                        LJUIDataExpedition.Instance.DropGoods = expeditonData.Drops;
                        LJUIDataExpedition.Instance.Challengers = expeditonData.Challengers;
                        LJUIDataExpedition.Instance.IsLastWin = Instance.battledata.CurrentMission == 15;
                    }
                    isGetMsg = true;
                }
            }
            /// <summary>
            /// Marks the end and closes the logic battle. It then starts the single battle's ending
            /// wait, sends the fight-end query built by OnEndBattle, and resets the recorded
            /// inputs.
            /// </summary>
            private void EndBattle(BattleResult win)
            {
                isEnd = true;
                isWin = win == LogicBattleTool.BattleResult.WIN || win == LogicBattleTool.BattleResult.TIMEEND;
                single.Battle.OnBattleEnd();
                single.OnBattleEndWait();
                LJDtExpedition.QPExpeditionFightEnd param = new LJDtExpedition.QPExpeditionFightEnd();
                Instance.OnEndBattle(param, win);
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton, OnGetMsg, new LJDtQueryParam[] { param }));
                Instance.OnEndBattleInit();
            }
        }

        /// <summary>
        /// Holds for one second after a win before the win screen appears.
        /// </summary>
        public class BattleStateWinDropBox : BattleStateBase
        {
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                return Time.time - StateBeginTime > 1;
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateWin();
            }
        }

        public class BattleStateWin : BattleStateBase
        {
            bool isEnd = false;
            /// <summary>
            /// Reports a completed event with the mission number and shows the win panel.
            /// </summary>
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                //胜利打点
                LJTalkingDataShareSdkScript.Instance.OnCompleted("ExpeditionBattle" + Instance.battledata.CurrentMission.ToString());
                UpsightSDK.Instance.OnMissionComplete(LJFightType.ExpeditionFight, "win", Instance.battledata.CurrentMission

                    );
                LJMsgUIShow.MsgArg param = new LJMsgUIShow.MsgArg();
                param.IsModel = false;
                param.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExpeditionWin,param));
            }
            /// <summary>
            /// Keeps updating the fighters' end state until the UI calls BattleSelectFighter.
            /// </summary>
            public override bool OnStateUpdate()
            {
                UpdateDead();
                return isEnd;
            }

            /// <summary>
            /// Destroys all fighters so that the next selection can rebuild the teams.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                Instance.DestroyFighter();
                return new BattleStateSelect();
            }

            public void OnBattleSelectFighter()
            {
                isEnd = true;
            }
        }
        /// <summary>
        /// Shown after a loss; it waits for the UI before returning to selection.
        /// </summary>
        public class BattleStateLose : BattleStateBase
        {
            bool isEnd = false;
            /// <summary>
            /// Greys the main camera, which Select undoes on entry. It then reports a failure event
            /// with the mission number and shows the lose panel.
            /// </summary>
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                if (Camera.main != null)
                {
                    Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }
                LJTalkingDataShareSdkScript.Instance.OnFaild("ExpeditionBattle" + Instance.battledata.CurrentMission.ToString(), string.Empty);
                UpsightSDK.Instance.OnMissionComplete(LJFightType.ExpeditionFight, "lose", Instance.battledata.CurrentMission

                    );
                LJMsgUIShow.MsgArg param = new LJMsgUIShow.MsgArg();
                param.IsModel = false;
                param.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIEXpeditionLose,param));
            }
            public override bool OnStateUpdate()
            {
                UpdateDead();
                return isEnd;
            }

            /// <summary>
            /// Destroys all fighters so that the next selection can rebuild the teams.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                Instance.DestroyFighter();
                return new BattleStateSelect();
            }

            public void OnBattleSelectFighter()
            {
                isEnd = true;
            }
        }
        #endregion
    }
}
