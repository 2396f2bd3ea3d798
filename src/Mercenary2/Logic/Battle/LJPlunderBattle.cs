/*
 * Runs the rob fight as a chain of nested states that Update steps once per frame: loading waits
 * for the scene and every fighter model, ready walks both sides from their born points to their
 * battle points, battle drives an LJSingleBattle until it yields a result, and win or lose poses
 * one side and swaps the panels. Hero lists come either straight from the staged plunder info or
 * from a plunder data query. They are sorted by stand position and, once scene 201 loads, become
 * fighters registered in a LogicBattle built on the shared random. The states reach the battle
 * only through the static BattleStateBase.Instance, which every constructor overwrites, so they
 * always act on the most recently constructed battle.
 */
namespace Cymevel.Mercenary2.Logic.Battle
{
    using System.Collections.Generic;
    using System.Linq;
    using Cymevel.Mercenary2.Behaviour;
    using Cymevel.Mercenary2.Character.Mercenary.Fighter;
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.Sound;
    using Cymevel.Mercenary2.UI;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.MercenarySoldier2.Protocols;
    using LogicBattleTool;
    using UnityEngine;

    /// <summary>
    /// An exclusive-chip rob fight (PlunderFight) or its replay (PlunderReplayFight, and
    /// PlunderAutoFight from a rob record), in the way of LJResourceBattle: the robber on the
    /// left, the target on the right, seeded with the rob's random seed (CharRank); a replay
    /// plays the stored inputs back (LJUIHelperFight.FighteEndBase), a live fight reports its end
    /// (OPExclusiveRobFightEnd). The plunder win or fail panel shows the result.
    /// </summary>
    public class LJPlunderBattle : LJBattle
    {
        /// <summary>
        /// Created in OnSceneLoaded, before AddFighters runs, because AddFighters registers each
        /// hero in it.
        /// </summary>
        private LogicBattle logicBattle;

        /// <summary>
        /// Sorted by StandPosition, so index i in these lists matches born point i and logic
        /// fighter i on that side.
        /// </summary>
        private List<LJDtHero> playerHeros = new List<LJDtHero>();
        private List<LJDtHero> enemyHeros = new List<LJDtHero>();

        /// <summary>
        /// Built in hero order by AddFighters, so index i here matches heroes index i.
        /// </summary>
        private List<LJFighter> players = new List<LJFighter>();
        private List<LJFighter> enemys = new List<LJFighter>();

        /// <summary>
        /// Starts in loading without OnStateBegin being called; it becomes null once a result state
        /// hands over to the result panel, after which Update stops stepping.
        /// </summary>
        private BattleStateBase battleState = new BattleStateLoading();

        /// <summary>
        /// Five entries each, filled in OnSceneLoaded; born points are read by list index in Begin,
        /// while battle points, and born points in Walk, are read by PositionId - 1.
        /// </summary>
        private List<Vector3> playerBornPoint = new List<Vector3>();
        private List<Vector3> enemyBornPoint = new List<Vector3>();
        private List<Vector3> playerBattlePoint = new List<Vector3>();
        private List<Vector3> enemyBattlePoint = new List<Vector3>();

        private Transform battlePoint;

        private LJSound winSound;

        /// <summary>
        /// True when the rob's CharId is the local player's; passed to every LJFighter of both
        /// sides.
        /// </summary>
        private bool isAttacker = true;

        /// <summary>
        /// Per-slot damage totals filled by GetAttackDemage when the fight ends and copied into
        /// LJUIDataFight.
        /// </summary>
        private List<int> heroDemage = new List<int>();
        private List<int> monsterDemage = new List<int>();

        public LJPlunderBattle()
        {
            // Lets the nested states, which hold no reference to the battle, reach this instance.
            BattleStateBase.Instance = this;
        }

        private static bool IsReplay
        {
            get
            {
                return LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight
                    || LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight;
            }
        }

