/*
 * Runs an arena battle as a chain of states. It first queries fight data that matches the current
 * fight type, seeds the battle's random generator from that record, orders both hero lists by
 * stand position and loads the scene. It then builds the logic battle and one fighter view per
 * hero. Each frame Update asks the current state whether it is done; when it is, that state's
 * OnStateEnd returns the next state, which begins at once, giving loading, ready, battle, then win
 * or lose, after which null stops the chain. The nested states reach this battle only through the
 * static Instance set in the constructor, and they read and write its fighter, point and damage
 * lists directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using LogicBattleTool;
using LogicBattleTool.Math;
using Cymevel.Mercenary2.Effect;
using Object = System.Object;
using Random = LogicBattleTool.Math.Random;


namespace Cymevel.Mercenary2.Logic.Battle
{
    public class LJPVPBattle : LJBattle
    {
        /// <summary>
        /// Contract for every state, driven by LJPVPBattle.Update: OnStateBegin runs once when the
        /// state becomes current, OnStateUpdate runs each frame until it returns true, then
        /// OnStateEnd runs once and its return value becomes the next state; returning null ends
        /// the chain.
        /// </summary>
        public abstract class BattleStateBase
        {
            /// <summary>
            /// Shared by every state instance and assigned in the LJPVPBattle constructor, so
            /// states always act on the most recently constructed battle.
            /// </summary>
            public static LJPVPBattle Instance;//作为参数传给子状态类，类似监听器的回调函数

            /// <summary>
            /// Time.time captured in OnStateBegin; the timed states measure elapsed seconds against
            /// it.
            /// </summary>
            protected float StateBeginTime;

            public abstract void OnStateBegin();

            public abstract bool OnStateUpdate();

            public abstract BattleStateBase OnStateEnd();
        }

        public class BattleStateLoading : BattleStateBase
        {
            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                // Loading is done only once the scene callback has set the scene flag and every
                // fighter on both sides has an entity with a game object.
                if (Instance.SceneLoad && Instance.IsAllFighterLoadOver())
                {
                    return true;
                }
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Forces the loading bar to full before the ready phase takes over.
                Instance.levelLoading.SetProgress(1.0f);
                return new BattleStateBattleReady();
            }
        }

        public class BattleStateBattleReady : BattleStateBase
        {
            /// <summary>
            /// The 1-second default is replaced in OnStateBegin by the time the run takes.
            /// </summary>
            private float readyTime = 1.0f;
            /// <summary>
            /// Run speed in world units per second, used to turn the walk distance into a duration.
            /// </summary>
            private static float readySpeed = 5f;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                // Each living fighter is put at the born point for its list index, turned toward
                // the battle point chosen by its 1-based PositionId (hence the -1), and starts the
                // run animation.
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    if (Instance.players[i].IsDead || Instance.players[i].entity == null) continue;

                    Instance.players[i].entity.SetPosition(Instance.playerBornPoint[i].x, Instance.playerBornPoint[i].y, Instance.playerBornPoint[i].z);
                    Vector3 forward = (Instance.playerBattlePoint[Instance.players[i].PositionId - 1] - Instance.playerBornPoint[i]);
                    forward = forward.normalized;
                    Instance.players[i].entity.SetForward(forward.x, forward.y, forward.z);

                    Instance.players[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null) continue;

                    Instance.enemys[i].entity.SetPosition(Instance.enemyBornPoint[i].x, Instance.enemyBornPoint[i].y, Instance.enemyBornPoint[i].z);
                    Vector3 forward = (Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1] - Instance.enemyBornPoint[i]);
                    forward = forward.normalized;
                    Instance.enemys[i].entity.SetForward(forward.x, forward.y, forward.z);

                    Instance.enemys[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }

                // One duration for everyone, taken from the first player's path: a distance of 10
                // at speed 5 gives readyTime 2 seconds, so fighters with longer paths cover them
                // faster within the same time.
                Vector3 distance = Instance.playerBattlePoint[Instance.players[0].PositionId - 1] - Instance.playerBornPoint[0];
                readyTime = distance.magnitude / readySpeed;
            }

            public override bool OnStateUpdate()
            {
                // When the run time has passed, every living fighter is snapped to its exact
                // battle point. This drops any height taken from the ground raycast, and the state
                // then reports done.
                if (Time.time - this.StateBeginTime > readyTime)
                {
                    for (int i = 0; i < Instance.players.Count; i++)
                    {
                        if (Instance.players[i].IsDead || Instance.players[i].entity == null) continue;

                        Vector3 point = Instance.playerBattlePoint[Instance.players[i].PositionId - 1];
                        Instance.players[i].entity.SetPosition(point.x, point.y, point.z);
                    }

                    for (int i = 0; i < Instance.enemys.Count; i++)
                    {
                        if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null) continue;

                        Vector3 point = Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1];
                        Instance.enemys[i].entity.SetPosition(point.x, point.y, point.z);
                    }

                    return true;
                }

                // During the run, each position is interpolated with t = elapsed / readyTime, so 1
                // second into a 2-second run gives t = 0.5, the midpoint between born point and
                // battle point.
                Vector3 point1, point2;
                RaycastHit hitInfo;
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    if (Instance.players[i].IsDead || Instance.players[i].entity == null) continue;

                    point1 = Instance.playerBattlePoint[Instance.players[i].PositionId - 1];
                    point2 = Vector3.Lerp(Instance.playerBornPoint[Instance.players[i].PositionId - 1], point1, (Time.time - this.StateBeginTime) / readyTime);
                    // Casts down from 5 units above the interpolated point, over at most 20 units,
                    // against layer mask 8192, so the fighter's height follows the hit surface;
                    // without a hit the interpolated height is kept. Enemies use a 2-unit start
                    // and a 10-unit length.
                    if (Physics.Raycast(point2 + Vector3.up * 5f, Vector3.down, out hitInfo, 20f, 8192))
                    {
                        Instance.players[i].entity.SetPosition(point2.x, hitInfo.point.y, point2.z);
                    }
                    else
                    {
                        Instance.players[i].entity.SetPosition(point2.x, point2.y, point2.z);
                    }
                }

                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    if (Instance.enemys[i].IsDead || Instance.enemys[i].entity == null) continue;

                    point1 = Instance.enemyBattlePoint[Instance.enemys[i].PositionId - 1];
                    point2 = Vector3.Lerp(Instance.enemyBornPoint[Instance.enemys[i].PositionId - 1], point1, (Time.time - this.StateBeginTime) / readyTime);
                    if (Physics.Raycast(point2 + Vector3.up * 2f, Vector3.down, out hitInfo, 10f, 8192))
                    {
                        Instance.enemys[i].entity.SetPosition(point2.x, hitInfo.point.y, point2.z);
                    }
                    else
                    {
                        Instance.enemys[i].entity.SetPosition(point2.x, point2.y, point2.z);
                    }
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateBattle();
            }
        }

        public class BattleStateBattle : BattleStateBase
        {
            /// <summary>
            /// Runs the per-frame combat; it is created in OnStateBegin after every fighter has
            /// started fighting.
            /// </summary>
            private LJSingleBattle singleBattle;
            private bool isWin;
            /// <summary>
            /// Once set, updates no longer ask for a result and only play out end-of-battle
            /// actions.
            /// </summary>
            private bool isEnd;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                // If the camera exists, its Animator is switched off so it stops driving the
                // transform. The follow behaviour then gets the point 20 units ahead of the camera
                // and its current rotation.
                GameObject battleCamera = GameObject.Find("BattleCamera");
                if (battleCamera != null)
                {
                    Animator animator = battleCamera.GetComponent<Animator>();
                    animator.enabled = false;
                    Vector3 pos = battleCamera.transform.TransformPoint(Vector3.forward * 20);
                    Quaternion rotation = battleCamera.transform.rotation;
                    LJBhvKeepFollow follow = battleCamera.GetComponent<LJBhvKeepFollow>();
                    follow.InitForArena(pos, rotation);
                }

                int i;
                // OnFightBegin is called on every fighter here, and it was also called once when
                // the fighters were created in OnSceneLoaded.
                for (i = 0; i < Instance.players.Count; i++)
                {
                    Instance.players[i].OnFightBegin();
                }
                for (i = 0; i < Instance.enemys.Count; i++)
                {
                    Instance.enemys[i].OnFightBegin();
                }
                singleBattle = new LJSingleBattle(Instance.logicBattle, Instance.players, Instance.enemys, Instance.battlePoint);
            }

            public override bool OnStateUpdate()
            {
                // After a result is known, the end phase keeps updating until its actions finish;
                // only then does the state report done.
                if (isEnd)
                {
                    this.singleBattle.UpdateBattleEnd();
                    return (this.singleBattle.IsBattleActionEnd());
                }
                // The default BattleResult value means the fight is still running, WIN means
                // victory, and any other non-default value counts as a loss. Both ending paths
                // notify the battle once and return false, so the next frame takes the end branch.
                BattleResult result = singleBattle.Update();
                if (result == BattleResult.WIN)
                {
                    isEnd = true;
                    isWin = true;
                    this.singleBattle.Battle.OnBattleEnd();
                    return false;
                }
                if (result != default(BattleResult))
                {
                    isEnd = true;
                    isWin = false;
                    this.singleBattle.Battle.OnBattleEnd();
                    return false;
                }
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Fighters are told the fight is over before the single battle is closed. This
                // battle's player input and auto-battle setting are appended to the battle's input
                // lists, and the damage totals go to the UI data before the next state is chosen.
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    Instance.players[i].OnFightEnd();
                }
                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    Instance.enemys[i].OnFightEnd();
                }

                this.singleBattle.OnBattleEnd();
                Instance.playerSkillInput.Add(this.singleBattle.PlayerInput);
                Instance.autoBattleInput.Add(this.singleBattle.AutoBattle);
                GetTotleDemage();
                // The win flag is stored on the fight helper before the result state is created.
                LJUIHelperFight.Instance.IsTestFightWin = isWin;
                if (isWin)
                {
                    return new BattleStateWin();
                }
                else
                {
                    return new BattleStateLose();
                }
            }

            private void GetTotleDemage()
            {
                // GetAttackDemage fills both lists by reference. Entry i is then sent as
                // challenger slot i for heroDemage and defender slot i for monsterDemage, whatever
                // isAttacker is.
                this.singleBattle.GetAttackDemage(ref Instance.heroDemage, ref Instance.monsterDemage);
                for (int i = 0; i < Instance.heroDemage.Count; i ++ )
                {
                    LJUIDataFight.Instance.SetChallengerHeroDamage(i, Instance.heroDemage[i]);
                }
                for (int i = 0; i < Instance.monsterDemage.Count; i ++ )
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, Instance.monsterDemage[i]);
                }

            }
        }

        public class BattleStateWin : BattleStateBase
        {
            /// <summary>
            /// Seconds the victory pose is held before the result screen opens.
            /// </summary>
            private const float victoryTime = 3f;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                // Living players play the victory clip on one animation layer and the stand clip
                // on another, so both are active together.
                for (int i = 0; i < Instance.players.Count; i++)
                {
                    if (Instance.players[i].IsDead == false)
                    {
                        Instance.players[i].PlayAnimation("victory", 1, 1.0f, FighterAnimationLayer.BattleVictory);

                        Instance.players[i].PlayAnimation("stand", 2, 1.0f, FighterAnimationLayer.Stand);
                    }
                }
                // The sound is kept on the battle so DestroyResource can unload it; it plays from
                // the load callback, not here.
                Instance.winSound = new LJSound();
                Instance.winSound.Load(171004, OnLoadWinSound);
            }

            public override bool OnStateUpdate()
            {
                if (Time.time - this.StateBeginTime > victoryTime)
                    return true;
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Reports the completed PVP fight to the analytics services, then asks the UI to
                // show the arena result non-modally without auto-closing; returning null ends the
                // state chain.
                LJTalkingDataShareSdkScript.Instance.OnCompleted("Pvp");
                UpsightSDK.Instance.OnMissionComplete(LJFightType.PvpFight, "win", 1, false);
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIArenaFightResult, arg));
                return null;
            }

            private void OnLoadWinSound()
            {
                Instance.winSound.Play();
            }
        }

        public class BattleStateLose : BattleStateBase
        {
            private const float loseTime = 3;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                // On a loss the main camera, if one exists, gets a grayscale effect, and the
                // surviving enemies play victory and stand on separate layers.
                if (UnityEngine.Camera.main != null)
                {
                    UnityEngine.Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }
                for (int i = 0; i < Instance.enemys.Count; i++)
                {
                    if (Instance.enemys[i].IsDead == false)
                    {
                        Instance.enemys[i].PlayAnimation("victory", 1, 1.0f, FighterAnimationLayer.BattleVictory);
                        Instance.enemys[i].PlayAnimation("stand", 2, 1.0f, FighterAnimationLayer.Stand);
                    }
                }
            }

            public override bool OnStateUpdate()
            {
                if (Time.time - this.StateBeginTime > loseTime)
                    return true;
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Reports the failed fight and opens the same result screen with the same
                // arguments as a win, then ends the state chain.
                LJTalkingDataShareSdkScript.Instance.OnFaild("pvp", string.Empty);
                UpsightSDK.Instance.OnMissionComplete(LJFightType.PvpFight, "lose", 1, false);
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIArenaFightResult, arg));
                return null;
            }
        }




        #region 字段
        //战斗相关
        private LogicBattle logicBattle;

        /// <summary>
        /// The scene node named "Node2"; its position and axes anchor the battle point layout and
        /// it is passed to the single battle.
        /// </summary>
        private Transform battlePoint;

        private LJSound winSound;

        //未来要加载数据的人物
        private List<LJDtHero> playerHeros = new List<LJDtHero>();
        /// <summary>
        /// Hero data from the query, sorted by StandPosition; index i here matches fighter index i
        /// in players and enemys.
        /// </summary>
        private List<LJDtHero> enemyHeros = new List<LJDtHero>();//对战地方
        //战斗人物
        private List<LJFighter> players = new List<LJFighter>();
        /// <summary>
        /// Fighter views built in the same order as the hero lists; that list index also selects
        /// the born point.
        /// </summary>
        private List<LJFighter> enemys = new List<LJFighter>();

        //战斗状态
        private BattleStateBase battleState = new BattleStateLoading();



        //战斗点
        private List<Vector3> playerBornPoint = new List<Vector3>();
        /// <summary>
        /// Born points come from the scene objects Left1–Left5 and Right1–Right5, and battle points
        /// are computed from battlePoint, five per side, filled in OnSceneLoaded.
        /// </summary>
        private List<Vector3> enemyBornPoint = new List<Vector3>();
        private List<Vector3> playerBattlePoint = new List<Vector3>();
        private List<Vector3> enemyBattlePoint = new List<Vector3>();

        /// <summary>
        /// Passed to every fighter view. It stays true except in a regular arena record whose
        /// challenger is not the local character.
        /// </summary>
        private bool isAttacker = true;

        //统计战斗数据
        private List<int> heroDemage = new List<int>();
        /// <summary>
        /// Per-fighter damage totals filled by the single battle when the fight ends.
        /// </summary>
        private List<int> monsterDemage = new List<int>();
        #endregion


        /// <summary>
        /// Rebinds the shared state Instance to this battle before any state runs.
        /// </summary>
        public LJPVPBattle()
        {
            BattleStateBase.Instance = this;
        }

        /// <summary>
        /// Chooses the data query from the fight type. Peaked and peaked-replay fights share one
        /// query, peaked viewing has its own, PVP test and test replay share one, and any other
        /// type falls through to the regular arena query; each reply arrives in
        /// OnBattleDataQueried.
        /// </summary>
        protected override void OnLoadTabData()
        {
            if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight || LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnBattleDataQueried,
                        new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
            }
            else if(LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                           new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnBattleDataQueried,
                               new LJDtPeakedNessArena.OPPeakedViewWarRecord()));
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpTestFight || LJUIHelperFight.Instance.FightType == LJFightType.PvpTestReplayFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, OnBattleDataQueried,
                        new LJDtTestArena.QPTestArena()));
            }
            else
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtArena, OnBattleDataQueried,
                        new LJDtArena.QPArenaBase()));
            }
        }

        /// <summary>
        /// Branches on the runtime type of the returned data. Each handled branch seeds random from
        /// the record, fills and sorts both hero lists, and loads scene 201 with OnSceneLoaded as
        /// the callback; data of any other type is ignored.
        /// </summary>
        protected void OnBattleDataQueried(LJData data)
        {
            if (data is LJDtArena)
            {
                LJDtArena arena = (data as LJDtArena);
                if (arena != null)
                {
                    // The battle's random generator is seeded from the fight record's seed field.
                    int seed = arena.ArenFightInfo.RecordInfo.RandomSpeed;
                    random = new Random(seed);
                    
                    // The local player is the attacker only when the record's challenger id equals
                    // the local character id.
                    isAttacker = (arena.ArenFightInfo.RecordInfo.ChalengerId == PlayerMeCharId);

                    // Clearing first keeps a repeated reply from appending heroes twice.
                    playerHeros.Clear();
                    enemyHeros.Clear();
                    for (int i = 0; i < arena.ArenFightInfo.ChallengerHeros.Count; i++)
                    {
                        playerHeros.Add(arena.ArenFightInfo.ChallengerHeros[i]);
                    }
                    for (int i = 0; i < arena.ArenFightInfo.DefendHeros.Count; i++)
                    {
                        enemyHeros.Add(arena.ArenFightInfo.DefendHeros[i]);
                    }
                    SortHeroList();
                    scene.Load(201, OnSceneLoaded);
                }
            }
            else if (data is LJDtPeakedNessArena)
            {
                LJDtPeakedNessArena peaked = (data as LJDtPeakedNessArena);
                if (peaked != null)
                {
                    // FightStageNum is 1-based and converted to a 0–2 index, so 1 gives 0 and 4 is
                    // rejected. A rejected stage, missing fight data or missing team returns
                    // before the scene is loaded.
                    int fightStage = LJUIHelperFight.Instance.FightStageNum - 1;
                    if (fightStage < 0 || fightStage >= 3)
                        return;
                    if (peaked.mPeakedArenaFight == null)
                        return;

                    LJChallgeTeamMember team = peaked.mPeakedArenaFight.GetChallges(fightStage);

                    if (team == null)
                        return;


                    int seed = team.RandomSeed;
                    random = new Random(seed);
                    isAttacker = true;

                    playerHeros.Clear();
                    enemyHeros.Clear();

                    List<LJDtHero> me = team.chaMapHero;
                    List<LJDtHero> defend = team.defMapHero;
                    for (int i = 0; i < me.Count; i++)
                    {
                        playerHeros.Add(me[i]);
                    }
                    for (int i = 0; i < defend.Count; i++)
                    {
                        enemyHeros.Add(defend[i]);
                    }
                    SortHeroList();
                    scene.Load(201, OnSceneLoaded);
                }
            }
            else if(data is LJDtTestArena)
            {
                LJDtTestArena arena = (data as LJDtTestArena);
                int seed = arena.ArenaFightInfo.RecordInfo.RandomSpeed;
                random = new Random(seed);
                isAttacker = true;
               
                // These lists are the record's own lists, not copies, so the sort below reorders
                // the record's data in place.
                playerHeros = arena.ArenaFightInfo.ChallengerHeros;
                enemyHeros = arena.ArenaFightInfo.DefendHeros;
                SortHeroList();

                scene.Load(201, OnSceneLoaded);
            }
        }

        /// <summary>
        /// Bubble sort of each list by ascending StandPosition, swapping neighbours only when
        /// strictly greater so equal positions keep their order. For example, positions [3, 1, 2]
        /// become [1, 2, 3] after the first pass; a list of zero or one entries is untouched.
        /// </summary>
        private void SortHeroList()
        {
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
        }

        /// <summary>
        /// Sets the scene flag the loading state waits on, shows the arena fight UI, and attaches
        /// the damage-number and time-stop components to the main camera.
        /// </summary>
        protected void OnSceneLoaded()
        {
            sceneLoad = true;
            //场景加载完毕，显示战斗界面
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = false;
            arg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIArenaFight, arg));

            //挂载伤害数字显示
            UnityEngine.Camera.main.gameObject.AddComponent<LJDemageShower>();
            UnityEngine.Camera.main.gameObject.AddComponent<LJTimeStopManager>();

            battlePoint = GameObject.Find("Node2").transform;
            //战斗点位
            for (short i = 0; i < 5; i++)
            {
                playerBornPoint.Add(GameObject.Find(string.Format("Left{0}", i+1)).transform.position);
                playerBattlePoint.Add(battlePoint.position - battlePoint.forward * 5 * 0.5f + battlePoint.right * (float)BattleTool.Instance.LeftPostion[i].x + battlePoint.forward * (float)BattleTool.Instance.LeftPostion[i].y);
            }
            for (short i = 0; i < 5; i++)
            {
                enemyBornPoint.Add(GameObject.Find(string.Format("Right{0}", i+1)).transform.position);
                enemyBattlePoint.Add(battlePoint.position - battlePoint.forward * 5 * 0.5f + battlePoint.right * (float)BattleTool.Instance.RightPostion[i].x + battlePoint.forward * (float)BattleTool.Instance.RightPostion[i].y);
            }

            //逻辑战斗
            logicBattle = new LogicBattle(BattleType.PVP, random, BattleTool.Instance);

            //加载战斗人物
            for (short i = 0; i < playerHeros.Count; i++)
            {
                logicBattle.AddFighter(LJBattle.Instance.LoadFighter(playerHeros[i]), true, AddFighterType.FIRST);
                players.Add(new LJFighter(logicBattle.LeftFighters[i], playerHeros[i].Tab.ModelResId, i, isAttacker));
                players[i].StandPosition = playerHeros[i].StandPosition;
                players[i].OnFightBegin();
                players[i].entity.SetPosition(playerBornPoint[i].x, playerBornPoint[i].y, playerBornPoint[i].z);
                players[i].TabId = playerHeros[i].Tab.Id;
                players[i].DeadVoiceId = playerHeros[i].Tab.DieVoice;
                players[i].IsPlayer = true;
                AllFighter.Add(players[i]);
            }

            // Enemies follow the same steps on the right side, wrapping RightFighters[i] and using
            // the right-hand born points.
            for (short i = 0; i < enemyHeros.Count; i++)
            {
                logicBattle.AddFighter(LJBattle.Instance.LoadFighter(enemyHeros[i]), false, AddFighterType.FIRST);
                enemys.Add(new LJFighter(logicBattle.RightFighters[i], enemyHeros[i].Tab.ModelResId, i, isAttacker));
                enemys[i].StandPosition = enemyHeros[i].StandPosition;
                enemys[i].OnFightBegin();
                enemys[i].entity.SetPosition(enemyBornPoint[i].x, enemyBornPoint[i].y, enemyBornPoint[i].z);
                enemys[i].TabId = enemyHeros[i].Tab.Id;
                enemys[i].DeadVoiceId = enemyHeros[i].Tab.DieVoice;
                enemys[i].IsPlayer = true;
                AllFighter.Add(enemys[i]);
            }


            logicBattle.SetItem(0, 0);
        }

        /// <summary>
        /// Returns true only when every fighter on both sides has a non-null view, entity and game
        /// object; two empty lists also give true.
        /// </summary>
        private bool IsAllFighterLoadOver()
        {
            bool load = true;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i]==null||players[i].entity == null ||players[i].entity.GameObj == null)
                {
                    load = false;
                }
            }
            for (int i = 0; i < enemys.Count; i++)
            {
                if (enemys[i] == null || enemys[i].entity == null || enemys[i].entity.GameObj == null)
                {
                    load= false;
                }
            }

            return load;
        }


        /// <summary>
        /// Base update runs first. When the current state reports done, its OnStateEnd result
        /// becomes current and begins in the same frame, and a null result stops all further state
        /// updates.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (battleState == null) return;
            if (battleState.OnStateUpdate())
            {
                battleState = battleState.OnStateEnd();

                if (battleState != null)
                {
                    battleState.OnStateBegin();
                }
            }
        }

        private void OnEndBattle(LJData data)
        {
            if (data is LJDtArena)
            {
            }
        }

        /// <summary>
        /// Destroys every fighter view and nulls its slot before clearing both lists, then unloads
        /// the win sound if the win state ever created it.
        /// </summary>
        public override void DestroyResource()
        {
            base.DestroyResource();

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

            if (winSound != null) winSound.Unload(false);
        }

    }
}
