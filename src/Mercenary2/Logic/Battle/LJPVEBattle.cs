/*
 * Runs the client side of a PVE-style mission. It asks the data layer for the player's and the
 * mission's battle data, and turns the reply into heroes sorted by stand position, monster waves
 * and drop assignments. Once every hero is prepared it loads the scene, and Update then drives a
 * chain of nested state objects. Each state is polled through OnStateUpdate; when that returns
 * true, OnStateEnd yields the next state and OnStateBegin starts it. The flow is Loading, Move,
 * BattleReady and Battle, with Collect and Wait between waves, ending in Win or Lose. The states
 * reach the battle through the static BattleStateBase.Instance and share its teams list, where
 * index 0 is the player team and index n is wave n.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Load;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Resource;
using Cymevel.Mercenary2.Skill;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using LogicBattleTool;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Covers PVE, activity, alliance, tutorial and maze fights. The end-of-fight branches switch
    /// on LJUIHelperFight.Instance.FightType, and the maze branches cast Instance to
    /// LJDungeonsBattle, so that fight type needs that subclass.
    /// </summary>
    public class LJPVEBattle : LJBattle
    {
        /// <summary>
        /// Base of every battle state. Update calls OnStateUpdate each frame. On true, OnStateEnd
        /// returns the successor and OnStateBegin is called on it before its first update. A null
        /// successor stops the chain.
        /// </summary>
        public abstract class BattleStateBase
        {
            /// <summary>
            /// Shared by all states and set in the LJPVEBattle constructor, so states always act on
            /// the most recently constructed battle.
            /// </summary>
            public static LJPVEBattle Instance;
            /// <summary>
            /// Time.time when the state began; states measure their delays as Time.time -
            /// StateBeginTime. A state that never sets it keeps 0.
            /// </summary>
            protected float StateBeginTime = 0.0f;

            public abstract void OnStateBegin();
            public abstract bool OnStateUpdate();
            public abstract BattleStateBase OnStateEnd();

            protected BattleStateBase()
            {
            }

            /// <summary>
            /// Runs the end-of-fight update for every fighter in every team, skipping null teams,
            /// null fighter lists and null slots. It then updates the summons and destroys and
            /// removes each summon whose fade has finished.
            /// </summary>
            protected void UpdateDead() {
                for (int i = 0; i < Instance.teams.Count; i++ )
                {
                    if (Instance.teams[i] == null || Instance.teams[i].Fighters==null)
                        continue;
                    for (int j = 0; j < Instance.teams[i].Fighters.Count; j++)
                    {
                        if (Instance.teams[i].Fighters[j] != null)
                        {
                            Instance.teams[i].Fighters[j].UpdateBattleEnd();
                        }
                    }
                }
                //更新召唤兽
                for (int i = Instance.summonFighters.Count - 1; i >= 0;i--) {
                    // The summon loop walks from the back, so RemoveAt never shifts a summon that
                    // has not been visited yet.
                    Instance.summonFighters[i].UpdateBattleEnd();
                    if (Instance.summonFighters[i].IsFadeOver()) {
                        Instance.summonFighters[i].Destroy();
                        Instance.summonFighters.RemoveAt(i);
                    }
                }
            }
        }

        


        /// <summary>
        /// First state: waits until the scene and every fighter model have finished loading.
        /// </summary>
        public class BattleStateLoading : LJPVEBattle.BattleStateBase
        {
            public BattleStateLoading()
            {
                
            }

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                // Both checks are needed. SceneLoad only turns true in OnSceneLoaded, and before
                // that teams is empty, so IsAllFighterLoadOver alone would already return true.
                if (Instance.SceneLoad && Instance.IsAllFighterLoadOver())
                {
                    return true;
                }
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Puts every wave's monsters on their battle points and starts the player team's
                // birth before the first walk.
                Instance.OnAllFightersLoadOver();
                return new BattleStateMove();
            }
        }

        /// <summary>
        /// Walks the player team toward the next battle point. In a boss mission it also plays the
        /// camera clip and the boss sound, pauses the walk between mPauseTime and mRestartTime, and
        /// plays the boss birth animation once mfDelayTime has passed.
        /// </summary>
        public class BattleStateMove : LJPVEBattle.BattleStateBase
        {
            /// <summary>
            /// Seconds after which mfAppear is set in a boss mission; until then the state cannot
            /// end, even if the team has already stopped.
            /// </summary>
            private float mAppearTime = 5.0f;
            private bool mfAppear = false;
            /// <summary>
            /// True while the birth animation is still to be played; non-boss missions clear it at
            /// begin, so it never plays there.
            /// </summary>
            private bool mbDisplay = true;
            private float mfDelayTime = 2f;
            private float mPauseTime = 1.5f;
            /// <summary>
            /// With mPauseTime 1.5 and mRestartTime 4, a boss-mission walk moves for 1.5 s, holds
            /// for 2.5 s, then resumes.
            /// </summary>
            private float mRestartTime = 4f;
            private LJBhvKeepFollow _follow = null;
            private bool isBossBattle = false;
            private LJSound bossSound;

            public BattleStateMove()
            {
            }

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                // Only player teams get movement enabled; monster teams stay where
                // OnAllFightersLoadOver placed them.
                foreach(LJBattleTeam team in Instance.teams){
                    if (team.IsPlayer) 
                    {
                        team.EnableTeamMove();
                    }
                }
                //镜头拉近动画
                LJDtMissionTab missionTab = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                // IsBoss selects the boss path here, and the same flag is read again in
                // BattleReady and Battle.
                isBossBattle = missionTab.IsBoss;
                if (isBossBattle)
                {
                    if (Instance.mAnimator != null)
                    {
                        Instance.mAnimator.Play("boss_001");
                    }

                    // The boss sound comes from the monster row whose id is the mission's first
                    // monster group id. If the table has no such row, no sound is loaded.
                    int iMonsterGroupId = missionTab.MonsterGroupID[0];
                    LJDtMonsterTab monsterTab = Instance.monsterCfg.GetTab(iMonsterGroupId) as LJDtMonsterTab;
                    if (monsterTab != null)
                    {
                        int soundId = monsterTab.BossSound;
                        bossSound = new LJSound();
                        // Play is called from the load callback, so the sound starts whenever
                        // loading finishes rather than at state begin.
                        bossSound.Load(soundId, OnBossSoundLoad);
                    }
                }
                else
                {
                    // Non-boss missions skip the appear delay and the birth animation, so the
                    // state ends as soon as the team stops moving.
                    mfAppear = true;
                    mbDisplay = false; 
                }  
            }

            private void OnBossSoundLoad()
            {
                bossSound.Play();
            }

            public override bool OnStateUpdate()
            {
                UpdateDead();
                // This block runs once, because mbDisplay is cleared inside it. With mfDelayTime
                // 2, the first fighter of teams[1] plays its birth clip on the first frame after 2
                // s.
                if (Time.time - StateBeginTime > mfDelayTime && mbDisplay == true) {    
                    Instance.teams[1].Fighters[0].PlayAnimation("birth", 1, 1.0f, FighterAnimationLayer.Skill);
                    GameObject obj = GameObject.Find("BattleCamera");
                    mbDisplay = false;
                }
                if (Time.time - StateBeginTime > mAppearTime) {
                    mfAppear = true;
                }
                foreach (LJBattleTeam team in Instance.teams)
                {
                    if (team.isEmptyTeam == true) continue;
                    if (team.IsPlayer) {
                            if (isBossBattle) {
                                // Boss-mission gating: UpdateMove is called only before 1.5 s or
                                // after 4 s since the state began. At 3 s, for example, the team
                                // does not advance.
                                if (Time.time - StateBeginTime < mPauseTime || Time.time - StateBeginTime > mRestartTime)
                                {
                                    team.UpdateMove();
                                }
                            }
                            else {
                                team.UpdateMove();
                            }
                        bool isMove = team.IsTeamMoving();
                        // Returns inside the loop at the first non-empty player team. The state
                        // ends once that team has stopped and mfAppear is set.
                        return !team.IsTeamMoving() && mfAppear;
                        
                    }
                 }
                 // Reached only when there is no non-empty player team; the state then never ends.
                 return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateBattleReady();
            }
        }

        /// <summary>
        /// Runs every living player fighter from its current spot to its slot in battlePlayerPoint
        /// for the current battle index over readyTime seconds. When the time is up, each fighter
        /// snaps to its slot.
        /// </summary>
        public class BattleStateBattleReady : LJPVEBattle.BattleStateBase
        {
            /// <summary>
            /// Run speed in units per second; readyTime is the leader's distance divided by this
            /// value.
            /// </summary>
            private static float readySpeed = 5.5f;
            private float readyTime = 1f;
            /// <summary>
            /// Start positions of the teams[0] fighters in list order, captured at begin. It is
            /// indexed in step with the sorted fighters list.
            /// </summary>
            private List<Vector3> position = new List<Vector3>();
            private List<LJFighter> fighters = new List<LJFighter>();


            public BattleStateBattleReady()
            {
            }

            public override void OnStateBegin()
            {
                LJDtMissionTab missionTab = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                StateBeginTime = Time.time;

                Vector3 firstV3 = Vector3.zero;
                bool isCheckFirst = false;
                // Records every teams[0] start position and takes firstV3 from the first fighter
                // that is alive. If every fighter is dead, firstV3 stays at Vector3.zero.
                for (int i = 0; i < Instance.teams[0].Fighters.Count; i++)
                {
                    position.Add(Instance.teams[0].Fighters[i].entity.GetPosition());
                    if (!isCheckFirst && !Instance.teams[0].Fighters[i].IsDead)
                    {
                        firstV3 = position[i];
                        isCheckFirst = true;
                    }
                }
                // Gathers the fighters of all non-empty player teams into one list.
                foreach (var team in Instance.teams)
                {
                    if (team.isEmptyTeam == true) 
                        continue;
                    if (team.IsPlayer)
                    {
                        foreach (var fighter in team.Fighters)
                        {
                            fighters.Add(fighter);
                        }
                    }
                }
                // Bubble sort by StandPosition in ascending order, so fighters[0] holds the lowest
                // stand position. Only a strict greater-than swaps, so fighters with equal
                // positions keep their order.
                for (int i = 0; i < fighters.Count - 1; i++)
                {
                    for (int j = 0; j < fighters.Count - i - 1; j++)
                    {
                        if (fighters[j].StandPosition > fighters[j + 1].StandPosition)
                        {
                            LJFighter tempFighter = fighters[j];
                            fighters[j] = fighters[j + 1];
                            fighters[j + 1] = tempFighter;
                        }
                    }
                }


                for (int i = 0; i < fighters.Count; i++)
                {
                    if(fighters[i].IsDead || fighters[i].entity==null) continue;
                    // Places the sorted fighter on the start spot with the same index, then turns
                    // it toward its slot. Dead fighters and fighters without an entity are skipped
                    // here and never move.
                    fighters[i].entity.SetPosition(position[i].x, position[i].y, position[i].z);
                    // PositionId is 1-based: PositionId 1 selects slot 0 of the current battle
                    // index.
                    Vector3 forward = Instance.battlePlayerPoint[Instance.curBattleIndex][fighters[i].PositionId - 1] - position[i];
                    forward = forward.normalized;
                    fighters[i].entity.SetForward(forward.x,forward.y,forward.z);
                    fighters[i].PlayAnimation("run", 2,1.1f, FighterAnimationLayer.Run);
                }
                // readyTime uses fighters[0]'s slot and the first living fighter's start position.
                // For example, a distance of 11 units gives 11 / 5.5 = 2 s. fighters must hold at
                // least one entry here.
                Vector3 finishV3 = Instance.battlePlayerPoint[Instance.curBattleIndex][fighters[0].PositionId - 1];
                readyTime = ((finishV3 - firstV3).magnitude) / readySpeed;

                // Non-boss missions turn the team toward a point 10.5 units (21 × 0.5) along the
                // battle point's right axis.
                if (!missionTab.IsBoss)
                {
                    Transform t1 = Instance.battlePoint[Instance.curBattleIndex];
                    Instance.teams[0].LookAtBattle(true, t1.position + t1.right * 21f * 0.5f);
                }
                // Shows wave progress as round + 1 over battleCount, for example 1/3 on the first
                // of three waves.
                LJUIDataFight.Instance.SetProgress(Instance.CurBattleRound, string.Format("{0}/{1}", Instance.CurBattleRound + 1, Instance.battleCount), missionTab.MissionType);
            }

            public override bool OnStateUpdate()
            {
                // Once readyTime has passed, every moving fighter is set exactly on its slot and
                // the state ends on this same frame.
                if(Time.time - StateBeginTime > readyTime)
                {
                    for (int i = 0; i < fighters.Count; i++)
                    {
                        if (fighters[i].IsDead || fighters[i].entity == null) continue;
                        Vector3 finishV3 = Instance.battlePlayerPoint[Instance.curBattleIndex][fighters[i].PositionId - 1];
                        fighters[i].entity.SetPosition(finishV3.x, finishV3.y, finishV3.z);
                    }
                    return true;
                }
                for (int i = 0; i < fighters.Count; i++)
                {
                    if (fighters[i].IsDead || fighters[i].entity == null) continue;
                    Vector3 finishV3 = Instance.battlePlayerPoint[Instance.curBattleIndex][fighters[i].PositionId - 1];
                    // Linear blend by elapsed fraction: at half of readyTime, each fighter is
                    // midway between its start and its slot.
                    finishV3 = Vector3.Lerp(position[i], finishV3, (Time.time - StateBeginTime) / readyTime);
                    RaycastHit hit;
                    // Casts down from 2 units above the blended point, up to 10 units, against
                    // layer mask 8192, and uses the hit height so runners follow the ground.
                    // Without a hit, the blended height is kept.
                    if (Physics.Raycast(new Ray(finishV3 + Vector3.up * 2f, Vector3.down), out hit, 10.0f, 8192))
                    {
                        fighters[i].entity.SetPosition(finishV3.x, hit.point.y, finishV3.z);
                    }else
                    {
                        fighters[i].entity.SetPosition(finishV3.x, finishV3.y, finishV3.z);
                    }
                    fighters[i].UpdateRunEffect();
                }


                return false;
            }

            /// <summary>
            /// Turns off run effects. For boss missions it also sets up the battle camera before
            /// the fight begins.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                for (int i = 0; i < fighters.Count; i++ )
                {
                    fighters[i].DisableRunEffect();
                }
                LJDtMissionTab missionTab = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                if (missionTab.IsBoss)
                {
                    // monsterId holds only the last group's monsters, so index 0 is that group's
                    // first monster.
                    Int32 iMonsterId = Instance.monsterId[0];
                    LJDtMonsterTab monsterTab = Instance.monsterCfg.GetTab(iMonsterId) as LJDtMonsterTab;
                    // Camera heights are applied only when the monster row has both PveCameraDis
                    // and PveCameraHeight filled in.
                    if (monsterTab != null && !String.IsNullOrEmpty(monsterTab.PveCameraDis) && !String.IsNullOrEmpty(monsterTab.PveCameraHeight))
                    { 
                        // PveCameraHeight must parse to at least three integers: index 0 goes to
                        // SetCameraHeight, and indexes 1 and 2 go to SetCameraParamHeight.
                        List<Int32> camerHeight = LJStringConverter.StringToList<Int32>(monsterTab.PveCameraHeight);
                        GameObject obj = GameObject.Find("BattleCamera");
                        LJBhvKeepFollow _follow = obj.GetComponent<LJBhvKeepFollow>();
                        _follow.SetCameraParamHeight(camerHeight[1], camerHeight[2]);
                        _follow.SetCameraHeight(camerHeight[0]);
                    }
                    GameObject obj2 = GameObject.Find("BattleCamera");
                    // InitForPveBoss receives the point 20 units in front of the battle camera
                    // together with the camera's current rotation.
                    Vector3 camaraPos = obj2.transform.TransformPoint(Vector3.forward * 20f);
                    Quaternion rot = obj2.transform.rotation;
                    LJBhvKeepFollow _follow2 = obj2.GetComponent<LJBhvKeepFollow>();
                    _follow2.InitForPveBoss(camaraPos, rot);
                }
                return new BattleStateBattle();
            }
        }

        /// <summary>
        /// Builds a LogicBattle for the current wave, adds the player team and the wave's monsters,
        /// and steps it each frame until it reports a result. It then waits for the end actions to
        /// finish.
        /// </summary>
        public class BattleStateBattle : LJPVEBattle.BattleStateBase
        {
            /// <summary>
            /// Wraps the logic battle with both fighter lists and the battle point. It is handed on
            /// to Collect, and from there to Wait, after a won middle wave.
            /// </summary>
            private LJSingleBattle single;
            private bool isWin;
            private bool isEnd;
            private bool isTimeEnd;

            public BattleStateBattle()
            {
            }

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                // BattleType choice: boss missions use AllianceBoss or BOSS depending on the fight
                // type. Other missions use EliteFuben when MissionType is 3, and otherwise
                // AllianceNormal or NORMAL.
                LogicBattle battle = null;

                LJDtMissionTab missionTab = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                // The whole wave setup sits in one try, so any failure is reported together with
                // the mission id.
                try
                {
                    if (missionTab.IsBoss)
                    {
                        if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                        {
                            battle = new LogicBattle(BattleType.AllianceBoss, Instance.random, BattleTool.Instance);
                        }
                        else
                        {
                            battle = new LogicBattle(BattleType.BOSS, Instance.random, BattleTool.Instance);
                        }
                    }
                    else
                    {
                        if (missionTab.MissionType == 3)
                        {
                            battle = new LogicBattle(BattleType.EliteFuben, Instance.random, BattleTool.Instance);
                        }
                        else
                        {
                            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                            {
                                battle = new LogicBattle(BattleType.AllianceNormal, Instance.random, BattleTool.Instance);
                            }
                            else
                            {
                                battle = new LogicBattle(BattleType.NORMAL, Instance.random, BattleTool.Instance);
                            }
                        }
                    }

                    Transform t1 = Instance.battlePoint[Instance.curBattleIndex];
                    if (!missionTab.IsBoss)
                        Instance.teams[0].LookAtBattle(true, t1.position + t1.right * 21f * 0.5f);

                    for (int i = 0; i < Instance.teams[0].Fighters.Count; i++)
                    {
                        //玩家战斗英雄

                        LJDtMissionTab missionTab2 = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;

                        if (missionTab2.IsBoss)
                        {
                            LJDtMonsterTeamTab monsterTeam = Instance.monsterTeamCfg.GetTab(missionTab2.MonsterGroupID[0]) as LJDtMonsterTeamTab;
                            // AddFighterType 1 is used when the battle index is 0, and 2 for every
                            // later index. Boss missions also pass the player stand position type
                            // from the first monster group.
                            battle.AddFighter(Instance.teams[0].Fighters[i].LogicFighterDate, true, (AddFighterType)(Instance.curBattleIndex == 0 ? 1 : 2), monsterTeam.PlayerStandPositionType);
                        }
                        else
                        {
                            battle.AddFighter(Instance.teams[0].Fighters[i].LogicFighterDate, true, (AddFighterType)(Instance.curBattleIndex == 0 ? 1 : 2));
                        }

                        Instance.teams[0].Fighters[i].OnFightBegin();
                    }

                    // The wave's team is at CurBattleRound + 1 because index 0 of teams is the
                    // player team.
                    for (int i = 0; i < Instance.teams[Instance.CurBattleRound + 1].Fighters.Count; i++)
                    {
                            //怪物战斗英雄
                        LJDtMissionTab missionTab3 = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                        if (missionTab3.IsBoss)
                        {
                            LJDtMonsterTeamTab monsterTeam = Instance.monsterTeamCfg.GetTab(missionTab3.MonsterGroupID[0]) as LJDtMonsterTeamTab;
                            // Empty teams are alliance waves already cleared before this session;
                            // none of their fighters are added.
                            if (Instance.teams[Instance.CurBattleRound + 1].isEmptyTeam)
                                continue;
                            battle.AddFighter(Instance.teams[Instance.CurBattleRound + 1].Fighters[i].LogicFighterDate, false, AddFighterType.FIRST, monsterTeam.StandPositionType);
                            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                            {
                                Instance.teams[Instance.CurBattleRound + 1].Fighters[i].NeedConvertToFloatHp();

                            }

                            Instance.teams[Instance.CurBattleRound + 1].Fighters[i].OnFightBegin();
                        }
                        else
                        {
                            if (Instance.teams[Instance.CurBattleRound + 1].isEmptyTeam)
                                continue;
                            battle.AddFighter(Instance.teams[Instance.CurBattleRound + 1].Fighters[i].LogicFighterDate, false, AddFighterType.FIRST);
                            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                            {
                                Instance.teams[Instance.CurBattleRound + 1].Fighters[i].NeedConvertToFloatHp();

                            }
                            Instance.teams[Instance.CurBattleRound + 1].Fighters[i].OnFightBegin();
                        }
                    }
                    // An alliance fight carries over the battle time left from the previous wave,
                    // when a positive value was stored in OnStateEnd.
                    if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight && Instance.allianceLastFightTime > 0.0f)
                    {
                        battle.battleTime = (LogicBattleTool.Math.FightNumber)Instance.allianceLastFightTime;
                    }

                    // Both items are set on the logic battle and shown as enabled;
                    // OnEndSingleBattle disables them again after the wave.
                    battle.SetItem(Instance.Item1, Instance.Item2);
                    LJUIDataFight.Instance.SetItemInit(0, Instance.Item1);
                    LJUIDataFight.Instance.SetItemInit(1, Instance.Item2);
                    LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Enable);
                    LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Enable);

                    // Alliance boss fights use the combined boss drop list. Other fights use the
                    // drop list for this battle index, and only when the server sent that many.
                    if (missionTab.IsBoss && LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                    {
                        battle.SetDropItem(Instance.allianceBossDrop);
                    }
                    else if (Instance.curBattleIndex < Instance.battleItemDrops.Count) 
                    {
                        battle.SetDropItem(Instance.battleItemDrops[Instance.curBattleIndex]);    
                    }

                    single = new LJSingleBattle(battle, Instance.teams[0].Fighters, Instance.teams[Instance.CurBattleRound + 1].Fighters, Instance.battlePoint[Instance.curBattleIndex]);
                    //单波次的回放数据
                    if (Instance.recordData != null && Instance.isRecordBattle)
                    {
                        Dictionary<UInt16, byte> skillInput = null;
                        List<UInt16> autoBattle = null;
                        Dictionary<UInt16, int> clieckItemInput = null;
                        // Replay: each recorded input for this wave is picked by CurBattleRound
                        // and left null when the recording has no entry for that wave.
                        if (Instance.recordData.AutoBattleInput != null && Instance.CurBattleRound < Instance.recordData.AutoBattleInput.Count)
                        {
                            autoBattle = Instance.recordData.AutoBattleInput[Instance.CurBattleRound];
                        }
                        if (Instance.recordData.SkillInput != null && Instance.CurBattleRound < Instance.recordData.SkillInput.Count)
                        {
                            skillInput = Instance.recordData.SkillInput[Instance.CurBattleRound];
                        }
                        if (Instance.recordData.ClickItemInput != null && Instance.CurBattleRound < Instance.recordData.ClickItemInput.Count)
                        {
                            clieckItemInput = Instance.recordData.ClickItemInput[Instance.CurBattleRound];
                        }
                        single.InitRecordData(skillInput, autoBattle, clieckItemInput);
                    }
                    Instance.OnBeginSingleBattle();
                }
                catch (Exception x)
                {
                    // Rethrows as a new Exception whose message holds the mission id followed by
                    // the caught exception's text.
                    Exception a = new Exception("mission id = " + Instance.missionId + "    " + x.ToString());
                    throw a;
                }
            }

            /// <summary>
            /// Before a result, it steps the battle, either live or from the recording. After a
            /// result, it keeps running end actions and ends the state once IsBattleActionEnd
            /// returns true.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (isEnd)
                {
                    single.UpdateBattleEnd();
                    return single.IsBattleActionEnd();
                }

                BattleResult result = BattleResult.NONE;
                if (Instance.isRecordBattle)
                {
                    result = single.UpdateWarRecord();
                }
                else
                {
                    result = single.Update();
                }
                // WIN ends the wave as won. Any other result except NONE ends it as lost, and
                // TIMEEND also sets isTimeEnd.
                if (result == BattleResult.WIN)
                {
                    isWin = true;
                    isEnd = true;
                    single.OnBattleEndWait();
                }
                else if (result != BattleResult.NONE)
                {
                    if (result == BattleResult.TIMEEND)
                    {
                        isTimeEnd = true;
                    }
                    isWin = false;
                    isEnd = true;
                    single.OnBattleEndWait();
                }
                // Returns false on the frame the result arrives, so the end actions only start on
                // the next update.
                return false;
            }

            /// <summary>
            /// Both battle indexes are advanced before the decision, so CurBattleRound now counts
            /// finished waves.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                LJUIUtils.Instance.HidePanel(UI.LJUIGlobal.IdUIVirtualFight);
                Instance.curBattleIndex++;
                Instance.curAllianceBattleIndex++;
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    // Stores the alliance time left for the next wave: the battle time minus the
                    // elapsed true time.
                    Instance.allianceLastFightTime = (float)(single.Battle.battleTime - single.Battle.TrueTime);
                }
                if (isWin)
                {
                    // After the increment, CurBattleRound equals battleCount only after the last
                    // wave. With 3 waves, for example, winning the third makes it 3.
                    if (Instance.CurBattleRound == Instance.battleCount)
                    {
                        this.GetTotleDemage();

                        Instance.DestoryEffect(single);
                        Instance.OnEndSingleBattle(single);
                        return new BattleStateWin();
                    }
                    Instance.DestoryEffect(single);
                    // A won middle wave calls OnRevival and KillPet on the logic battle before
                    // Collect; OnEndSingleBattle then runs from Collect or Wait.
                    single.Battle.OnRevival();
                    single.Battle.KillPet();
                    return new BattleStateCollect(single);
                }
                // A lost wave gathers its damage, closes the wave and goes straight to Lose.
                GetTotleDemage();

                Instance.DestoryEffect(single);
                Instance.OnEndSingleBattle(single);
                return new BattleStateLose(isTimeEnd);
            }

            /// <summary>
            /// Copies this wave's damage into the shared containers: alliance fights use the
            /// SortedList for monsters, other fights use the list.
            /// </summary>
            private void GetTotleDemage()
            {
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    single.GetAttackDicDemage(ref Instance.heroDemage, ref Instance.monsterDicDemage);
                }
                else
                {
                    single.GetAttackDemage(ref Instance.heroDemage, ref Instance.monsterDemage);
                }
                
            }
        }

        /// <summary>
        /// Between waves when auto toggle is off: marks the fight as ended in the UI, loads the
        /// next group's monsters once, and waits for the Go button.
        /// </summary>
        public class BattleStateWait : LJPVEBattle.BattleStateBase
        {
            private LJSingleBattle battle;
            private bool bLoading;
            private bool isEnd;

            public BattleStateWait(LJSingleBattle b)
            {
                battle = b;
                
            }

            public override void OnStateBegin()
            {
                StateBeginTime = Time.time;
                LJUIDataFight.Instance.SetFightEnd();
                // Subscribed here and removed in OnStateEnd, so a later Wait state does not also
                // receive this click.
                LJUIDataFight.Instance.OnGoButtonClick += OnClickNext;
            }

            public override bool OnStateUpdate()
            {
                // Loads the next wave at most once, and only with auto combat off, because
                // OnSceneLoaded already built every wave when auto combat is on.
                if (!bLoading && !Instance.isOpenAutoCombat)
                {
                    bLoading = true;
                    LJLoadPveFighterTaskTeam taskTeam = new LJLoadPveFighterTaskTeam(Instance);
                    int i = 0;
                    LJDtMissionTab missionTab = Instance.missionCfg.GetTab(Instance.missionId) as LJDtMissionTab;
                    // curGroupid is 1-based, so MonsterGroupID[curGroupid - 1] is the group about
                    // to load.
                    LJDtMonsterTeamTab monsterTeam = Instance.monsterTeamCfg.GetTab(missionTab.MonsterGroupID[Instance.curGroupid-1]) as LJDtMonsterTeamTab;
                    int iMonsterId = monsterTeam.Monster1;
                    if (iMonsterId > 0)
                    {
                        // Each task gets the running task number i, the group and the slot 0..4.
                        // Slots with an id of 0 or less add no task and leave i unchanged.
                        LJLoadTask temp = new LJLoadPveFighterTask(i, iMonsterId, Instance.curGroupid, 0, taskTeam);
                        taskTeam.AddTask(temp);
                        i++;
                        // Monster ids are stored in monsterId only for the mission's last group.
                        if (Instance.curGroupid == missionTab.MonsterGroupID.Count)
                        {
                            Instance.monsterId.Add(iMonsterId);
                        }
                    }

                    iMonsterId = monsterTeam.Monster2;
                    if (iMonsterId > 0)
                    {
                        LJLoadTask temp = new LJLoadPveFighterTask(i, iMonsterId, Instance.curGroupid, 1, taskTeam);
                        taskTeam.AddTask(temp);
                        i++;
                        if (Instance.curGroupid == missionTab.MonsterGroupID.Count)
                        {
                            Instance.monsterId.Add(iMonsterId);
                        }
                    }

                    iMonsterId = monsterTeam.Monster3;
                    if (iMonsterId > 0)
                    {
                        LJLoadTask temp = new LJLoadPveFighterTask(i, iMonsterId, Instance.curGroupid, 2, taskTeam);
                        taskTeam.AddTask(temp);
                        i++;
                        if (Instance.curGroupid == missionTab.MonsterGroupID.Count)
                        {
                            Instance.monsterId.Add(iMonsterId);
                        }
                    }

                    iMonsterId = monsterTeam.Monster4;
                    if (iMonsterId > 0)
                    {
                        LJLoadTask temp = new LJLoadPveFighterTask(i, iMonsterId, Instance.curGroupid, 3, taskTeam);
                        taskTeam.AddTask(temp);
                        i++;
                        if (Instance.curGroupid == missionTab.MonsterGroupID.Count)
                        {
                            Instance.monsterId.Add(iMonsterId);
                        }
                    }

                    iMonsterId = monsterTeam.Monster5;
                    if (iMonsterId > 0)
                    {
                        LJLoadTask temp = new LJLoadPveFighterTask(i, iMonsterId, Instance.curGroupid, 4, taskTeam);
                        taskTeam.AddTask(temp);
                        i++;
                        if (Instance.curGroupid == missionTab.MonsterGroupID.Count)
                        {
                            Instance.monsterId.Add(iMonsterId);
                        }
                    }
                    // Advanced whether or not a task was added, so an empty group is skipped over.
                    Instance.curGroupid++;
                    // A group with no monsters queues no task team.
                    if (taskTeam.TaskCount > 0)
                    {
                        LJLoadTaskManager.Instance.AddTaskTeam(taskTeam);
                    }
                    else
                    {
                        taskTeam = null;
                    }
                }
                battle.UpdateBattleEnd();
                UpdateDead();
                // Stays in this state until OnClickNext sets isEnd.
                return isEnd;
            }

            public override BattleStateBase OnStateEnd()
            {
                LJUIDataFight.Instance.OnGoButtonClick -= OnClickNext;
                return new BattleStateMove();
            }

            /// <summary>
            /// Closes the wave from the button event, before Update moves on to the next Move
            /// state.
            /// </summary>
            private void OnClickNext()
            {
                isEnd = true;
                Instance.OnEndSingleBattle(battle);
            }
        }

        /// <summary>
        /// Plays the victory animations and sound, then after victoryTime seconds reports the win
        /// in the way the fight type requires.
        /// </summary>
        public class BattleStateWin : LJPVEBattle.BattleStateBase
        {
            /// <summary>
            /// Seconds of victory display before the result is reported.
            /// </summary>
            private const float victoryTime = 3.0f;
            /// <summary>
            /// One flag per teams[0] fighter, set once that fighter's looped victory animation has
            /// started.
            /// </summary>
            List<bool> isPlayVictory = new List<bool>();
            public BattleStateWin()
            {
            }

            public override void OnStateBegin()
            {
                // Resets the time scale to normal speed for the end sequence.
                Time.timeScale = 1;
                StateBeginTime = Time.time;               
                for (int i = 0; i < Instance.teams[0].Fighters.Count; i++)
                {
                    if (!Instance.teams[0].Fighters[i].IsDead)
                        Instance.teams[0].Fighters[i].PlayAnimation("victory", 1, 1.0f, 6);
                    isPlayVictory.Add(false);
                }

                Instance.winSound = new LJSound();
                // The win sound id is fixed here; Play runs in the load callback.
                Instance.winSound.Load(171004, OnLoadWinSound);

                LJUIDataFight.Instance.SetFightOver();
            }

            public override bool OnStateUpdate()
            {
                UpdateDead();
                if (Time.time - StateBeginTime > victoryTime)
                {
                    // Setting StateBeginTime to float.MaxValue makes the elapsed time negative
                    // from then on, so the report runs once and later frames take the animation
                    // branch.
                    StateBeginTime = float.MaxValue;
                    if (LJUIHelperFight.Instance.FightType == LJFightType.PveFight)
                    {
                        LJDtPVEFight.QPEnd param = new LJDtPVEFight.QPEnd();
                        // OnEndBattle fills param with team state and inputs before the query is
                        // sent; the server reply comes back through the one-argument OnEndBattle.
                        Instance.OnEndBattle(param, BattleResult.WIN);
                        LJGame.Instance.SendMessage(
                            this, 
                            MsgTarget.Data, 
                            new LJMsgDtQuery(
                                185, 
                                new DataQueryHandler(Instance.OnEndBattle),
                                param
                            )
                        );
                    }
                    else if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
                    {
                        LJDtPVEFight.QPActivityFightEnd param = new LJDtPVEFight.QPActivityFightEnd();
                        Instance.OnEndBattleActivity(param, BattleResult.WIN);
                        LJGame.Instance.SendMessage(
                            this,
                            MsgTarget.Data,
                            new LJMsgDtQuery(
                                185,
                                new DataQueryHandler(Instance.OnEndBattle),
                                param
                            )
                        );
                    }
                    else if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                    {
                        if (Instance.isRecordBattle)
                        {
                            // A replay sends nothing and calls the reply handler directly with
                            // null.
                            Instance.OnEndBattle(null);
                        }
                        else
                        {
                            LJDtAllianceTuitu.QPAllianceTuituFightEnd param = new LJDtAllianceTuitu.QPAllianceTuituFightEnd();
                            Instance.OnEndBattle(param, BattleResult.WIN);
                            // The pre-decrement lowers the shared round counter by one and sends
                            // the lowered value as CurRound.
                            param.CurRound = --Instance.CurBattleRound;
                            LJGame.Instance.SendMessage(
                                this,
                                MsgTarget.Data,
                                new LJMsgDtQuery(
                                    202,
                                    new DataQueryHandler(Instance.OnEndBattle),
                                    param
                                )
                            );
                        }
                    }
                    else if (LJUIHelperFight.Instance.FightType == LJFightType.VirtualFight)
                    {
                        // The tutorial reports nothing; it goes on to the city.
                        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);
                    }
                    else if (LJUIHelperFight.Instance.FightType == LJFightType.MazeFight)
                    {
                        ((LJDungeonsBattle)Instance).OnCellFightEnd(LJWarResult.Success);
                    }
                }
                else
                {
                    // Until the report time, each living hero switches to its looped victory
                    // animation from the hero table as soon as the one-shot victory clip stops.
                    if (Instance.teams != null && Instance.teams.Count > 0)
                    {
                        for (int i = 0; i < Instance.teams[0].Fighters.Count; i++)
                        {
                            if (!isPlayVictory[i] && !Instance.teams[0].Fighters[i].IsDead)
                            {
                                LJDtHeroTab tab = Instance.heroCfg.GetTab(Instance.teams[0].Fighters[i].TabId) as LJDtHeroTab;
                                if (tab != null)
                                {
                                    string actionName = tab.VictoryAnimationLoop;
                                    if (!Instance.teams[0].Fighters[i].IsPlayingAnimation("victory"))
                                    {
                                        Instance.teams[0].Fighters[i].PlayAnimation(actionName, 2, 1.0f, 1);
                                        isPlayVictory[i] = true;
                                    }
                                }
                            }
                        }
                    }
                }
                    return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                // Win never returns true from OnStateUpdate, so this null successor is not reached
                // from Update.
                return null;
            }

            private void OnLoadWinSound()
            {
                Instance.winSound.Play();
            }
        }

        /// <summary>
        /// Turns the screen grey and reports the loss at once in OnStateBegin. The result sent is
        /// TIMEEND when the wave ran out of time, and LOSE otherwise.
        /// </summary>
        public class BattleStateLose : LJPVEBattle.BattleStateBase
        {
            private bool timeOut = false;

            public BattleStateLose(bool timeout)
            {
                this.timeOut = timeout;
            }

            public override void OnStateBegin()
            {
                Time.timeScale = 1;
                StateBeginTime = Time.time;
                //扣血屏幕变灰
                if (Camera.main != null)
                {
                    // Adds the grey effect only when a main camera exists.
                    Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }
                //直接结束，不放胜利
                if (LJUIHelperFight.Instance.FightType == LJFightType.PveFight)
                {
                    LJDtPVEFight.QPEnd param = new LJDtPVEFight.QPEnd();
                    // Same reporting path as in Win, but with the loss result.
                    Instance.OnEndBattle(param, timeOut ? BattleResult.TIMEEND : BattleResult.LOSE);
                    LJGame.Instance.SendMessage(
                        this,
                        MsgTarget.Data,
                        new LJMsgDtQuery(
                            185,
                            new DataQueryHandler(Instance.OnEndBattle),
                            param
                        )
                    );
                }
                else if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
                {
                    LJDtPVEFight.QPActivityFightEnd param = new LJDtPVEFight.QPActivityFightEnd();
                    Instance.OnEndBattleActivity(param, timeOut ? BattleResult.TIMEEND : BattleResult.LOSE);
                    LJGame.Instance.SendMessage(
                        this,
                        MsgTarget.Data,
                        new LJMsgDtQuery(
                            185,
                            new DataQueryHandler(Instance.OnEndBattle),
                            param
                        )
                    );
                }
                else if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    if (Instance.isRecordBattle)
                    {
                        Instance.OnEndBattle(null);
                    }
                    else
                    {
                        LJDtAllianceTuitu.QPAllianceTuituFightEnd param = new LJDtAllianceTuitu.QPAllianceTuituFightEnd();
                        Instance.OnEndBattle(param, timeOut ? BattleResult.TIMEEND : BattleResult.LOSE);
                        // Same round pre-decrement as in Win: the shared counter is lowered and
                        // its new value is sent.
                        param.CurRound = --Instance.CurBattleRound;
                        LJGame.Instance.SendMessage(
                            this,
                            MsgTarget.Data,
                            new LJMsgDtQuery(
                                202,
                                new DataQueryHandler(Instance.OnEndBattle),
                                param
                            )
                        );
                    }  
                }
                else if (LJUIHelperFight.Instance.FightType == LJFightType.VirtualFight)
                {
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);
                }
                else if (LJUIHelperFight.Instance.FightType == LJFightType.MazeFight)
                {
                    ((LJDungeonsBattle)Instance).OnCellFightEnd(LJWarResult.Fail);
                }
            }

            public override bool OnStateUpdate()
            {
                UpdateDead();

                // Never ends; it only keeps the fighters' end updates running.
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                return null;
            }
        }

        /// <summary>
        /// After a won middle wave: runs the end actions and waits until the team collection
        /// reports that it is done.
        /// </summary>
        public class BattleStateCollect : LJPVEBattle.BattleStateBase
        {
            LJSingleBattle battle;

            public BattleStateCollect(LJSingleBattle b)
            {
                battle = b;
            }

            public override void OnStateBegin()
            {

            }

            public override bool OnStateUpdate()
            {
                battle.UpdateBattleEnd();
                UpdateDead();
                // The state ends when UpdateTeamCollect returns true.
                return battle.UpdateTeamCollect();
            }

            public override BattleStateBase OnStateEnd()
            {


                // With auto toggle on, or in a replay, the wave is closed here and the team walks
                // on. Otherwise Wait asks for a click first.
                if (LJUIDataFight.Instance.GetAutoToggleState() || Instance.isRecordBattle)
                {
                    Instance.OnEndSingleBattle(battle);
                    return new BattleStateMove();
                }
                else
                {
                    return new BattleStateWait(battle);
                }

            }
        }

        private enum DropType
        {
            Personal = 0,
            Guild = 1,
        }

        /// <summary>
        /// Recorded inputs for an alliance replay, one list entry per wave: skill input bytes keyed
        /// by frame, auto-battle frames, and item clicks.
        /// </summary>
        class RecordData
        {
            public List<Dictionary<UInt16, byte>> SkillInput
            {
                set;
                get;
            }
            public List<List<UInt16>> AutoBattleInput
            {
                set;
                get;
            }
            public List<Dictionary<UInt16, Int32>> ClickItemInput
            {
                set;
                get;
            }
        }

        /// <summary>
        /// Comparer that returns -1 for every pair. A SortedList using it never finds two keys
        /// equal, so each Add is placed after the existing entries and a repeated key does not
        /// throw.
        /// </summary>
        class RepeatSort : IComparer
        {
            public RepeatSort()
            {

            }
            public int Compare(object x, object y)
            {
                return -1;
            }
        }

        
        /// <summary>
        /// Mission id from the server reply; used for every mission table lookup and in the end
        /// reports.
        /// </summary>
        public int missionId;
        /// <summary>
        /// 1-based index of the next monster group to build. Without auto combat, OnSceneLoaded
        /// leaves it at 2 for the Wait state to continue from.
        /// </summary>
        public int curGroupid = 0;
        //当前波次
        private byte CurBattleRound
        {
            get
            {
                // Alliance fights count waves in curAllianceBattleIndex, which starts at the
                // number of waves already cleared; other fights use curBattleIndex.
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    return curAllianceBattleIndex;
                }
                return curBattleIndex;
            }
            set
            {
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    curAllianceBattleIndex = value;
                }
                else 
                {
                    curBattleIndex = value;
                }
            }
        }
        /// <summary>
        /// Indexes battlePoint, battlePlayerPoint and battleItemDrops. It is advanced after every
        /// wave in all fight types.
        /// </summary>
        private byte curBattleIndex = 0;
        private byte curAllianceBattleIndex = 0;
        /// <summary>
        /// Index 0 holds the player team and indexes 1 to 3 hold the monster waves; all are created
        /// in OnSceneLoaded.
        /// </summary>
        protected List<LJBattleTeam> teams = new List<LJBattleTeam>();
        /// <summary>
        /// Starts in Loading, so state polling runs from the first Update, before any data has
        /// arrived.
        /// </summary>
        private LJPVEBattle.BattleStateBase battleState = new LJPVEBattle.BattleStateLoading();
        /// <summary>
        /// One transform per wave, taken from the player team's fight transforms in OnSceneLoaded.
        /// </summary>
        private List<Transform> battlePoint = new List<Transform>();
        /// <summary>
        /// Five player slots per battle point, computed in OnSceneLoaded.
        /// </summary>
        private List<List<Vector3>> battlePlayerPoint = new List<List<Vector3>>();
        protected List<LJDtHero> battleHeros = new List<LJDtHero>();
        /// <summary>
        /// The mission's scene, loaded (in Update) once every battle hero has its attributes: the
        /// heroes read from the server's side string work them out from the config tables a few
        /// frames later, and OnSceneLoaded builds the fighters from them. 0 when none waits.
        /// </summary>
        protected ushort sceneIdToLoad;
        private LJPlayerWarCharacter playerWarCharacter;
        /// <summary>
        /// 掉落的icon 和对应的战斗index和fighter index
        /// </summary>
        private List<LJRewardBoxIcon> dropIcons = new List<LJRewardBoxIcon>();
        /// <summary>
        /// Runs parallel to dropIcons: the 0-based wave and the monster slot for each icon.
        /// InitMonsterFighter matches them against battle - 1 and the slot index.
        /// </summary>
        private List<byte> dropBattles = new List<byte>();
        private List<byte> dropIndexes = new List<byte>();
        private List<byte> dropsGuild = new List<byte>();

        /// <summary>
        /// BOSS掉落
        /// </summary>
        private List<LJRewardBoxIcon> bossDropIcons = new List<LJRewardBoxIcon>();
        /// <summary>
        /// One drop list per wave from the server's FightItems, indexed by curBattleIndex.
        /// </summary>
        protected List<List<LogicBattleTool.DropItemDate>> battleItemDrops = new List<List<LogicBattleTool.DropItemDate>>();
        private List<LogicBattleTool.DropItemDate> allianceBossDrop = new List<LogicBattleTool.DropItemDate>();
        /// <summary>
        /// Set when the free VIP start is less than a day old; it forces auto combat in
        /// OnSceneLoaded.
        /// </summary>
        private bool FreeTestVip = false;
        private List<Int32> heroDemage = new List<int>();
        private List<Int32> monsterDemage = new List<int>();
        /// <summary>
        /// Monster damage for alliance fights, keyed through RepeatSort so repeated keys are kept.
        /// </summary>
        private SortedList monsterDicDemage = new SortedList(new RepeatSort());
        /// <summary>
        /// Monster ids of the last group only, in slot order; index 0 is read as the boss.
        /// </summary>
        private List<Int32> monsterId = new List<int>();
        /// <summary>
        /// True for alliance replays: the battle is stepped from recordData and ends without
        /// sending a result.
        /// </summary>
        private bool isRecordBattle = false;
        private RecordData recordData = null;

        //一共有多少波
        private byte battleCount = 0;
        //怪物总金币数
        private UInt32 monsterMoney = 0;
        //BOSS金币数
        private UInt32 bossMoney = 0;
        /// <summary>
        /// First ShowMonster id of the mission. The monster with this id receives the boss drop
        /// icons and bossMoney.
        /// </summary>
        private Int32 bossId = 0;
        //一共多少金钱
        private int allDropMoney = 0;
        private int allDropItems = 0;

        private Animation mAnimator;
        LJSound winSound;
        /// <summary>
        /// Non-null only after an alliance reply; OnSceneLoaded and OnAllFightersLoadOver use it to
        /// take the alliance paths.
        /// </summary>
        Cymevel.Mercenary2.Data.LJDtAllianceTuitu alliancePdt;
        /// <summary>
        /// Battle time left after the previous alliance wave; a value of 0 or less keeps the
        /// default time.
        /// </summary>
        public float allianceLastFightTime = 0;
        public LJPVEBattle()
        {
            // Registers this battle as the instance every state object works on.
            LJPVEBattle.BattleStateBase.Instance = this;
        }

        /// <summary>
        /// Sends the player query, then the begin query for the fight type. PVE and activity
        /// replies go to OnBattleDataQueried, and alliance replies go to OnAllianceBattleDataQurey.
        /// </summary>
        protected override void OnLoadTabData()
        {
            base.OnLoadTabData();

            LJGame.Instance.SendMessage(
                this, 
                MsgTarget.Data, 
                new LJMsgDtQuery(
                    184, 
                    new DataQueryHandler(OnBattleDataQueried),
                    new LJDtPlayer.QPBase()
                )
            );
            if (LJUIHelperFight.Instance.FightType == LJFightType.PveFight)
            {
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.Data,
                    new LJMsgDtQuery(
                        185,
                        new DataQueryHandler(OnBattleDataQueried),
                        new LJDtPVEFight.QPBegin()
                    )
                );
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
            {
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.Data,
                    new LJMsgDtQuery(
                        185,
                        new DataQueryHandler(OnBattleDataQueried),
                        new LJDtPVEFight.QPActivityFightBegin()
                    )
                );
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                // Alliance replays request the stored record instead of starting a new fight.
                if (!LJUIHelperFight.Instance.IsAllianceRecord)
                {
                    LJGame.Instance.SendMessage(
                        this,
                        MsgTarget.Data,
                        new LJMsgDtQuery(
                            202,
                            new DataQueryHandler(OnAllianceBattleDataQurey),
                            new LJDtAllianceTuitu.QPAllianceTuituFightBegin()
                        )
                    );
                }
                else 
                {
                    LJGame.Instance.SendMessage(
                        this,
                        MsgTarget.Data,
                        new LJMsgDtQuery(
                            202,
                            new DataQueryHandler(OnAllianceBattleDataQurey),
                            new LJDtAllianceTuitu.QPAllianceFightRecord()
                        )
                    );
                }
            }
        }

        /// <summary>
        /// Reads an alliance reply: mission id, random seed, replay inputs, per-wave item drops,
        /// heroes sorted by stand position and drop icons, then sets the scene to load. Data of any
        /// other type is ignored.
        /// </summary>
        protected void OnAllianceBattleDataQurey(LJData data)
        {
            if (data is LJDtAllianceTuitu)
            {
                alliancePdt = data as LJDtAllianceTuitu;
                missionId = alliancePdt.CurReqMissionId;
                // The logic random is replaced with one seeded from the server's value.
                random = new LogicBattleTool.Math.Random(alliancePdt.RandomSeed);
                isRecordBattle = LJUIHelperFight.Instance.IsAllianceRecord;
                if (isRecordBattle)
                {
                    recordData = new RecordData();
                    List<List<LJFireSkillInput>> fireInputs = alliancePdt.FireSkillInfo;
                    List<List<UInt16>> autoBattleList = alliancePdt.AutoBattleInfo;
                    if (fireInputs != null)
                    {
                        recordData.SkillInput = new List<Dictionary<ushort, byte>>();
                        for (int i = 0; i < fireInputs.Count; i++)
                        {
                            Dictionary<UInt16, byte> dic = new Dictionary<ushort, byte>();
                            for (int j = 0; j < fireInputs[i].Count; j++)
                            {
                                LJFireSkillInput temp = fireInputs[i][j];
                                // Dictionary.Add throws if two inputs in the same wave share a
                                // frame.
                                dic.Add(temp.Frame, temp.InputData);
                            }
                            recordData.SkillInput.Add(dic);
                        }
                    }
                    recordData.AutoBattleInput = autoBattleList;
                    recordData.ClickItemInput = alliancePdt.ClickItemInput;
                }
                if (alliancePdt.FightItems != null)
                {
                    for (int i = 0; i < alliancePdt.FightItems.Count; i++)
                    {
                        if (alliancePdt.FightItems[i] != null)
                        {
                            // A null entry still adds a drop list, so battleItemDrops keeps one
                            // slot per wave.
                            battleItemDrops.Add(GetBattleDropData(alliancePdt.FightItems[i]));            
                        }
                        else
                        {
                            battleItemDrops.Add(GetBattleDropData(null));
                        }
                    }
                }

                playerWarCharacter = LJStringConvertToWarCharacter.ConvertWarCharacter(alliancePdt.Challenger, LJMapTypeEnum.None) as LJPlayerWarCharacter;
                battleHeros = new List<LJDtHero>();
                foreach (var dt in playerWarCharacter.Heroes)
                {
                    battleHeros.Add((LJDtHero)dt);
                }
                // Only the heroes are kept; the converted character object is released.
                playerWarCharacter = null;
                //战斗队伍按站位排序
                for (int i = 0; i < battleHeros.Count - 1; i++)
                {
                    for (int j = 0; j < battleHeros.Count - i - 1; j++)
                    {
                        // Bubble sort ascending by StandPosition. OnSceneLoaded builds the
                        // fighters in this order, so teams[0] indexes follow stand position.
                        if (battleHeros[j].StandPosition > battleHeros[j + 1].StandPosition)
                        {
                            LJDtHero temp = battleHeros[j];
                            battleHeros[j] = battleHeros[j + 1];
                            battleHeros[j + 1] = temp;
                        }
                    }
                }

                LJDtMissionTab missionTab = missionCfg.GetTab(missionId) as LJDtMissionTab;
                // Counts each group's slots that have a positive monster id; a group with no table
                // row counts 0.
                List<byte> monsterInGroup = new List<byte>();
                for (int i = 0; i < missionTab.MonsterGroupID.Count; i++)
                {
                    monsterInGroup.Add(0);
                    LJDtMonsterTeamTab monsterGroup = monsterTeamCfg.GetTab(missionTab.MonsterGroupID[i]) as LJDtMonsterTeamTab;
                    if (monsterGroup == null)
                    {
                        continue;
                    }
                    if (monsterGroup.Monster1 > 0)
                        monsterInGroup[i]++;
                    if (monsterGroup.Monster2 > 0)
                        monsterInGroup[i]++;
                    if (monsterGroup.Monster3 > 0)
                        monsterInGroup[i]++;
                    if (monsterGroup.Monster4 > 0)
                        monsterInGroup[i]++;
                    if (monsterGroup.Monster5 > 0)
                        monsterInGroup[i]++;
                }
                byte monsterInGroupFinalCount = 0;
                for (int i = 0; i < monsterInGroup.Count; i++)
                {
                    monsterInGroupFinalCount += monsterInGroup[i];
                }
                // Replays build no drop icons at all.
                if (!isRecordBattle)
                {
                    if (missionTab.IsBoss)
                    {
                        // The boss drop list is the player's drops followed by the guild's, merged
                        // into one list for the boss wave.
                        allianceBossDrop.Clear();
                        allianceBossDrop.AddRange(GetBattleDropData(alliancePdt.PlayerDropItemList));
                        allianceBossDrop.AddRange(GetBattleDropData(alliancePdt.GuildDropItemList));
                    }
                    else
                    {
                        ProcessAllianceDrops(alliancePdt.PlayerDropItems);
                        ProcessAllianceDrops(alliancePdt.GuildDropItems);
                    }
                }
                // A nonzero value makes Update load this scene once every hero is prepared.
                sceneIdToLoad = (ushort)missionTab.SceneId;
            }
        }

        /// <summary>
        /// Builds one icon per dropped item, using the dictionary key as the 0-based wave and the
        /// item's own Index as the monster slot. Equipment is looked up first, and an id found in
        /// neither table adds nothing.
        /// </summary>
        private void ProcessAllianceDrops(Dictionary<int, List<LJFightDropItem>> drops)
        {
            foreach (var item in drops)
            {
                byte battleIndex = (byte)item.Key;
                List<LJFightDropItem> dropsMonster = item.Value;
                int monsterIndex = 0;
                foreach (var dropItem in dropsMonster)
                {
                    int itemId = dropItem.ConfigId;
                    LJDtEquipTab tabEquip = LJUIUtils.Instance.GetEquipTab(itemId) as LJDtEquipTab;
                    LJDtPItemTab tabItem = LJUIUtils.Instance.GetItemTab(itemId) as LJDtPItemTab;
                    LJRewardBoxIcon icon = null;
                    if (tabEquip != null)
                    {
                        icon = new LJRewardBoxIcon(tabEquip.IconResId, tabEquip.Quality, true,tabEquip.Id);
                        dropIcons.Add(icon);
                        dropBattles.Add(battleIndex);
                        dropIndexes.Add((byte)dropItem.Index);
                    }
                    else if (tabItem != null)
                    {
                        bool isPackage = false;
                        // Item types 15 and 17 pass false as the icon's third argument; all other
                        // items, and all equipment, pass true.
                        if (tabItem.Type == 17 || tabItem.Type == 15)
                        {
                            isPackage = true;
                        }
                        icon = new LJRewardBoxIcon(tabItem.IconResId, tabItem.Quality, !isPackage,tabItem.Id);
                        dropIcons.Add(icon);
                        dropBattles.Add(battleIndex);
                        dropIndexes.Add((byte)dropItem.Index);
                    }
                    monsterIndex++;
                }
            }
        }
        /// <summary>
        /// Takes the player reply, where it only reads the free VIP start, and the PVE or activity
        /// reply. It then prepares the same data as the alliance handler, plus gold and random drop
        /// placement.
        /// </summary>
        protected void OnBattleDataQueried(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe dt = data as LJDtPlayerMe;
                if (dt != null && dt.FreeVIPStartTime != null)
                {
                    // VIP counts as active while start plus one day is still later than the local
                    // clock.
                    if (dt.FreeVIPStartTime.Value.AddDays(1) > DateTime.Now)
                    {
                        FreeTestVip = true;
                    }
                }
            }
            else if (data is LJDtPVEFight)
            {
                LJDtPVEFight pdt = data as LJDtPVEFight;
                if (pdt != null)
                {
                    missionId = pdt.MissionId;
                    random = new LogicBattleTool.Math.Random(pdt.RandomSeed);
                    if (pdt.FightItems != null)
                    {
                        for (int i = 0; i < pdt.FightItems.Count; i++)
                        {
                            if (pdt.FightItems[i] != null)
                            {
                                battleItemDrops.Add(GetBattleDropData(pdt.FightItems[i]));
                            }
                            else
                            {
                                battleItemDrops.Add(GetBattleDropData(null));
                            }
                        }
                    }

                    playerWarCharacter = LJStringConvertToWarCharacter.ConvertWarCharacter(pdt.ChallengerDetail, LJMapTypeEnum.None) as LJPlayerWarCharacter;
                    battleHeros = new List<LJDtHero>();
                    foreach (var dt in playerWarCharacter.Heroes)
                    {
                        battleHeros.Add((LJDtHero)dt);
                    }
                    playerWarCharacter = null;
                    //战斗队伍按站位排序
                    for (int i = 0; i < battleHeros.Count - 1; i++)
                    {
                        for (int j = 0; j < battleHeros.Count - i - 1; j++)
                        {
                            if (battleHeros[j].StandPosition > battleHeros[j + 1].StandPosition)
                            {
                                LJDtHero temp = battleHeros[j];
                                battleHeros[j] = battleHeros[j + 1];
                                battleHeros[j + 1] = temp;
                            }
                        }
                    }

                    LJDtMissionTab missionTab = missionCfg.GetTab(missionId) as LJDtMissionTab;
                    List<byte> monsterInGroup = new List<byte>();
                    for (int i = 0; i < missionTab.MonsterGroupID.Count; i++)
                    {
                        monsterInGroup.Add(0);

                        LJDtMonsterTeamTab monsterGroup = monsterTeamCfg.GetTab(missionTab.MonsterGroupID[i]) as LJDtMonsterTeamTab;
                        if (monsterGroup == null)
                        {
                            continue;
                        }
                        if (monsterGroup.Monster1 > 0) 
                            monsterInGroup[i]++;
                        if (monsterGroup.Monster2 > 0)
                            monsterInGroup[i]++;
                        if (monsterGroup.Monster3 > 0)
                            monsterInGroup[i]++;
                        if (monsterGroup.Monster4 > 0)
                            monsterInGroup[i]++;
                        if (monsterGroup.Monster5 > 0)
                            monsterInGroup[i]++;
                    }
                    byte monsterInGroupFinalCount = 0;
                    for (int i = 0; i < monsterInGroup.Count;i++ )
                    {
                        monsterInGroupFinalCount += monsterInGroup[i];
                    }
                    // Gold is split evenly over all monsters and the remainder goes to the boss.
                    // For example, 100 gold and 7 monsters give 14 each and 100 - 98 = 2 for the
                    // boss. A total of 0 monsters makes this division throw.
                    monsterMoney = pdt.Gold / monsterInGroupFinalCount;
                    bossMoney = pdt.Gold - monsterMoney * monsterInGroupFinalCount;
                    if (missionTab.ShowMonster != null && missionTab.ShowMonster.Count > 0)
                    {
                        bossId = missionTab.ShowMonster[0];
                    }

                    // Set of boss drop ids: a drop whose tab id is listed goes to the boss, and
                    // any other drop goes to a random monster.
                    Dictionary<UInt16, UInt16> bossDrop = new Dictionary<ushort, ushort>();
                    for (int i = 0; i < missionTab.BossDrop.Count; i++)
                    {
                        bossDrop[missionTab.BossDrop[i]] = missionTab.BossDrop[i];
                    }

                    // Each drop entry adds Count icons.
                    for (int i = 0; i < pdt.DropGoods.Count; i++)
                    {
                        for (int j = 0; j < pdt.DropGoods[i].Count; j++)
                        {
                            if (pdt.DropGoods[i].Type == DropGoodTypeEnum.Equipment)
                            {
                                LJDtEquipTab tabEquip = LJUIUtils.Instance.GetEquipTab(pdt.DropGoods[i].TabId);
                                if (tabEquip != null)
                                {
                                    if (bossDrop.ContainsKey(pdt.DropGoods[i].TabId))
                                    {
                                        bossDropIcons.Add(new LJRewardBoxIcon(tabEquip.IconResId, tabEquip.Quality, true, tabEquip.Id));
                                    }
                                    else
                                    {
                                        dropIcons.Add(new LJRewardBoxIcon(tabEquip.IconResId, tabEquip.Quality, true, tabEquip.Id));
                                        // UnityEngine.Random picks a 0-based group and a slot
                                        // below that group's monster count. This does not draw
                                        // from the seeded logic random, so placement can differ
                                        // between runs.
                                        dropBattles.Add((byte)UnityEngine.Random.Range(0, missionTab.MonsterGroupID.Count));
                                        // If the picked group has no monsters, Range(0, 0) yields
                                        // slot 0.
                                        dropIndexes.Add((byte)UnityEngine.Random.Range(0, monsterInGroup[dropBattles[dropBattles.Count - 1]]));
                                    }
                                }
                            }
                            else if (pdt.DropGoods[i].Type == DropGoodTypeEnum.Item)
                            {
                                LJDtPItemTab tabItem = LJUIUtils.Instance.GetItemTab(pdt.DropGoods[i].TabId);
                                if (tabItem != null)
                                {
                                    bool isPackage = false;
                                    if (tabItem.Type == 17 || tabItem.Type == 15)
                                    {
                                        isPackage = true;
                                    }
                                    if (bossDrop.ContainsKey(pdt.DropGoods[i].TabId))
                                    {
                                        bossDropIcons.Add(new LJRewardBoxIcon(tabItem.IconResId, tabItem.Quality, !isPackage, tabItem.Id));
                                    }
                                    else
                                    {
                                        dropIcons.Add(new LJRewardBoxIcon(tabItem.IconResId, tabItem.Quality, !isPackage, tabItem.Id));
                                        dropBattles.Add((byte)UnityEngine.Random.Range(0, missionTab.MonsterGroupID.Count));
                                        dropIndexes.Add((byte)UnityEngine.Random.Range(0, monsterInGroup[dropBattles[dropBattles.Count - 1]]));
                                    }
                                }
                            }
                        }
                    }
                    sceneIdToLoad = (ushort)missionTab.SceneId;
                }
            }
        }

        /// <summary>
        /// Runs once the scene is loaded. It adds camera helpers and builds the teams, the player
        /// fighters and the monster waves to preload, plus the per-wave player slots. For alliance
        /// fights it also restores the monsters' state from the server.
        /// </summary>
        protected void OnSceneLoaded()
        {
            // Lets the Loading state finish once the fighters are ready.
            sceneLoad = true;
            mAnimator = Camera.main.gameObject.GetComponent<Animation>();
            Camera.main.gameObject.AddComponent<LJCameraManager>();
            Camera.main.gameObject.AddComponent<LJDemageShower>();
            Camera.main.gameObject.AddComponent<LJTimeStopManager>();
            Camera.main.gameObject.AddComponent<LJRewardBoxManager>();

            int haveBattleIndex = 0;
            List<LJParseMonster> bossMonsters = null;
            if (alliancePdt != null)
            {
                LJParseNpcPlayer parseNpc = LJStringConvertPlayer.Parse(alliancePdt.Accepter) as LJParseNpcPlayer;
                bossMonsters = parseNpc.Monsters;
                if (!isRecordBattle)
                {
                    // The number of already-cleared waves comes from the war info for the selected
                    // chapter, or from the recorded player in a replay.
                    LJAllianceWarInfo info = alliancePdt.AllianceWarInfos.Find((war) => { return war.ChapterId == LJUIDataAllianceTuituData.Instance.SelChapterId; });
                    if (info != null)
                    {
                        haveBattleIndex = info.CurFrag;
                        curAllianceBattleIndex = (byte)(haveBattleIndex);
                    }
                }
                else
                {
                    haveBattleIndex = parseNpc.Player.FragIndex;
                    curAllianceBattleIndex = (byte)(haveBattleIndex);
                }
            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {

                
                // Alliance: the player team plus three wave teams, with the first haveBattleIndex
                // of them marked empty. With one cleared wave, for example, teams[1] is empty and
                // the fight starts at teams[2].
                teams.Add(new LJBattleTeam(true,haveBattleIndex));
                for (int i = 1; i <= 3; i++)
                {
                    LJBattleTeam temp = new LJBattleTeam(false,0);
                    if (i <= haveBattleIndex)
                    {
                        temp.isEmptyTeam = true;
                    }
                    teams.Add(temp);
                }
            }
            else
            {
                // All other fights create three wave teams.
                teams.Add(new LJBattleTeam(true,0));
                teams.Add(new LJBattleTeam(false,0));
                teams.Add(new LJBattleTeam(false,0));
                teams.Add(new LJBattleTeam(false,0));
            }

            for (int i = 0; i < battleHeros.Count; i++)
            {
                //玩家战斗英雄
                teams[0].Fighters.Add(new LJFighter(LJBattle.Instance.LoadFighter(battleHeros[i]), battleHeros[i].Tab.ModelResId, i));
                // Fighter index i matches the sorted battleHeros order.
                teams[0].Fighters[i].StandPosition = battleHeros[i].StandPosition;
                teams[0].Fighters[i].TabId = battleHeros[i].Tab.Id;
                teams[0].Fighters[i].DeadVoiceId = battleHeros[i].Tab.DieVoice;
                teams[0].Fighters[i].IsPlayer = true;
                AllFighter.Add(teams[0].Fighters[i]);
            }

           
            // Auto combat is forced by a three-star mission, by the activity, expedition or
            // alliance fight types, by free VIP, or by the guide. With it on, every wave is built
            // now; otherwise only the first wave is.
            if (LJMapManager.Instance.GetCurMissionStar() == 3 
                || LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht
                || LJUIHelperFight.Instance.FightType == LJFightType.ExpeditionFight
                || LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight
                || FreeTestVip
                || LJGuideEventManager.GetSingleton.CheckFightTimeScale())
            {
                isOpenAutoCombat = true;
            }

            LJDtMissionTab missionTab = missionCfg.GetTab(missionId) as LJDtMissionTab;
            curGroupid = 1;
            // curGroupid runs from 1 to the group count, skipping alliance groups that are already
            // cleared. Without auto combat the loop stops after group 1, leaving curGroupid at 2.
            while (curGroupid < missionTab.MonsterGroupID.Count + 1)
            {
                if (curGroupid - 1 < haveBattleIndex)
                {
                    curGroupid++;
                    continue;
                }
                if (!isOpenAutoCombat && curGroupid > 1)
                {
                    break;
                }
                LJDtMonsterTeamTab monsterTeam = monsterTeamCfg.GetTab(missionTab.MonsterGroupID[curGroupid-1]) as LJDtMonsterTeamTab;
                Int32 iMonsterId = monsterTeam.Monster1;
                if (iMonsterId > 0)
                {
                    InitMonsterFighter(iMonsterId, curGroupid, 0);
                    if (curGroupid == missionTab.MonsterGroupID.Count)
                    {
                        monsterId.Add(iMonsterId);
                    }
                }

                iMonsterId = monsterTeam.Monster2;
                if (iMonsterId > 0)
                {
                    InitMonsterFighter(iMonsterId, curGroupid, 1);
                    if (curGroupid == missionTab.MonsterGroupID.Count)
                    {
                        monsterId.Add(iMonsterId);
                    }
                }

                iMonsterId = monsterTeam.Monster3;
                if (iMonsterId > 0)
                {
                    InitMonsterFighter(iMonsterId, curGroupid, 2);
                    if (curGroupid == missionTab.MonsterGroupID.Count)
                    {
                        monsterId.Add(iMonsterId);
                    }
                }

                iMonsterId = monsterTeam.Monster4;
                if (iMonsterId > 0)
                {
                    InitMonsterFighter(iMonsterId, curGroupid, 3);
                    if (curGroupid == missionTab.MonsterGroupID.Count)
                    {
                        monsterId.Add(iMonsterId);
                    }
                }

                iMonsterId = monsterTeam.Monster5;
                if (iMonsterId > 0)
                {
                    InitMonsterFighter(iMonsterId, curGroupid, 4);
                    if (curGroupid == missionTab.MonsterGroupID.Count)
                    {
                        monsterId.Add(iMonsterId);
                    }
                }
                curGroupid++;
            }

            // battleCount is the mission's group count, even though the teams list always has
            // three wave teams.
            battleCount = (byte)missionTab.MonsterGroupID.Count;
            //总共装备信息
            LJUIDataFight.Instance.SetItemInit(0, Item1);
            LJUIDataFight.Instance.SetItemInit(1, Item2);
            LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Disbale);
            LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Disbale);

            // Expects one fight transform per wave. Later code indexes it with battle - 1 and with
            // curBattleIndex.
            battlePoint = teams[0].GetFightTransform();
            for (int i = 0; i < battlePoint.Count; i++)
            {
                battlePlayerPoint.Add(new List<Vector3>());
                // Five player slots per point: start at the point minus 2.5 along forward, then
                // add the BattleTool left-side offset, using the boss table in boss missions.
                for (int j = 0; j < 5; j++)
                {
                    if (missionTab.IsBoss)
                    {
                        battlePlayerPoint[i].Add(
                            battlePoint[i].position -
                            battlePoint[i].forward * 5 * 0.5f +
                            battlePoint[i].right * BattleTool.Instance.LeftPostion3[j].x +
                            battlePoint[i].forward * BattleTool.Instance.LeftPostion3[j].y
                        );
                    }
                    else
                    {
                        battlePlayerPoint[i].Add(
                            battlePoint[i].position -
                            battlePoint[i].forward * 5 * 0.5f +
                            battlePoint[i].right * BattleTool.Instance.LeftPostion[j].x +
                            battlePoint[i].forward * BattleTool.Instance.LeftPostion[j].y
                        );
                    }
                }
            }



            LJUIDataMazePrepare.Instance.IsCompleteOnce = false;
            if (missionTab.IsBoss)
            {
                // monsterId must already hold the last group's monsters here, so a boss mission
                // needs at least one monster in its last group.
                LJUIDataMazePrepare.Instance.CurBossId = monsterId[0];
            }


            // Alliance: copies each boss entry's current health and energy onto the monster at
            // index boss.Id in the first uncleared wave.
            if (alliancePdt != null && bossMonsters != null)
            {
                Int64 RestMaxHp = 0;
                List<LJFighter> monsters = teams[haveBattleIndex + 1].Fighters;
                foreach (var boss in bossMonsters)
                {
                    monsters[boss.Id].LogicFighterDate.Hp = boss.CurHealth;
                    monsters[boss.Id].LogicFighterDate.Ep = boss.CurEnergy;

                    monsters[boss.Id].curHp = boss.CurHealth;
                    monsters[boss.Id].curHpNow = boss.CurHealth;

                    monsters[boss.Id].lastHp = boss.CurHealth;
                    monsters[boss.Id].lastHpNow = boss.CurHealth;
                }
                // Sums the HP of all non-player fighters in non-empty waves, after the overrides
                // above, and stores it as the HP before the fight.
                for (int i = 1; i < teams.Count; i++)
                {
                    if (teams[i].isEmptyTeam)
                        continue;
                    List<LJFighter> fg = teams[i].Fighters;
                    foreach (var fighter in fg)
                    {
                        if (!fighter.IsPlayer)
                        {
                            RestMaxHp += fighter.LogicFighterDate.Hp;
                        }
                    }
                }
                // Dead monsters are collected first. OrgIndexForAlliance is set on every wave
                // before removal, so survivors keep their original slot index for the end report.
                List<LJFighter> deadFighters = monsters.FindAll((fighter) => { return fighter.LogicFighterDate.Hp <= 0; });
                for (int i = haveBattleIndex + 1; i < 4; i++)
                {
                    List<LJFighter> fg = teams[i].Fighters;
                    for (int j = 0; j < fg.Count; j++)
                    {
                        fg[j].LogicFighterDate.OrgIndexForAlliance = j;
                    }
                }
                foreach (var fighter in deadFighters)
                {
                    monsters.Remove(fighter);
                }
                LJUIDataAllianceTuituData.Instance.PreMonFightHp = RestMaxHp;
            }
        }

        /// <summary>
        /// Starts the scene load once data has arrived and each LJPDtHero is Prepared; heroes of
        /// other types count as ready. It then polls the current state.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (sceneIdToLoad != 0 && battleHeros.TrueForAll(hero => !(hero is LJPDtHero) || ((LJPDtHero)hero).Prepared))
            {
                scene.Load(sceneIdToLoad, OnSceneLoaded);
                // Cleared so the load is started only once.
                sceneIdToLoad = 0;
            }

            if (battleState.OnStateUpdate())
            {
                battleState = battleState.OnStateEnd();

                // Win and Lose return false from every update, so a null successor never arises
                // from them here.
                if (battleState != null)
                {
                    battleState.OnStateBegin();
                }
            }
        }

        /// <summary>
        /// Returns a monster spot: a base point 10.5 back along forward and 2.5 along right, plus
        /// the offset at index from the table that standtype 0..4 selects. Any other standtype
        /// leaves the table null.
        /// </summary>
        private Vector3 GetMonsterPosition(Transform t, int index, UInt16 standtype)
        {
            Vector3 temp = t.position - t.forward * 21 * 0.5f + t.right * 5 * 0.5f;
            LogicBattleTool.Math.Vector2[] adress = null;
            if (standtype == 0)
            {
                adress = BattleTool.Instance.RightPostion;
            }
            else if (standtype == 1)
            {
                adress = BattleTool.Instance.RightPostionBoss1;
            }
            else if (standtype == 2)
            {
                adress = BattleTool.Instance.RightPostionBoss2;
            }
            else if (standtype == 3)
            {
                adress = BattleTool.Instance.RightPostionBoss3;
            }
            else if (standtype == 4)
            {
                adress = BattleTool.Instance.RightPostionBoss4;
            }
            return temp + t.right * adress[index].x + t.forward * adress[index].y;
        }

        /// <summary>
        /// Called once, from Loading: completes the progress bar, shows the fight panel, and places
        /// each wave's monsters at their battle point facing the player side.
        /// </summary>
        private void OnAllFightersLoadOver()
        {
            levelLoading.SetProgress(1f);

            LJDtMissionTab missionTab = missionCfg.GetTab(missionId) as LJDtMissionTab;

            // A missing mission row throws here, outside the try.
            if (missionTab == null)
            {
                throw (new Exception("missionId is " + missionId + "     missionTab is null"));
            }
            try
            {
                if (missionTab.IsBoss)
                {
                    LJUIUtils.Instance.ShowPanel(UI.LJUIGlobal.IdUIVirtualFight);
                }
                else
                {
                    LJUIUtils.Instance.ShowPanel(UI.LJUIGlobal.IdUIFightField);
                }
                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight && alliancePdt != null)
                {
                    int teamPos = curAllianceBattleIndex + 1;
                    // Alliance: positions start after the cleared waves. With
                    // curAllianceBattleIndex 1, for example, teams[2] and teams[3] go to battle
                    // points 0 and 1.
                    for (int i = 1; i < teams.Count - curAllianceBattleIndex; i++)
                    {
                        for (int j = 0; j < teams[teamPos].Fighters.Count; j++)
                        {
                            // The spot is the battle point minus 2.5 along forward, plus the
                            // right-side offset for slot j. Monsters face the negative of the
                            // point's right axis.
                            Vector3 position = battlePoint[i - 1].position - battlePoint[i - 1].forward * 5 * 0.5f + battlePoint[i - 1].right * BattleTool.Instance.RightPostion[j].x + battlePoint[i - 1].forward * BattleTool.Instance.RightPostion[j].y;
                            Vector3 forward = -battlePoint[i - 1].right;
                            if (missionTab.IsBoss)
                            {
                                LJDtMonsterTeamTab monsterTeamTab0 = monsterTeamCfg.GetTab(missionTab.MonsterGroupID[0]) as LJDtMonsterTeamTab;
                                if (monsterTeamTab0 != null)
                                {
                                    // Boss missions replace the spot with the RightPostionBoss5
                                    // entry for wave i, so every monster in that wave gets the
                                    // same spot.
                                    position = battlePoint[i - 1].position - battlePoint[i - 1].forward * 5 * 0.5f + battlePoint[i - 1].right * BattleTool.Instance.RightPostionBoss5[i].x + battlePoint[i - 1].forward * BattleTool.Instance.RightPostionBoss5[i].y;
                                }
                            }
                            if (teams[teamPos].Fighters[j].entity != null)
                            {
                                teams[teamPos].Fighters[j].entity.SetPosition(position.x, position.y, position.z);
                                teams[teamPos].Fighters[j].entity.SetForward(forward.x, forward.y, forward.z);
                            }
                        }
                        teamPos++;
                    }
                    int haveBattleIndex=0;
                    LJAllianceWarInfo info1 = alliancePdt.AllianceWarInfos.Find((war) => { return war.ChapterId == LJUIDataAllianceTuituData.Instance.SelChapterId; });
                    if (info1 != null)
                    {
                        haveBattleIndex = info1.CurFrag;
                    }

                    teams[0].InitBorn(!missionTab.IsBoss);
                }
                else
                {
                    for (int i = 1; i < teams.Count; i++)
                    {
                        for (int j = 0; j < teams[i].Fighters.Count; j++)
                        {
                            Vector3 position = battlePoint[i - 1].position - battlePoint[i - 1].forward * 5 * 0.5f + battlePoint[i - 1].right * BattleTool.Instance.RightPostion[j].x + battlePoint[i - 1].forward * BattleTool.Instance.RightPostion[j].y;
                            Vector3 forward = -battlePoint[i - 1].right;
                            if (missionTab.IsBoss)
                            {
                                LJDtMonsterTeamTab monsterTeamTab0 = monsterTeamCfg.GetTab(missionTab.MonsterGroupID[0]) as LJDtMonsterTeamTab;
                                if (monsterTeamTab0 != null)
                                {
                                    position = battlePoint[i - 1].position - battlePoint[i - 1].forward * 5 * 0.5f + battlePoint[i - 1].right * BattleTool.Instance.RightPostionBoss5[i].x + battlePoint[i - 1].forward * BattleTool.Instance.RightPostionBoss5[i].y;
                                }
                            }
                            if (teams[i].Fighters[j].entity != null)
                            {
                                teams[i].Fighters[j].entity.SetPosition(position.x, position.y, position.z);
                                teams[i].Fighters[j].entity.SetForward(forward.x, forward.y, forward.z);
                            }
                        }
                    }

                    teams[0].InitBorn(!missionTab.IsBoss);
                }
            }
            catch (Exception x)
            {
                Exception a = new Exception("mission id = " + missionId.ToString() + x.ToString());
                throw a;
            }

        }

        /// <summary>
        /// Returns false if any fighter slot in any team is null or lacks an entity or a GameObj.
        /// Teams with no fighters pass.
        /// </summary>
        private bool IsAllFighterLoadOver()
        {
            bool result = true;
            for (int i = 0; i < teams.Count; i++)
            {
                for (int j = 0; j < teams[i].Fighters.Count; j++)
                {
                    if (teams[i].Fighters[j] == null || teams[i].Fighters[j].entity == null || teams[i].Fighters[j].entity.GameObj == null)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Running money total shown in the fight UI.
        /// </summary>
        public void OnDropMoney(int money)
        {
            allDropMoney += money;
            LJUIDataFight.Instance.SetMoney(allDropMoney);
        }

        public void OnDropItem(int itemCount)
        {
            allDropItems += itemCount;
            LJUIDataFight.Instance.SetMagicBox(allDropItems);
        }

        /// <summary>
        /// 初始化怪物战斗单位
        /// </summary>
        public void InitMonsterFighter(Int32 id, int battle, int index)
        {
            // battle is the 1-based group and also the team index, and index is the slot. A
            // monster id with no table row adds nothing.
            LJDtMonsterTab monsterTab = monsterCfg.GetTab(id) as LJDtMonsterTab;
            if (monsterTab != null)
            {
                LJFighter fighter = new LJFighter(BattleTool.Instance.LoadMonster(id), monsterTab.ModelResId, index);
                fighter.InitMonster(monsterTab);
                fighter.TabId = monsterTab.Id;
                fighter.IsPlayer = false;
                teams[battle].Fighters.Add(fighter);

                // Attaches the drop icons whose 0-based wave is battle - 1 and whose slot is
                // index.
                for (int k = 0; k < dropIcons.Count; k++)
                {
                    if (dropBattles[k] == battle - 1 && dropIndexes[k] == index)
                    {
                        fighter.dropIcons.Add(dropIcons[k]);
                    }
                }
                // Outside alliance fights, the monster whose id equals bossId also gets every boss
                // icon and bossMoney; every monster gets monsterMoney.
                if (id == bossId)
                {
                    if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                    {
                        
                    }
                    else
                    {
                        for (int k = 0; k < bossDropIcons.Count; k++)
                        {
                            fighter.dropIcons.Add(bossDropIcons[k]);
                        }
                        fighter.dropMoney += bossMoney;
                    }
                }
                fighter.dropMoney += monsterMoney;
                AllFighter.Add(fighter);
                // Placement needs battlePoint, which is still empty while OnSceneLoaded builds the
                // waves. Those fighters are placed later in OnAllFightersLoadOver.
                if (monsterTab.Boss)
                {
                    LJUIDataFight.Instance.nBossResID = monsterTab.ModelResId;
                    if(battlePoint.Count>0)
                    {
                        Vector3 forward = -battlePoint[battle-1].right;
                        Vector3 temp = battlePoint[battle-1].position - battlePoint[battle-1].forward * 5 * 0.5f + battlePoint[battle-1].right * BattleTool.Instance.RightPostionBoss5[battle].x + battlePoint[battle - 1].forward * BattleTool.Instance.RightPostionBoss5[battle].y;
                        if (teams[battle].Fighters[index].entity != null)
                        {
                            teams[battle].Fighters[index].entity.SetPosition(temp.x, temp.y, temp.z);
                            teams[battle].Fighters[index].entity.SetForward(forward.x, forward.y, forward.z);
                        }
                    }
                }
                else
                {
                    if (battlePoint.Count > 0)
                    {
                        Vector3 forward = -battlePoint[battle - 1].right;
                        Vector3 temp = battlePoint[battle - 1].position - battlePoint[battle - 1].forward * 5 * 0.5f + battlePoint[battle - 1].right * BattleTool.Instance.RightPostion[index].x + battlePoint[battle - 1].forward * BattleTool.Instance.RightPostion[index].y;
                        if (teams[battle].Fighters[index].entity != null)
                        {
                            teams[battle].Fighters[index].entity.SetPosition(temp.x, temp.y, temp.z);
                            teams[battle].Fighters[index].entity.SetForward(forward.x, forward.y, forward.z);
                        }
                    }
                }
            }
        }

        //PVE战斗结算
        private void OnEndBattle(LJData data)
        {
            // Handles the server's end reply, or null in a replay. It reads the server result,
            // fills the alliance summary data, hides the field UI, shows the result panel, and
            // reports when the client and server results disagree.
            if (data is LJDtPVEFight || data is LJDtAllianceTuitu || data == null)
            {
                //服务器的评判
                LJWarResult serverResult = LJWarResult.Success;
                if (data is LJDtPVEFight)
                {
                    LJDtPVEFight pdt = data as LJDtPVEFight;
                    serverResult = pdt.WarResult;
                }
                else if (data is LJDtAllianceTuitu)
                {
                    Cymevel.Mercenary2.Data.LJDtAllianceTuitu pdt = (LJDtAllianceTuitu)data;
                    serverResult = pdt.WarResult;
                    //联盟要处理怪物反向生命值
                    Int64 RestMaxHp = 0;
                        // Remaining HP of every monster in the non-empty waves after the fight,
                        // stored as the post-fight HP.
                        for (int i = 1; i < teams.Count; i++)
                        {
                            if (teams[i].isEmptyTeam)
                                continue;
                            List<LJFighter> fg = teams[i].Fighters;
                            foreach (var fighter in fg)
                            {
                                if (!fighter.IsPlayer)
                                {
                                    RestMaxHp += fighter.LogicFighterDate.Hp;
                                }
                            }
                        }

                        LJUIDataAllianceTuituData.Instance.PostMonFightHp = RestMaxHp;
                    LJUIDataAllianceTuituData.Instance.BattleEndRound = CurBattleRound;
                    Int64 TotalDemage = 0;
                    for (int i = 0; i < heroDemage.Count; i++)
                    {
                        TotalDemage += heroDemage[i];
                    }
                    LJUIDataAllianceTuituData.Instance.TotalDamage = pdt.Damage;
                    LJUIDataAllianceTuituData.Instance.GetMoney = pdt.GetMoney;
                    LJUIDataAllianceTuituData.Instance.DropBox = LJRewardBoxManager.Instance.battleBoxDropList;
                }
                else if (isRecordBattle)
                {
                    // A null reply in a replay ends by restarting the fight, with no result panel
                    // shown.
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                    return;
                }

                
                LJGame.Instance.SendMessage(
                    this, 
                    MsgTarget.UI, 
                    new LJMsgUIHide(UI.LJUIGlobal.IdUIFightField)
                );

                if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
                {
                    LJUIUtils.Instance.ShowPanel(UI.LJUIGlobal.IdUIAllianceFightResult, true);
                }
                else if (serverResult == LJWarResult.Success)
                {
                    // Only missions up to id 2106 send the numbered success event, built as 800000
                    // plus the id; mission 1203, for example, gives 801203-BattleSuccess.
                    if (missionId <= 2106)
                    {
                        Int32 ta = 800000 + missionId;
                        LJTalkingDataShareSdkScript.Instance.OnEvent(ta.ToString() + "-BattleSuccess", null);
                    }

                    LJTalkingDataShareSdkScript.Instance.OnCompleted("battle" + missionId.ToString());
                    UpsightSDK.Instance.OnMissionComplete(LJFightType.PveFight, "win", missionId, false);
                    
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this,MsgTarget.UI,new LJMsgUIShow(UI.LJUIGlobal.IdUIFightWin,arg));
                }
                else
                {
                    if (missionId <= 1106)
                    {
                        Int32 ta = 900000 + missionId;
                        LJTalkingDataShareSdkScript.Instance.OnEvent(ta.ToString() + "BattleFailed", null);
                    }
                    LJTalkingDataShareSdkScript.Instance.OnFaild("Battle" + missionId.ToString(), "index" + curBattleIndex.ToString());
                    UpsightSDK.Instance.OnMissionComplete(LJFightType.PveFight, "lose", missionId, false);

                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    arg.IsShowFullBack = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(UI.LJUIGlobal.IdUIFightLose, arg));
                    
                }
                // Reports a mismatch when the client had a result and either the server says
                // success but the client did not win, or the server says fail but the client won.
                // && binds tighter than ||, which is what groups the two cases.
                if (clientResult != LogicBattleTool.BattleResult.NONE &&
                    serverResult == LJWarResult.Success &&
                    clientResult != BattleResult.WIN ||
                    clientResult != BattleResult.NONE &&
                    serverResult == LJWarResult.Fail &&
                    clientResult == BattleResult.WIN)
                {
                    UpsightSDK.Instance.ErrorUpload(string.Empty, UpsightSDK.CrashType.out_of_sync_battle_result);
                }
            }
        }

        
        /// <summary>
        /// Destroys every fighter and clears teams, frees the reward boxes and the win sound, then
        /// clears each list and sets it to null.
        /// </summary>
        public override void DestroyResource()
        {
            base.DestroyResource();
            for (int i = 0; i < teams.Count; i++)
            {
                if (teams[i] == null)
                    continue;
                for (int j = 0; j < teams[i].Fighters.Count; j++)
                {
                    if (teams[i].Fighters[j] != null)
                    {
                        teams[i].Fighters[j].Destroy();
                        teams[i].Fighters[j] = null;
                    }
                }
            }
            teams.Clear();


            if (LJRewardBoxManager.Instance != null)
            {
                LJRewardBoxManager.Instance.DestroyResource();
            }

            if (winSound != null)
            {
                winSound.Unload(false);
            }

            if (battlePoint != null)
            {
                battlePoint.Clear();
                battlePoint = null;
            }
            if (battlePlayerPoint != null)
            {
                battlePlayerPoint.Clear();
                battlePlayerPoint = null;
            }
            if (battleHeros != null)
            {
                battleHeros.Clear();
                battleHeros = null;
            }
            if (dropIcons != null)
            {
                dropIcons.Clear();
                dropIcons = null;
            }
            if (dropBattles != null)
            {
                dropBattles.Clear();
                dropBattles = null;
            }
            if (dropIndexes != null)
            {
                dropIndexes.Clear();
                dropIndexes = null;
            }
            if (bossDropIcons != null)
            {
                bossDropIcons.Clear();
                bossDropIcons = null;
            }
            if (heroDemage != null)
            {
                heroDemage.Clear();
                heroDemage = null;
            }
            if (monsterDemage != null)
            {
                monsterDemage.Clear();
                monsterDemage = null;
            }
            if (monsterId != null)
            {
                monsterId.Clear();
                monsterId = null;
            }
        }

        /// <summary>
        /// Fills the end request with each hero's HP, energy, rebirth flag and original index, the
        /// monsters of teams[CurBattleRound], the UI damage figures, the stars and the recorded
        /// inputs. It must run after CurBattleRound has been advanced, so that index names the wave
        /// just fought.
        /// </summary>
        private void OnEndBattle(Data.LJDtPVEFight.QPEnd param, BattleResult win)
        {
            param.HeroRebirth = new List<bool>();
            param.HeroHp = new List<int>();
            param.HeroEp = new List<ushort>();
            param.MonsterHp = new List<int>();
            param.MonsterEp = new List<ushort>();
            param.HeroIndex = new List<ushort>();
            param.MonsterIndex = new List<ushort>();
            int isdead = 0;
            //英雄的英雄列表
            for (int i = 0; i < teams[0].Fighters.Count; i++)
            {
                param.HeroHp.Add(teams[0].Fighters[i].LogicFighterDate.Hp);
                param.HeroEp.Add((ushort)teams[0].Fighters[i].LogicFighterDate.Ep);
                param.HeroRebirth.Add(teams[0].Fighters[i].LogicFighterDate.IsRebirth);
                int orgIndex = teams[0].Fighters[i].LogicFighterDate.OrgIndex;
                param.HeroIndex.Add((UInt16)orgIndex);
                if (teams[0].Fighters[i].LogicFighterDate.IsDead)
                {
                    isdead++;
                }
                // Alliance requests also carry each hero's attack damage.
                if (param is Cymevel.Mercenary2.Data.LJDtAllianceTuitu.QPAllianceTuituFightEnd)
                {
                    Cymevel.Mercenary2.Data.LJDtAllianceTuitu.QPAllianceTuituFightEnd pdt = (Cymevel.Mercenary2.Data.LJDtAllianceTuitu.QPAllianceTuituFightEnd)param;
                    if (pdt.Damage == null)
                    {
                        pdt.Damage = new List<int>();
                    }
                    pdt.Damage.Add(teams[0].Fighters[i].LogicFighterDate.AttackDemage);
                }
            }


            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                // Alliance monsters report OrgIndexForAlliance, the slot assigned before dead
                // monsters were removed.
                for (int i = 0; i < teams[CurBattleRound].Fighters.Count; i++)
                {
                    param.MonsterHp.Add(teams[CurBattleRound].Fighters[i].LogicFighterDate.Hp);
                    param.MonsterEp.Add((ushort)teams[CurBattleRound].Fighters[i].LogicFighterDate.Ep);
                    UInt16 realIndex = (UInt16)teams[CurBattleRound].Fighters[i].LogicFighterDate.OrgIndexForAlliance;
                    param.MonsterIndex.Add(realIndex);
                }
            }
            else
            {
                for (int i = 0; i < teams[CurBattleRound].Fighters.Count; i++)
                {
                    param.MonsterHp.Add(teams[CurBattleRound].Fighters[i].LogicFighterDate.Hp);
                    param.MonsterEp.Add((ushort)teams[CurBattleRound].Fighters[i].LogicFighterDate.Ep);
                    param.MonsterIndex.Add((ushort)teams[CurBattleRound].Fighters[i].LogicFighterDate.OrgIndex);
                }
            }



            for (int i = 0; i < heroDemage.Count; i++)
            {
                LJUIDataFight.Instance.SetChallengerHeroDamage(i, heroDemage[i]);
            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                LJUIDataFight.Instance.SetDefendHeroDamage(monsterDicDemage);
            }
            else
            {
                for (int i = 0; i < monsterDemage.Count; i++)
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, monsterDemage[i]);
                }
            }

            // Stars on a win depend on dead heroes: 0 dead gives 3, 1 gives 2, and more gives 1.
            if (win == BattleResult.WIN)
            {
                if (isdead == 0)
                {
                    param.StarCount = 3;
                }
                else if (isdead == 1)
                {
                    param.StarCount = 2;
                }
                else
                {
                    param.StarCount = 1;
                }
                param.IsTimeOut = false;
            }
            else if (win == BattleResult.LOSE)
            {
                param.StarCount = 0;
                param.IsTimeOut = false;
            }
            else if (win == BattleResult.TIMEEND)
            {
                param.IsTimeOut = true;
                param.StarCount = 0;
            }
            param.FireSkillInput = playerSkillInput;

            param.AutoBattleInput = autoBattleInput;
            param.ClickItemInput = playerClickItemInput;
            param.ClickDropItemInput = playerClickDropItemInput;
            param.UsePos1 = Item1Used;
            param.UsePos2 = Item2Used;

            param.Refresh = true;

            // Kept for the client/server mismatch check in the reply handler.
            clientResult = win;
        }

        /// <summary>
        /// Same filling as the QPEnd overload for activity fights, plus the chosen activity's type
        /// and level from the everyday UI data.
        /// </summary>
        private void OnEndBattleActivity(Data.LJDtPVEFight.QPActivityFightEnd param, BattleResult win)
        {
            param.HeroRebirth = new List<bool>();
            param.HeroHp = new List<int>();
            param.HeroEp = new List<ushort>();
            param.MonsterHp = new List<int>();
            param.MonsterEp = new List<ushort>();
            param.HeroIndex = new List<ushort>();
            param.MonsterIndex = new List<ushort>();
            int isdead = 0;
            for (int i = 0; i < teams[0].Fighters.Count; i++)
            {
                param.HeroHp.Add(teams[0].Fighters[i].LogicFighterDate.Hp);
                param.HeroEp.Add((ushort)teams[0].Fighters[i].LogicFighterDate.Ep);
                param.HeroRebirth.Add(teams[0].Fighters[i].LogicFighterDate.IsRebirth);
                param.HeroIndex.Add((UInt16)teams[0].Fighters[i].LogicFighterDate.OrgIndex);
                if (teams[0].Fighters[i].LogicFighterDate.IsDead)
                {
                    isdead++;
                }
            }


            for (int i = 0; i < teams[CurBattleRound].Fighters.Count; i++)
            {
                param.MonsterHp.Add(teams[CurBattleRound].Fighters[i].LogicFighterDate.Hp);
                param.MonsterEp.Add((ushort)teams[CurBattleRound].Fighters[i].LogicFighterDate.Ep);
                param.MonsterIndex.Add((ushort)teams[CurBattleRound].Fighters[i].LogicFighterDate.OrgIndex);
            }

            for (int i = 0; i < heroDemage.Count; i++)
            {
                LJUIDataFight.Instance.SetChallengerHeroDamage(i, heroDemage[i]);
            }
            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                LJUIDataFight.Instance.SetDefendHeroDamage(monsterDicDemage);
            }
            else
            {
                for (int i = 0; i < monsterDemage.Count; i++)
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, monsterDemage[i]);
                }
            }

            if (win == BattleResult.WIN)
            {
                if (isdead == 0)
                {
                    param.StarCount = 3;
                }
                else if (isdead == 1)
                {
                    param.StarCount = 2;
                }
                else
                {
                    param.StarCount = 1;
                }
                param.IsTimeOut = false;
            }
            else if (win == BattleResult.LOSE)
            {
                param.StarCount = 0;
                param.IsTimeOut = false;
            }
            else if (win == BattleResult.TIMEEND)
            {
                param.IsTimeOut = true;
                param.StarCount = 0;
            }
            param.FireSkillInput = playerSkillInput;
            param.AutoBattleInput = autoBattleInput;
            param.ClickItemInput = playerClickItemInput;
            param.ClickDropItemInput = playerClickDropItemInput;
            param.UsePos1 = Item1Used;
            param.UsePos2 = Item2Used;
            param.Refresh = true;

            // Reads the activity at the clicked index, so that index must be valid when the fight
            // ends.
            ActivityUIData activity = LJUIDataEveryday.Instance.activities[LJUIDataEveryday.Instance.clickActivityIndex];
            param.FightType = activity.ActivityType;
            param.Level = LJUIDataEveryday.Instance.clickLevelIndex;

            clientResult = win;
        }
         
        ////////////////////////////////////////////////////////////////
        /// Common
        /// 
        public int GetCurBattleIndex()
        {
            // During a fight this is the current wave index; once a wave ends, it has already been
            // advanced.
            return CurBattleRound;
        }

        private void OnBeginSingleBattle()
        {
            LJUIDataFight.Instance.SetFightStart();
        }

        /// <summary>
        /// Ends the wave's effects, calls OnFightEnd on every hero and every monster of the wave
        /// just fought, then notifies the reward box manager.
        /// </summary>
        private void DestoryEffect(LJSingleBattle single)
        {
            single.OnBattleEnd();
            for (int i = teams[0].Fighters.Count - 1; i >= 0; i--)
            {
                teams[0].Fighters[i].OnFightEnd();
            }
            // CurBattleRound was already advanced, so teams[CurBattleRound] is the wave just fought.
            for (int i = 0; i < teams[CurBattleRound].Fighters.Count; i++)
            {
                teams[CurBattleRound].Fighters[i].OnFightEnd();
            }
            LJRewardBoxManager.Instance.OnBattleEnd();
        }

        /// <summary>
        /// Appends this wave's inputs to the lists sent at the end and copies the logic battle's
        /// item ids back. Each item slot is marked used once its id differs from the starting id.
        /// </summary>
        private void OnEndSingleBattle(LJSingleBattle single)
        {
            single.Battle.OnBattleEnd();
            playerSkillInput.Add(single.PlayerInput);
            autoBattleInput.Add(single.AutoBattle);
            playerClickItemInput.Add(single.PlayerClickItem);
            playerClickDropItemInput.Add(single.PlayerClickDropItem);
            //校正道具id
            int curItem1 = single.Battle.Item1 != null ? single.Battle.Item1.Id : 0;
            int curItem2 = single.Battle.Item2 != null ? single.Battle.Item2.Id : 0;
            if (Item1 != curItem1) {
                Item1 = curItem1;
            }
            if (Item2 != curItem2)
            {
                Item2 = curItem2;
            }
            if (StartItem1 != curItem1) {
                Item1Used = true;
            }
            if (StartItem2 != curItem2) {
                Item2Used = true;
            }
            
            LJUIDataFight.Instance.SetItemState(0, LJUIItemState.Disbale);
            LJUIDataFight.Instance.SetItemState(1, LJUIItemState.Disbale);
        }
    }
}