        /// <summary>
        /// A record's replay has both sides staged in LJUIDataExclusiveEquip by the record panel;
        /// a rob and its replay take them from the rob's reply held by the plunder data.
        /// </summary>
        protected override void OnLoadTabData()
        {
            // A live rob and its replay both seed from this same field.
            random = new LogicBattleTool.Math.Random(LJUIDataExclusiveEquip.Instance.CharRank);
            this.isAttacker = LJUIDataExclusiveEquip.Instance.CharId == this.PlayerMeCharId;

            // The auto fight already has the info staged and skips the data query; the other fight
            // types wait for the query callback.
            if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight)
            {
                this.OnPlunderInfo(LJUIDataExclusiveEquip.Instance.PlunderMyInfo);
            }
            else
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, this.OnPlunderQueried, new LJDtPlunder.QPExclusiveRob()));
            }
        }

        private void OnPlunderQueried(LJData data)
        {
            // A reply of any other data type is ignored, so no scene is loaded in that case.
            if (data is LJDtPlunder)
            {
                this.OnPlunderInfo((data as LJDtPlunder).PlunderMyInfo);
            }
        }

        private void OnPlunderInfo(LJPlunderInfo info)
        {
            // Ascending StandPosition, so slot 0 holds the hero with the lowest stand position;
            // OrderBy keeps equal positions in their original order.
            this.playerHeros.AddRange(info.ChallengerHeros.OrderBy(hero => hero.StandPosition));
            this.enemyHeros.AddRange(info.DefendHeros.OrderBy(hero => hero.StandPosition));
            scene.Load(201, this.OnSceneLoaded);
        }

        protected void OnSceneLoaded()
        {
            // Read through SceneLoad by the loading state, which waits for it before the fighters
            // count.
            this.sceneLoad = true;

            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = false;
            arg.IsCloseAuto = false;
            // The fight panel is neither modal nor auto-closed; Result hides it when the result
            // panel opens.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveFight, arg));

            Camera.main.gameObject.AddComponent<LJDemageShower>();
            Camera.main.gameObject.AddComponent<LJTimeStopManager>();

            // Node2 is the field's centre; every battle point is an offset from it.
            this.battlePoint = GameObject.Find("Node2").transform;
            // Exactly five slots per side; the scene must hold Left1 to Left5 and Right1 to Right5
            // for the Find calls to succeed.
            for (int i = 0; i < 5; ++i)
            {
                this.playerBornPoint.Add(GameObject.Find(string.Format("Left{0}", i + 1)).transform.position);
                // Point = centre - forward * 2.5 + right * x + forward * y; for LeftPostion[i] =
                // (1, 3) that is centre + right * 1 + forward * 0.5.
                this.playerBattlePoint.Add(this.battlePoint.position - this.battlePoint.forward * 5.0f * 0.5f
                    + this.battlePoint.right * BattleTool.Instance.LeftPostion[i].x
                    + this.battlePoint.forward * BattleTool.Instance.LeftPostion[i].y);
                this.enemyBornPoint.Add(GameObject.Find(string.Format("Right{0}", i + 1)).transform.position);
                this.enemyBattlePoint.Add(this.battlePoint.position - this.battlePoint.forward * 5.0f * 0.5f
                    + this.battlePoint.right * BattleTool.Instance.RightPostion[i].x
                    + this.battlePoint.forward * BattleTool.Instance.RightPostion[i].y);
            }

            // Must exist before AddFighters, which adds to it and then reads its Left and Right
            // fighter lists.
            this.logicBattle = new LogicBattle(BattleType.PLUNDER, this.random, BattleTool.Instance);
            this.AddFighters(this.playerHeros, this.players, this.playerBornPoint, true);
            this.AddFighters(this.enemyHeros, this.enemys, this.enemyBornPoint, false);
            this.logicBattle.SetItem(0, 0);
        }

        private void AddFighters(List<LJDtHero> heros, List<LJFighter> fighters, List<Vector3> born, bool left)
        {
            // The logic fighter at index i is read right after adding hero i, so hero i, logic
            // fighter i and born[i] stay paired.
            for (int i = 0; i < heros.Count; ++i)
            {
                this.logicBattle.AddFighter(LJBattle.Instance.LoadFighter(heros[i]), left, AddFighterType.FIRST);
                LJFighter fighter = new LJFighter(left ? this.logicBattle.LeftFighters[i] : this.logicBattle.RightFighters[i],
                    heros[i].Tab.ModelResId, i, this.isAttacker);
                fighter.StandPosition = heros[i].StandPosition;
                fighter.OnFightBegin();
                fighter.entity.SetPosition(born[i].x, born[i].y, born[i].z);
                fighter.TabId = heros[i].Tab.Id;
                fighter.DeadVoiceId = heros[i].Tab.DieVoice;
                // Set on both sides, the target's heroes included.
                fighter.IsPlayer = true;
                fighters.Add(fighter);
                this.AllFighter.Add(fighter);
            }
        }

        private bool IsAllFighterLoadOver()
        {
            // Ready only when every fighter has an entity with a game object; with no fighters at
            // all, All returns true.
            return this.players.Concat(this.enemys).All(f => f != null && f.entity != null && f.entity.GameObj != null);
        }

        public override void Update()
        {
            base.Update();

            if (this.battleState == null)
            {
                return;
            }

            // When a state reports done, its OnStateEnd picks the next state, and that state's
            // OnStateBegin runs in the same frame.
            if (this.battleState.OnStateUpdate())
            {
                this.battleState = this.battleState.OnStateEnd();
                if (this.battleState != null)
                {
                    this.battleState.OnStateBegin();
                }
            }
        }

        /// <summary>
        /// The rob's end report: both sides' original heroes (summons left out), the rank from the
        /// result and the inputs recorded for a replay.
        /// </summary>
        private LJFighteEndBase OnEndBattle(BattleResult win)
        {
            LJFighteEndBase end = new LJFighteEndBase();
            end.Challenger = this.players.Where(f => f.LogicFighterDate.SummonMaster == null).Select(FighterInfo).ToList();
            end.Accepter = this.enemys.Where(f => f.LogicFighterDate.SummonMaster == null).Select(FighterInfo).ToList();
            // WIN gives Three, TIMEEND Timeout and LOSE None; any other result leaves WarRank at
            // its default.
            if (win == BattleResult.WIN)
            {
                end.WarRank = LJWarRankEnum.Three;
            }
            else if (win == BattleResult.TIMEEND)
            {
                end.WarRank = LJWarRankEnum.Timeout;
            }
            else if (win == BattleResult.LOSE)
            {
                end.WarRank = LJWarRankEnum.None;
            }

            // Skill and auto inputs are rebuilt per round into new lists, and each skill pair
            // becomes an LJFireSkillInput; the click item lists are assigned as they are.
            end.FireSkillInfo = this.playerSkillInput.Select(round => round.Select(pair => new LJFireSkillInput(pair.Key, pair.Value)).ToList()).ToList();
            end.AutoBattleInfo = this.autoBattleInput.Select(round => new List<ushort>(round)).ToList();
            end.ClickItemInput = this.playerClickItemInput;
            end.ClickDropItemInput = this.playerClickDropItemInput;
            // Change-out and change-in rounds are rebuilt into new dictionaries.
            end.ChangeOut = this.playerClickChangeFighterOut.Select(round => new Dictionary<ushort, int>(round)).ToList();
            end.ChangeIn = this.playerClickChangeFighterIn.Select(round => new Dictionary<ushort, int>(round)).ToList();
            end.UsePos1 = this.Item1Used;
            end.UsePos2 = this.Item2Used;
            return end;
        }

        private static LJFighterInfo FighterInfo(LJFighter fighter)
        {
            LJFighterInfo info = new LJFighterInfo();
            info.CurHealth = fighter.LogicFighterDate.Hp;
            info.CurEnergy = fighter.LogicFighterDate.Ep;
            info.IsReborn = fighter.LogicFighterDate.IsRebirth;
            info.Index = fighter.LogicFighterDate.OrgIndex;
            info.Id = fighter.TabId;
            return info;
        }

        /// <summary>
        /// Fighters of both sides are destroyed before their lists are cleared; the win sound
        /// exists only if the win state ran.
        /// </summary>
        public override void DestroyResource()
        {
            base.DestroyResource();

            foreach (LJFighter fighter in this.players.Concat(this.enemys))
            {
                fighter.Destroy();
            }

            this.players.Clear();
            this.enemys.Clear();

            if (this.winSound != null)
            {
                this.winSound.Unload(false);
            }
        }

        /// <summary>
        /// A state reports done from OnStateUpdate; OnStateEnd returns the next state or null to
        /// stop the chain.
        /// </summary>
        public abstract class BattleStateBase
        {
            public static LJPlunderBattle Instance;
            protected float StateBeginTime;

            public abstract void OnStateBegin();

            public abstract bool OnStateUpdate();

            public abstract BattleStateBase OnStateEnd();
        }

        /// <summary>
        /// Finishes when the scene flag is set and all fighter models are loaded, then fills the
        /// loading bar.
        /// </summary>
        public class BattleStateLoading : BattleStateBase
        {
            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
            }

            public override bool OnStateUpdate()
            {
                return Instance.SceneLoad && Instance.IsAllFighterLoadOver();
            }

            public override BattleStateBase OnStateEnd()
            {
                Instance.levelLoading.SetProgress(1);
                return new BattleStateBattleReady();
            }
        }

        /// <summary>
        /// Every living fighter walks from its born point to its battle point in the time the
        /// first player needs at readySpeed.
        /// </summary>
        public class BattleStateBattleReady : BattleStateBase
        {
            /// <summary>
            /// Replaced in OnStateBegin by the first player's walk time.
            /// </summary>
            private float readyTime = 1.0f;
            /// <summary>
            /// Units per second.
            /// </summary>
            private static float readySpeed = 5.0f;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                Begin(Instance.players, Instance.playerBornPoint, Instance.playerBattlePoint);
                Begin(Instance.enemys, Instance.enemyBornPoint, Instance.enemyBattlePoint);

                // With the first player's battle point 10 units from born point 0, readyTime is 10
                // / 5 = 2 seconds; an empty player list makes players[0] throw.
                Vector3 target = Instance.playerBattlePoint[Instance.players[0].PositionId - 1];
                this.readyTime = (target - Instance.playerBornPoint[0]).magnitude / readySpeed;
            }

            private static void Begin(List<LJFighter> fighters, List<Vector3> born, List<Vector3> battle)
            {
                for (int i = 0; i < fighters.Count; ++i)
                {
                    // Dead or unloaded fighters are left where they are.
                    if (fighters[i].IsDead || fighters[i].entity == null)
                    {
                        continue;
                    }

                    fighters[i].entity.SetPosition(born[i].x, born[i].y, born[i].z);
                    // Faces the fighter along its path before the run animation starts.
                    Vector3 forward = (battle[fighters[i].PositionId - 1] - born[i]).normalized;
                    fighters[i].entity.SetForward(forward.x, forward.y, forward.z);
                    fighters[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }
            }

            public override bool OnStateUpdate()
            {
                // Walk progress from 0 to 1; with readyTime 2 and one second elapsed it is 0.5.
                float time = (Time.time - this.StateBeginTime) / this.readyTime;
                // Once past 1 the progress is clamped, so the last Walk puts every fighter exactly
                // on its battle point before the state ends.
                bool over = time > 1.0f;
                Walk(Instance.players, Instance.playerBornPoint, Instance.playerBattlePoint, over ? 1.0f : time);
                Walk(Instance.enemys, Instance.enemyBornPoint, Instance.enemyBattlePoint, over ? 1.0f : time);
                return over;
            }

            private static void Walk(List<LJFighter> fighters, List<Vector3> born, List<Vector3> battle, float time)
            {
                for (int i = 0; i < fighters.Count; ++i)
                {
                    if (fighters[i].IsDead || fighters[i].entity == null)
                    {
                        continue;
                    }

                    int position = fighters[i].PositionId - 1;
                    Vector3 point = Vector3.Lerp(born[position], battle[position], time);
                    RaycastHit hit;
                    // While walking, the point is dropped onto the ground hit by a ray cast from 5
                    // units above, 20 units down, against layer 13 only; at progress 1 the battle
                    // point's own height is kept.
                    if (time < 1.0f && Physics.Raycast(new Ray(point + Vector3.up * 5.0f, Vector3.down), out hit, 20.0f, 1 << 13))
                    {
                        point.y = hit.point.y;
                    }
                    fighters[i].entity.SetPosition(point.x, point.y, point.z);
                }
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateBattle();
            }
        }

        public class BattleStateBattle : BattleStateBase
        {
            private LJSingleBattle singleBattle;

            private bool isWin;

            private bool isEnd;

            private BattleResult result;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;

                // The intro animator is stopped and the follow camera is aimed at a point 20 units
                // in front of the camera.
                GameObject cameraMove = GameObject.Find("BattleCamera");
                if (cameraMove != null)
                {
                    cameraMove.GetComponent<Animator>().enabled = false;
                    Vector3 cameraTarget = cameraMove.transform.TransformPoint(Vector3.forward * 20.0f);
                    cameraMove.GetComponent<LJBhvKeepFollow>().InitForArena(cameraTarget, cameraMove.transform.rotation);
                }

                foreach (LJFighter fighter in Instance.players.Concat(Instance.enemys))
                {
                    // Runs OnFightBegin for every fighter again; AddFighters already called it
                    // once.
                    fighter.OnFightBegin();
                }

                this.singleBattle = new LJSingleBattle(Instance.logicBattle, Instance.players, Instance.enemys, Instance.battlePoint);
                if (IsReplay)
                {
                    // A replay hands over the stored report so PlayBackOption can feed its
                    // recorded inputs.
                    this.singleBattle.FighteEndBase = LJUIHelperFight.Instance.FighteEndBase;
                }
            }

            public override bool OnStateUpdate()
            {
                // After the result, the battle's end actions keep updating until they finish,
                // which ends this state.
                if (this.isEnd)
                {
                    this.singleBattle.UpdateBattleEnd();
                    return this.singleBattle.IsBattleActionEnd();
                }

                if (IsReplay)
                {
                    // Recorded inputs are fed before the step that consumes them.
                    this.singleBattle.PlayBackOption();
                }

                this.result = this.singleBattle.Update();
                // Any value other than the enum's default ends the fight.
                if (this.result != default(BattleResult))
                {
                    this.isEnd = true;
                    // Only WIN counts as a win; TIMEEND and LOSE both lead to the lose state.
                    this.isWin = this.result == BattleResult.WIN;
                    // Reached once, because isEnd blocks this path from the next frame on.
                    this.singleBattle.Battle.OnBattleEnd();
                    return false;
                }

                return false;
            }

            /// <summary>
            /// Only a live rob reports its end to the server; the report is kept for its replay.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                foreach (LJFighter fighter in Instance.players.Concat(Instance.enemys))
                {
                    fighter.OnFightEnd();
                }

                this.singleBattle.OnBattleEnd();

                // Only the live rob records its inputs and reports; replays and auto fights skip
                // this block.
                if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight)
                {
                    // Appended before OnEndBattle, which reads these input lists.
                    Instance.playerSkillInput.Add(this.singleBattle.PlayerInput);
                    Instance.autoBattleInput.Add(this.singleBattle.AutoBattle);
                    LJDtPlunder.OPExclusiveRobFightEnd data = new LJDtPlunder.OPExclusiveRobFightEnd();
                    data.Index = LJUIDataExclusiveEquip.Instance.Index;
                    data.FighteEndBase = Instance.OnEndBattle(this.result);
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlunder, new LJDtOperationParam[] { data }));
                    // Kept so the replay after this rob can play the same inputs back.
                    LJUIHelperFight.Instance.FighteEndBase = data.FighteEndBase;
                }

                // Filled by reference, then copied slot by slot into the fight UI data.
                this.singleBattle.GetAttackDemage(ref Instance.heroDemage, ref Instance.monsterDemage);
                for (int i = 0; i < Instance.heroDemage.Count; ++i)
                {
                    LJUIDataFight.Instance.SetChallengerHeroDamage(i, Instance.heroDemage[i]);
                }

                for (int i = 0; i < Instance.monsterDemage.Count; ++i)
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, Instance.monsterDemage[i]);
                }

                if (this.isWin)
                {
                    return new BattleStateWin();
                }

                return new BattleStateLose();
            }
        }

        /// <summary>
        /// The winners (or the target's heroes on a loss) pose for a few seconds, then the plunder
        /// result panel replaces the fight's.
        /// </summary>
        public class BattleStateWin : BattleStateBase
        {
            public override void OnStateBegin()
            {
                // The win sound plays only once it has loaded, through OnLoadWinSound.
                this.StateBeginTime = Time.time;
                Pose(Instance.players);
                Instance.winSound = new LJSound();
                Instance.winSound.Load(171004, this.OnLoadWinSound);
            }

            /// <summary>
            /// Only living fighters pose: victory and stand on their own animation layers.
            /// </summary>
            protected static void Pose(List<LJFighter> fighters)
            {
                foreach (LJFighter fighter in fighters.Where(f => !f.IsDead))
                {
                    fighter.PlayAnimation("victory", 1, 1.0f, FighterAnimationLayer.Victory);
                    fighter.PlayAnimation("stand", 2, 1.0f, FighterAnimationLayer.Stand);
                }
            }

            public override bool OnStateUpdate()
            {
                // The pose lasts a little over three seconds from OnStateBegin.
                return Time.time - this.StateBeginTime > 3.0f;
            }

            public override BattleStateBase OnStateEnd()
            {
                return Result(LJUIGlobal.IdUIExclusiveFightSucceed);
            }

            /// <summary>
            /// Hides the fight panel, opens the given result panel and returns null, which stops
            /// Update's state loop.
            /// </summary>
            protected BattleStateBase Result(byte panel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveFight));
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg() { IsModel = false, IsCloseAuto = false };
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(panel, arg));
                return null;
            }

            private void OnLoadWinSound()
            {
                Instance.winSound.Play();
            }
        }

        /// <summary>
        /// Reuses the win state's three-second timing and Result, with a grayscale camera and no
        /// sound.
        /// </summary>
        public class BattleStateLose : BattleStateWin
        {
            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
                // The grayscale effect is added only when a main camera exists.
                if (Camera.main != null)
                {
                    Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }
                Pose(Instance.enemys);
            }

            public override BattleStateBase OnStateEnd()
            {
                return Result(LJUIGlobal.IdUIExclusiveFightFail);
            }
        }
    }
}
