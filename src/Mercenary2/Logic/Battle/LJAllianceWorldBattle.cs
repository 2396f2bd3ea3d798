/*
 * Runs one stage of an alliance trial fight as a chain of nested states that all reach the battle
 * through the static BattleStateBase.Instance, which the constructor sets. OnLoadTabData picks the
 * challenger and defender heroes for the current stage, sorts them by stand position and loads the
 * scene. OnSceneLoaded then builds the spawn and battle points, the LogicBattle and one LJFighter
 * per hero. Update drives the current state: when OnStateUpdate returns true, OnStateEnd yields
 * the next state, which is begun at once, and a null state halts the chain. The order is loading,
 * entry walk, battle, then a win or lose pose; in a live AllianceWorldFight the battle state
 * returns null, and the reply passed to EndBattle picks the win or lose state instead.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Character.Mercenary;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// 联盟试炼
    /// </summary>
    public class LJAllianceWorldBattle : LJBattle
    {
        /// <summary>
        /// Base of every stage state. Update calls OnStateUpdate each frame; once it returns true,
        /// OnStateEnd is called once and the state it returns, if not null, gets OnStateBegin
        /// before its first update.
        /// </summary>
        public abstract class BattleStateBase
        {
            /// <summary>
            /// Every state uses this to reach the running battle. The battle's constructor
            /// overwrites it, so the states act on whichever battle was constructed most recently.
            /// </summary>
            public static LJAllianceWorldBattle Instance;

            /// <summary>
            /// 该状态进入后所经过的时间
            /// </summary>
            protected float StateBeginTime;

            /// <summary>
            /// Called once when the state becomes current. Each state below stamps StateBeginTime
            /// with Time.time here, so the elapsed time is Time.time minus that stamp.
            /// </summary>
            public abstract void OnStateBegin();

            /// <summary>
            /// Returns true when the state is finished and should hand over; false keeps it current
            /// for another frame.
            /// </summary>
            public abstract bool OnStateUpdate();

            /// <summary>
            /// Returns the next state, or null to stop the chain until something assigns
            /// battleState directly, as EndBattle does.
            /// </summary>
            public abstract BattleStateBase OnStateEnd();
        }

        /// <summary>
        /// 战斗准备（进入战斗场景）状态
        /// </summary>
        public class BattleStateLoading : BattleStateBase
        {
            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                // Waits for both the scene load flag and every fighter's model object. With no
                // fighters the second check passes, so only the scene load gates the hand-over.
                if (Instance.SceneLoad && Instance.IsAllFighterLoadOver())
                {
                    return true;
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                Instance.levelLoading.SetProgress(1.0f);

                return new BattleStateBattleReady();
            }
        }

        /// <summary>
        /// 战斗准备（英雄入场动画）状态
        /// </summary>
        public class BattleStateBattleReady : BattleStateBase
        {
            /// <summary>
            /// Seconds the entry walk lasts. OnStateBegin replaces the default of 1 with a time
            /// derived from the first player's walk distance.
            /// </summary>
            private float readyTime = 1.0f;
            /// <summary>
            /// Walk speed in units per second, used to turn the first player's path length into
            /// readyTime.
            /// </summary>
            private static float readySpeed = 5.0f;

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;

                for (int i = 0; i < Instance.players.Count; i++)
                {
                    // Dead fighters and fighters without an entity are left where they are.
                    if (Instance.players[i].IsDead || Instance.players[i].entity == null)
                    {
                        continue;
                    }

                    // The spawn point follows list index i, which OnBattleDataQueried sorted by
                    // stand position. The facing target is read with PositionId - 1, so PositionId
                    // 1 reads playerBattlePoint[0].
                    Instance.players[i].entity.SetPosition(Instance.playerBornPoint[i].x, Instance.playerBornPoint[i].y, Instance.playerBornPoint[i].z);
                    Vector3 pos = Instance.playerBattlePoint[Instance.players[i].PositionId - 1] - Instance.playerBornPoint[i];
                    // The born-to-station vector is normalized so that SetForward receives only a
                    // direction.
                    pos = pos.normalized;
                    Instance.players[i].entity.SetForward(pos.x, pos.y, pos.z);

                    Instance.players[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);

                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null)
                    {
                        continue;
                    }

                    // Enemies are placed and turned the same way, using the right-side spawn and
                    // battle points.
                    Instance.enemys[i].entity.SetPosition(Instance.enemyBornPoint[i].x, Instance.enemyBornPoint[i].y, Instance.enemyBornPoint[i].z);
                    Vector3 pos = Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1] - Instance.enemyBornPoint[i];
                    pos = pos.normalized;
                    Instance.enemys[i].entity.SetForward(pos.x, pos.y, pos.z);

                    Instance.enemys[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }

                // Only player 0's distance sets the duration, so every fighter walks for the same
                // time and fighters with longer paths move faster. Example: a 10-unit path at
                // readySpeed 5 gives readyTime 2 seconds. An empty players list makes index 0
                // throw here.
                Vector3 station = Instance.playerBattlePoint[Instance.players[0].PositionId - 1];
                readyTime = (station - Instance.playerBornPoint[0]).magnitude / readySpeed;
            }

            public override bool OnStateUpdate()
            {
                // Once readyTime has passed, each living fighter is set exactly onto its battle
                // point and true hands over to the battle state. The lerp below therefore never
                // has to reach t = 1 itself.
                if (Time.time - StateBeginTime > readyTime)
                {
                    for (int i = 0; i < Instance.players.Count; i++)
                    {
                        if (Instance.players[i].IsDead || Instance.players[i].entity == null)
                        {
                            continue;
                        }

                        Vector3 station = Instance.playerBattlePoint[Instance.players[i].PositionId - 1];
                        Instance.players[i].entity.SetPosition(station.x, station.y, station.z);

                    }

                    for (int i = 0; i < Instance.enemys.Count; i++)
                    {
                        if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null)
                        {
                            continue;
                        }

                        Vector3 station = Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1];
                        Instance.enemys[i].entity.SetPosition(station.x, station.y, station.z);
                    }

                    return true;
                }

                for (int i = 0; i < Instance.players.Count; i++)
                {
                    if (Instance.players[i].IsDead || Instance.players[i].entity == null)
                    {
                        continue;
                    }

                    Vector3 station = Instance.playerBattlePoint[Instance.players[i].PositionId - 1];

                    // t runs from 0 toward 1 over readyTime, and here the start point is indexed
                    // by PositionId - 1 rather than by i. Example: 1 second into a 2-second walk,
                    // t is 0.5, which gives the midpoint.
                    station = Vector3.Lerp(Instance.playerBornPoint[Instance.players[i].PositionId - 1], station, (Time.time - StateBeginTime) / readyTime);

                    RaycastHit rayHit;
                    // Casts down from 5 units above the lerped point for up to 20 units against
                    // layer mask 8192, so the fighter follows the ground height. With no hit, the
                    // lerped height is kept.
                    if (Physics.Raycast(new Ray(station + (Vector3.up * 5.0f), Vector3.down), out rayHit, 20f, 8192) == true)
                    {
                        Instance.players[i].entity.SetPosition(station.x, rayHit.point.y, station.z);
                    }
                    else
                    {
                        Instance.players[i].entity.SetPosition(station.x, station.y, station.z);
                    }
                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null)
                    {
                        continue;
                    }

                    Vector3 station = Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1];

                    station = Vector3.Lerp(Instance.enemyBornPoint[Instance.enemys[i].PositionId - 1], station, (Time.time - StateBeginTime) / readyTime);

                    RaycastHit rayHit;
                    // Enemies use a shorter probe than players: it starts 2 units above the point
                    // and reaches 10 units, with the same layer mask.
                    if (Physics.Raycast(new Ray(station + (Vector3.up * 2.0f), Vector3.down), out rayHit, 10f, 8192) == true)
                    {
                        Instance.enemys[i].entity.SetPosition(station.x, rayHit.point.y, station.z);
                    }
                    else
                    {
                        Instance.enemys[i].entity.SetPosition(station.x, station.y, station.z);
                    }
                }

                // Fighters are still walking, so the state stays current.
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateBattle();
            }
        }

        /// <summary>
        /// 战斗状态
        /// </summary>
        public class BattleStateBattle : BattleStateBase
        {
            /// <summary>
            /// Runs the frame-by-frame fight between the fighters that OnSceneLoaded already built.
            /// </summary>
            private LJSingleBattle singleBattle;

            /// <summary>
            /// isEnd latches once the logic battle reports a result. isWin records which way it
            /// went, for the replay branch of OnStateEnd.
            /// </summary>
            private bool isWin;
            private bool isEnd;
            
            /// <summary>
            /// The last result from singleBattle.Update; its default value means the fight is still
            /// running.
            /// </summary>
            private LogicBattleTool.BattleResult result;

            public override void OnStateBegin()
            {
                LJUIUtils.Instance.EnableUI();

                StateBeginTime = Time.time;

                //禁用动作
                GameObject battleCamera = GameObject.Find("BattleCamera");
                // Switches off the camera's intro animation and sets up LJBhvKeepFollow with the
                // camera's rotation and a point 20 units straight ahead. This relies on
                // BattleCamera carrying both an Animator and an LJBhvKeepFollow.
                if (battleCamera != null)
                {
                    Animator cameraAnim = battleCamera.GetComponent<Animator>();
                    cameraAnim.enabled = false;

                    Vector3 pos = battleCamera.transform.TransformPoint(Vector3.forward * 20);
                    Quaternion rot = battleCamera.transform.rotation;
                    LJBhvKeepFollow follow = battleCamera.GetComponent<LJBhvKeepFollow>();
                    follow.InitForArena(pos, rot);
                }

                // OnFightBegin is called on every fighter, without a dead check, before the
                // LJSingleBattle is built over the same lists.
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    Instance.players[i].OnFightBegin();
                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    Instance.enemys[i].OnFightBegin();
                }

                singleBattle = new LJSingleBattle(Instance.logicBattle, Instance.players, Instance.enemys, Instance.battlePoint);
                // In replays, the stored record for the current stage is handed to singleBattle.
                // Stage 1 takes OperateMsg1 and any other stage number takes OperateMsg2.
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
                {
                    if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
                    {
                        singleBattle.FighteEndBase = LJUIDataAllianceBattle.Instance.allianceBattleInfo.OperateMsg1;
                    }
                    else
                    {
                        singleBattle.FighteEndBase = LJUIDataAllianceBattle.Instance.allianceBattleInfo.OperateMsg2;
                    }
                }
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
                {
                    // A replay with no stored record falls back to auto battle; a replay with a
                    // record has auto battle switched off.
                    singleBattle.Battle.SetAutoBattle(singleBattle.FighteEndBase == null ? true : false);
                }
            }

            public override bool OnStateUpdate()
            {
                // After a result, the state keeps ticking the end sequence. It finishes only once
                // singleBattle reports that its end actions are done.
                if (isEnd)
                {
                    singleBattle.UpdateBattleEnd();
                    return singleBattle.IsBattleActionEnd();
                }

                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldAutoReplayFight)
                {
                    // Replays apply the playback step before each logic update.
                    singleBattle.PlayBackOption();
                }

                result = singleBattle.Update();

                // Any non-default result other than WIN, such as LOSE or TIMEEND, counts as a
                // loss. Returning false on the deciding frame lets the isEnd branch run the end
                // sequence from the next frame on.
                if (result == LogicBattleTool.BattleResult.WIN)
                {
                    isEnd = true;
                    isWin = true;
                    singleBattle.Battle.OnBattleEnd();
                    return false;
                }
                else if (result != default(LogicBattleTool.BattleResult))
                {
                    isEnd = true;
                    isWin = false;

                    singleBattle.Battle.OnBattleEnd();
                    return false;
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Fighters are told the fight is over before the single battle ends and damage is
                // collected.
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    Instance.players[i].OnFightEnd();
                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    Instance.enemys[i].OnFightEnd();
                }

                singleBattle.OnBattleEnd();

                // Damage totals are read after singleBattle.OnBattleEnd has run.
                GetTotleDemage();
                // Clears the stored skill and auto inputs first. This stage's input is then
                // appended, so the report carries exactly one entry per list.
                Instance.playerSkillInput.Clear();
                Instance.autoBattleInput.Clear();

                // A live fight sends its report as a query and returns null, which freezes the
                // chain; EndBattle, passed as the callback, later installs the win or lose state.
                // Replays skip the query and pick the next state from isWin.
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldFight)
                {
                    Instance.playerSkillInput.Add(singleBattle.PlayerInput);
                    Instance.autoBattleInput.Add(singleBattle.AutoBattle);

                    LJDtAllianceBattle.QPAllianceBattleFightEnd param = new LJDtAllianceBattle.QPAllianceBattleFightEnd();
                    Instance.OnEndBattle(param, result);
                    // Refresh is set only after OnEndBattle has filled in the report.
                    param.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, Instance.EndBattle, param));

                    LJUIHelperFight.Instance.FighteEndBase = param.FighteEndBase;

                    return null;
                }
                else
                {
                    // Clears every recorded input list and both item flags before the closing pose
                    // starts.
                    Instance.EndBattleInit();
                    if (isWin)
                    {
                        return new BattleStateWin();
                    }
                    else
                    {
                        return new BattleStateLose();
                    }
                }
            }

            private void GetTotleDemage()
            {
                // GetAttackDemage fills the two shared damage lists through ref. Each entry is
                // then copied into the UI data under its list index, challengers first.
                singleBattle.GetAttackDemage(ref Instance.heroDemage, ref Instance.monsterDemage);
                for (int i = 0; i < Instance.heroDemage.Count; i++)
                {
                    LJUIDataFight.Instance.SetChallengerHeroDamage(i, Instance.heroDemage[i]);
                }

                for (int i = 0; i < Instance.monsterDemage.Count; i++)
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, Instance.monsterDemage[i]);
                }
            }
        }

        /// <summary>
        /// 胜利状态
        /// </summary>
        public class BattleStateWin : BattleStateBase
        {
            /// <summary>
            /// 胜利动画播放时间
            /// </summary>
            private const float victoryTime = 3.0f;

            public override void OnStateBegin()
            {
                // Only living players pose: the Victory layer plays the victory clip and the Stand
                // layer plays the stand clip.
                StateBeginTime = Time.time;

                for (int i = 0; i < Instance.players.Count; i++)
                {
                    if (!Instance.players[i].IsDead)
                    {
                        Instance.players[i].PlayAnimation("victory", 1, 1.0f, (int)FighterAnimationLayer.Victory);
                        Instance.players[i].PlayAnimation("stand", 2, 1.0f, (int)FighterAnimationLayer.Stand);
                    }
                }

                // winSound is kept on the battle so that DestroyResource can unload it. Playback
                // starts only from the load callback.
                Instance.winSound = new LJSound();
                Instance.winSound.Load(171004, OnLoadWinSound);
            }

            public override bool OnStateUpdate()
            {
                // The state ends on time alone, once 3 seconds have passed since OnStateBegin.
                if (Time.time - StateBeginTime > victoryTime)
                {
                    return true;
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Live fights report completion to the analytics services and open the result
                // panel. Replays close the fight panel instead: after stage 1 the helper moves to
                // stage 2 and requests the replay again, and after stage 2 it ends with
                // FightAgain.
                if (LJUIHelperFight.Instance.FightType != LJFightType.AllianceWorldAutoReplayFight)
                {
                    LJTalkingDataShareSdkScript.Instance.OnCompleted("AllianceWorldBattle");

                    UpsightSDK.Instance.OnMissionComplete(LJFightType.AllianceWorldFight, "win", 1, false);

                    LJMsgUIShow.MsgArg uiArg = new LJMsgUIShow.MsgArg();
                    uiArg.IsModel = false;
                    uiArg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(UI.LJUIGlobal.IdAllianceBattleResult, uiArg));
                }
                else
                {
                    LJUIUtils.Instance.HidePanel(UI.LJUIGlobal.IdAllianceBattleFight);

                    if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
                    {
                        LJUIHelperFight.Instance.AllianceFightStageNum = 2;
                        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.AllianceWorldReplayAgin);
                    }
                    else
                    {
                        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                    }
                }

                // Returning null stops the state chain, and Update does nothing further.
                return null;
            }
            private void OnLoadWinSound()
            {
                // Runs as the load callback, so the sound plays as soon as it is ready.
                Instance.winSound.Play();
            }
        }

        /// <summary>
        /// 失败状态
        /// </summary>
        public class BattleStateLose : BattleStateBase
        {
            /// <summary>
            /// 战败动画播放时间
            /// </summary>
            private const float loseTime = 3.0f;

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;

                // The grayscale effect is added only when a main camera exists.
                if (Camera.main != null)
                {
                    Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }

                //让敌人原地庆祝
                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    // Only living enemies celebrate, using the same two layers as the players' win
                    // pose.
                    if (!Instance.enemys[i].IsDead)
                    {
                        Instance.enemys[i].PlayAnimation("victory", 1, 1.0f, (int)FighterAnimationLayer.Victory);
                        Instance.enemys[i].PlayAnimation("stand", 2, 1.0f, (int)FighterAnimationLayer.Stand);
                    }
                }
            }

            public override bool OnStateUpdate()
            {
                if (Time.time - StateBeginTime > loseTime)
                {
                    return true;
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // The ending is the same as in the win state, including the hand-off from stage 1
                // to stage 2 in replays.
                if (LJUIHelperFight.Instance.FightType != LJFightType.AllianceWorldAutoReplayFight)
                {
                    LJTalkingDataShareSdkScript.Instance.OnCompleted("AllianceWorldBattle");

                    UpsightSDK.Instance.OnMissionComplete(LJFightType.AllianceWorldFight, "win", 1, false);

                    LJMsgUIShow.MsgArg uiArg = new LJMsgUIShow.MsgArg();
                    uiArg.IsModel = false;
                    uiArg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(UI.LJUIGlobal.IdAllianceBattleResult, uiArg));
                }
                else
                {
                    LJUIUtils.Instance.HidePanel(UI.LJUIGlobal.IdAllianceBattleFight);

                    if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
                    {
                        LJUIHelperFight.Instance.AllianceFightStageNum = 2;
                        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.AllianceWorldReplayAgin);
                    }
                    else
                    {
                        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Created in OnSceneLoaded after the points are laid out; the battle state hands it to
        /// LJSingleBattle.
        /// </summary>
        private LogicBattle logicBattle;

        /// <summary>
        /// The Node2 transform; battle points are laid out from its position and its forward and
        /// right axes.
        /// </summary>
        private Transform battlePoint;

        /// <summary>
        /// Hero data for the current stage, sorted by StandPosition, whose order decides spawn
        /// point and logic fighter index.
        /// </summary>
        private List<LJDtHero> playerHeros = new List<LJDtHero>();
        private List<LJDtHero> enemyHeros = new List<LJDtHero>();
        /// <summary>
        /// players[i] wraps logicBattle.LeftFighters[i] and matches playerHeros[i]; enemys pairs
        /// with the right side in the same way.
        /// </summary>
        private List<LJFighter> players = new List<LJFighter>();
        private List<LJFighter> enemys = new List<LJFighter>();

        /// <summary>
        /// Starts at loading. It is null after a state returns null and before EndBattle replaces
        /// it.
        /// </summary>
        private BattleStateBase battleState = new BattleStateLoading();

        /// <summary>
        /// Each list holds five points once OnSceneLoaded has run. Born points come from the scene
        /// objects Left1 to Left5 and Right1 to Right5; battle points are computed from Node2.
        /// </summary>
        private List<Vector3> playerBornPoint = new List<Vector3>();
        private List<Vector3> enemyBornPoint = new List<Vector3>();
        private List<Vector3> playerBattlePoint = new List<Vector3>();
        private List<Vector3> enemyBattlePoint = new List<Vector3>();

        private LJSound winSound;

        /// <summary>
        /// Passed as-is to every LJFighter, enemies included.
        /// </summary>
        private bool isAttacker = true;

        /// <summary>
        /// Filled through ref by GetTotleDemage, indexed by fighter order.
        /// </summary>
        private List<int> heroDemage = new List<int>();
        private List<int> monsterDemage = new List<int>();

        public LJAllianceWorldBattle()
        {
            // Makes this battle the one that every state class acts on.
            BattleStateBase.Instance = this;
        }

        /// <summary>
        /// 数据加载完成
        /// </summary>
        protected override void OnLoadTabData()
        {
            // Tab data completion goes straight into hero setup with no data argument, which
            // OnBattleDataQueried does not read.
            OnBattleDataQueried(null);
        }

        private void OnBattleDataQueried(LJData data)
        {
            // Without alliance battle info, nothing is set up and no scene load starts, so
            // OnSceneLoaded is never reached.
            if (LJUIDataAllianceBattle.Instance.allianceBattleInfo == null)
            {
                return;
            }

            // The battle's random sequence is seeded from CharRank.
            random = new LogicBattleTool.Math.Random(LJUIDataAllianceBattle.Instance.CharRank);
            playerHeros.Clear();
            enemyHeros.Clear();

            // Stage 1 uses the lists ending in 1; any other stage number uses the lists ending in
            // 2.
            List<LJDtHero> challengerHeros = LJUIHelperFight.Instance.AllianceFightStageNum == 1 ? LJUIDataAllianceBattle.Instance.allianceBattleInfo.ChallengerHeros1 : LJUIDataAllianceBattle.Instance.allianceBattleInfo.ChallengerHeros2;
            List<LJDtHero> accepterHeros = LJUIHelperFight.Instance.AllianceFightStageNum == 1 ? LJUIDataAllianceBattle.Instance.allianceBattleInfo.DefendHeros1 : LJUIDataAllianceBattle.Instance.allianceBattleInfo.DefendHeros2;

            for (int i = 0; i < challengerHeros.Count; i++)
            {
                playerHeros.Add(challengerHeros[i]);
            }

            for (int i = 0; i < accepterHeros.Count; i++)
            {
                enemyHeros.Add(accepterHeros[i]);
            }

            // Bubble sort by ascending StandPosition. Equal positions keep their order because
            // only a strictly greater value swaps. Example: positions 3, 1, 2 become 1, 2, 3.
            for (int i = 0; i < enemyHeros.Count - 1; i++)
            {
                for (int j = 0; j < enemyHeros.Count - i - 1; j++)
                {
                    if (enemyHeros[j].StandPosition > enemyHeros[j + 1].StandPosition)
                    {
                        LJDtHero temp = enemyHeros[j];
                        enemyHeros[j] = enemyHeros[j + 1];
                        enemyHeros[j + 1] = temp;
                    }
                }
            }

            // Players are sorted the same way, which fixes each one's born point and its
            // LeftFighters index.
            for (int i = 0; i < playerHeros.Count - 1; i++)
            {
                for (int j = 0; j < playerHeros.Count - i - 1; j++)
                {
                    if (playerHeros[j].StandPosition > playerHeros[j + 1].StandPosition)
                    {
                        LJDtHero temp = playerHeros[j];
                        playerHeros[j] = playerHeros[j + 1];
                        playerHeros[j + 1] = temp;
                    }
                }
            }

            // Loads scene 201 with OnSceneLoaded as its completion callback.
            scene.Load(201, OnSceneLoaded);
        }

        /// <summary>
        /// 场景加载完成
        /// </summary>
        protected void OnSceneLoaded()
        {
            // Marks the scene ready for the loading state's check.
            sceneLoad = true;

            //呼出战斗的UI
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = false;
            arg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(UI.LJUIGlobal.IdAllianceBattleFight, arg));
            //添加伤害显示功能
            Camera.main.gameObject.AddComponent<LJDemageShower>();
            Camera.main.gameObject.AddComponent<LJTimeStopManager>();
            battlePoint = GameObject.Find("Node2").transform;

            // Each battle point starts 2.5 units behind Node2 along its forward axis, then is
            // offset by the slot's x along right and y along forward. Example: slot (1, 2) lands
            // at Node2 + right*1 - forward*0.5.
            for (int i = 0; i < 5; i++)
            {
                playerBornPoint.Add(GameObject.Find(string.Format("Left{0}", i + 1)).transform.position);
                playerBattlePoint.Add(battlePoint.position - battlePoint.forward * 5f * 0.5f + battlePoint.right
            * (float)LogicBattleTool.BattleTool.Instance.LeftPostion[i].x + battlePoint.forward * (float)LogicBattleTool.BattleTool.Instance.LeftPostion[i].y);
            }
            // Enemy points use the same layout with the RightPostion slots.
            for (int i = 0; i < 5; i++)
            {
                enemyBornPoint.Add(GameObject.Find(string.Format("Right{0}", i + 1)).transform.position);
                enemyBattlePoint.Add(battlePoint.position - battlePoint.forward * 5f * 0.5f + battlePoint.right
            * (float)LogicBattleTool.BattleTool.Instance.RightPostion[i].x + battlePoint.forward * (float)LogicBattleTool.BattleTool.Instance.RightPostion[i].y);
            }

            logicBattle = new LogicBattle(LogicBattleTool.BattleType.AllianceWorld, random, LogicBattleTool.BattleTool.Instance);

            // Heroes are added in sorted order, and LJFighter i wraps LeftFighters[i]; more than
            // five heroes would overrun the five born points. Each fighter starts at its born
            // point, and IsPlayer is set true on both sides.
            for (int i = 0; i < playerHeros.Count; i++)
            {
                logicBattle.AddFighter(LJBattle.Instance.LoadFighter(playerHeros[i]), true, LogicBattleTool.AddFighterType.FIRST);
                players.Add(new LJFighter(logicBattle.LeftFighters[i], playerHeros[i].Tab.ModelResId, i, isAttacker));
                players[i].StandPosition = playerHeros[i].StandPosition;
                players[i].OnFightBegin();
                players[i].entity.SetPosition(playerBornPoint[i].x, playerBornPoint[i].y, playerBornPoint[i].z);
                players[i].TabId = playerHeros[i].Tab.Id;
                players[i].DeadVoiceId = playerHeros[i].Tab.DieVoice;
                players[i].IsPlayer = true;
                AllFighter.Add(players[i]);
            }

            for (int i = 0; i < enemyHeros.Count; i++)
            {
                logicBattle.AddFighter(LJBattle.Instance.LoadFighter(enemyHeros[i]), false, LogicBattleTool.AddFighterType.FIRST);
                enemys.Add(new LJFighter(logicBattle.RightFighters[i], enemyHeros[i].Tab.ModelResId, i, isAttacker));
                enemys[i].StandPosition = enemyHeros[i].StandPosition;
                enemys[i].OnFightBegin();
                enemys[i].entity.SetPosition(enemyBornPoint[i].x, enemyBornPoint[i].y, enemyBornPoint[i].z);
                enemys[i].TabId = enemyHeros[i].Tab.Id;
                enemys[i].DeadVoiceId = enemyHeros[i].Tab.DieVoice;
                enemys[i].IsPlayer = true;
                AllFighter.Add(enemys[i]);
            }

            // The left side's items are set to 0 and 0, while the right side gets the defender
            // items read below.
            logicBattle.SetItem(0, 0);

            int tabId1 = 0;
            int tabId2 = 0;
            // Defender items are looked up under string keys derived from the stage: stage 1 reads
            // "0" and "1", and stage 2 reads "2" and "3". A missing key or a null dictionary
            // leaves 0.
            int rankNum = LJUIHelperFight.Instance.AllianceFightStageNum - 1;
            if (LJUIDataAllianceBattle.Instance.allianceBattleInfo.DenfendItems != null)
            {
                if (LJUIDataAllianceBattle.Instance.allianceBattleInfo.DenfendItems.ContainsKey((rankNum * 2).ToString()))
                {
                    tabId1 = LJUIDataAllianceBattle.Instance.allianceBattleInfo.DenfendItems[(rankNum * 2).ToString()];
                }
                if (LJUIDataAllianceBattle.Instance.allianceBattleInfo.DenfendItems.ContainsKey((rankNum * 2 + 1).ToString()))
                {
                    tabId2 = LJUIDataAllianceBattle.Instance.allianceBattleInfo.DenfendItems[(rankNum * 2 + 1).ToString()];
                }
            }

            logicBattle.SetRightItem(tabId1, tabId2);
        }

        /// <summary>
        /// 判断所有的英雄是否加载完毕
        /// </summary>
        private bool IsAllFighterLoadOver()
        {
            // Every entry is checked, and any null fighter, entity or model object makes the
            // result false. Empty lists give true.
            bool isLoaded = true;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i] == null ||
                    players[i].entity == null ||
                    players[i].entity.GameObj == null)
                {

                    isLoaded = false;
                }
            }

            for (int i = 0; i < enemys.Count; i++)
            {
                if (enemys[i] == null ||
                    enemys[i].entity == null ||
                    enemys[i].entity.GameObj == null)
                {

                    isLoaded = false;
                }
            }
            return isLoaded;
        }

        public override void Update()
        {
            // The base update runs first, then at most one state transition happens per frame.
            base.Update();

            if (battleState == null)
            {
                return;
            }

            if (battleState.OnStateUpdate())
            {
                // The next state begins in the same frame that the old one ends.
                battleState = battleState.OnStateEnd();

                if (battleState != null)
                {
                    battleState.OnStateBegin();
                }
            }
        }

        /// <summary>
        /// Builds the end-of-fight report: one LJFighterInfo per non-summoned fighter, a rank
        /// derived from the result, and copies of every recorded input.
        /// </summary>
        private void OnEndBattle(LJDtAllianceBattle.QPAllianceBattleFightEnd param, LogicBattleTool.BattleResult win)
        {
            int liveNum = 0;
            param.FighteEndBase = new LJFighteEndBase();
            param.FighteEndBase.Challenger = new List<LJFighterInfo>();
            param.FighteEndBase.Accepter = new List<LJFighterInfo>();
            for (int i = 0; i < players.Count; i++)
            {
                // Summoned fighters, those with SummonMaster set, are left out of the report on
                // both sides.
                if (players[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                LJFighterInfo info = new LJFighterInfo();
                info.CurHealth = players[i].LogicFighterDate.Hp;
                info.CurEnergy = players[i].LogicFighterDate.Ep;
                info.IsReborn = players[i].LogicFighterDate.IsRebirth;
                info.Index = players[i].LogicFighterDate.OrgIndex;
                info.Id = players[i].TabId;
                if (players[i].IsDead)
                {
                    liveNum++;
                }
                param.FighteEndBase.Challenger.Add(info);
            }
            for (int i = 0; i < enemys.Count; i++)
            {
                if (enemys[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                LJFighterInfo info = new LJFighterInfo();
                info.CurHealth = enemys[i].LogicFighterDate.Hp;
                info.CurEnergy = enemys[i].LogicFighterDate.Ep;
                info.IsReborn = enemys[i].LogicFighterDate.IsRebirth;
                info.Index = enemys[i].LogicFighterDate.OrgIndex;
                info.Id = enemys[i].TabId;
                param.FighteEndBase.Accepter.Add(info);
            }
            // WIN maps to Three, TIMEEND to Timeout and LOSE to None; any other result leaves
            // WarRank at its default.
            if (win == LogicBattleTool.BattleResult.WIN)
            {
                param.FighteEndBase.WarRank = LJWarRankEnum.Three;
            }
            else if (win == LogicBattleTool.BattleResult.TIMEEND)
            {
                param.FighteEndBase.WarRank = LJWarRankEnum.Timeout;
            }
            else if (win == LogicBattleTool.BattleResult.LOSE)
            {
                param.FighteEndBase.WarRank = LJWarRankEnum.None;
            }

            // Each recorded skill-input map becomes a list of LJFireSkillInput built from its key
            // and value pairs, in the same order as the recorded stages.
            List<List<LJFireSkillInput>> skillInput = new List<List<LJFireSkillInput>>();
            for (int i = 0; i < playerSkillInput.Count; i++)
            {
                skillInput.Add(new List<LJFireSkillInput>());
                foreach (var temp in playerSkillInput[i])
                {
                    skillInput[i].Add(new LJFireSkillInput(temp.Key, temp.Value));
                }
            }

            // Auto-battle inputs are copied element by element into new lists.
            List<List<ushort>> autoBattle = new List<List<ushort>>();
            for (int i = 0; i < autoBattleInput.Count; i++)
            {
                autoBattle.Add(new List<ushort>());
                for (int j = 0; j < autoBattleInput[i].Count; j++)
                {
                    autoBattle[i].Add(autoBattleInput[i][j]);
                }
            }

            List<Dictionary<ushort, int>> changeOut = new List<Dictionary<ushort, int>>();
            List<Dictionary<ushort, int>> changeIn = new List<Dictionary<ushort, int>>();
            // ChangeIn is walked with ChangeOut's count, so playerClickChangeFighterIn must hold
            // at least as many entries as playerClickChangeFighterOut.
            for (int i = 0; i < playerClickChangeFighterOut.Count; i++)
            {
                changeOut.Add(new Dictionary<ushort, int>());
                foreach (var temp in playerClickChangeFighterOut[i])
                {
                    changeOut[i].Add(temp.Key, temp.Value);
                }

                changeIn.Add(new Dictionary<ushort, int>());
                foreach (var temp in playerClickChangeFighterIn[i])
                {
                    changeIn[i].Add(temp.Key, temp.Value);
                }
            }

            param.FighteEndBase.FireSkillInfo = skillInput;
            param.FighteEndBase.AutoBattleInfo = autoBattle;
            // Only the outer lists are new here, and the dictionaries inside are the recorded
            // ones. Clearing the recorded outer lists in EndBattleInit therefore leaves the
            // report's lists intact.
            param.FighteEndBase.ClickItemInput = new List<Dictionary<ushort, int>>(playerClickItemInput);
            param.FighteEndBase.ClickDropItemInput = new List<Dictionary<ushort, int>>(playerClickDropItemInput);
            param.FighteEndBase.ChangeOut = changeOut;
            param.FighteEndBase.ChangeIn = changeIn;
            param.FighteEndBase.UsePos1 = Item1Used;
            param.FighteEndBase.UsePos2 = Item2Used;
        }

        public void EndBattle(LJData data)
        {
            if (data is LJDtAllianceBattle)
            {
                // Only an LJDtAllianceBattle reply is acted on; any other data leaves the chain
                // stopped. Success gives the win state and every other result gives the lose
                // state. The new state is begun here because Update begins only states returned
                // from OnStateEnd.
                LJDtAllianceBattle eventData = data as LJDtAllianceBattle;
                EndBattleInit();
                if (eventData.WarResult == LJWarResult.Success)
                {
                    battleState = new BattleStateWin();
                }
                else
                {
                    battleState = new BattleStateLose();
                }

                // 开始结束场景
                if (battleState != null)
                {
                    battleState.OnStateBegin();
                }
            }
        }

        public void EndBattleInit()
        {
            // Resets both item-used flags and every per-fight input record. It runs before any win
            // or lose state starts.
            Item1Used = false;
            Item2Used = false;
            playerSkillInput.Clear();
            autoBattleInput.Clear();

            playerClickItemInput.Clear();

            playerClickDropItemInput.Clear();

            playerClickChangeFighterOut.Clear();
            playerClickChangeFighterIn.Clear();
        }

        public override void DestroyResource()
        {
            base.DestroyResource();
            // Destroys every fighter and empties both lists. The win sound is unloaded only if the
            // win state ever created it.
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Destroy();
                players[i] = null;
            }

            for (int i = 0; i < enemys.Count; i++)
            {
                enemys[i].Destroy();
                enemys[i] = null;
            }

            players.Clear();
            enemys.Clear();

            if (winSound != null)
            {
                winSound.Unload(false);
            }
        }
    }
}
