/*
 * Runs a two-sided resource-war fight: it reads both line-ups from the prepared fight data, loads
 * the battle scene, spawns one LJFighter per hero and then drives a chain of nested state objects
 * from Update. The states run in the order loading, walk-in, battle, then win or lose, and each
 * reaches the owning battle through the static BattleStateBase.Instance that the constructor sets.
 * OnLoadTabData must run first because it fills the hero lists that OnSceneLoaded turns into
 * fighters. When a live fight ends, the recorded player inputs and each fighter's final state are
 * packed into a grab or rob report, sent to the data layer, and the input history is cleared for
 * the next fight.
 */
namespace Cymevel.Mercenary2.Logic.Battle
{
	using System.Collections.Generic;
	using Cymevel.Mercenary2.Behaviour;
	using Cymevel.Mercenary2.Character.Mercenary.Fighter;
	using Cymevel.Mercenary2.Data;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.Sound;
	using Cymevel.Mercenary2.TalkingDataShareSdk;
	using Cymevel.Mercenary2.UI.Data;
	using LogicBattleTool;
	using UnityEngine;
using Cymevel.Mercenary2.UI;

    /// <summary>
    /// Owns both fighter lists, the spawn and battle positions and the recorded input history,
    /// while the nested BattleState classes read and change these private members through the
    /// shared static instance.
    /// </summary>
    public class LJResourceBattle : LJBattle
    {
        /// <summary>
        /// Created in OnSceneLoaded; every LJFighter wraps the logic fighter at the same index in
        /// its LeftFighters or RightFighters list.
        /// </summary>
        private LogicBattle logicBattle;

        /// <summary>
        /// Hero data in stand order: the challenger side goes into playerHeros and the accepter
        /// side into enemyHeros, and each is sorted by StandPosition in OnLoadTabData.
        /// </summary>
        private List<LJDtHero> playerHeros = new List<LJDtHero>();
        private List<LJDtHero> enemyHeros = new List<LJDtHero>();

        /// <summary>
        /// Built in the same order as the hero lists, so players[i] and enemys[i] always match
        /// playerHeros[i] and enemyHeros[i].
        /// </summary>
        private List<LJFighter> players = new List<LJFighter>();
        private List<LJFighter> enemys = new List<LJFighter>();

        /// <summary>
        /// Starts as the loading state. Update only calls OnStateBegin on states it switches to, so
        /// this first state never runs its OnStateBegin from this loop.
        /// </summary>
        private BattleStateBase battleState = new BattleStateLoading();

        /// <summary>
        /// Each list holds five entries, filled in OnSceneLoaded. Born points come from the scene
        /// objects Left1..Left5 and Right1..Right5, and battle points are offsets from the Node2
        /// anchor.
        /// </summary>
        private List<Vector3> playerBornPoint = new List<Vector3>();
        private List<Vector3> enemyBornPoint = new List<Vector3>();
        private List<Vector3> playerBattlePoint = new List<Vector3>();
        private List<Vector3> enemyBattlePoint = new List<Vector3>();

        private Transform battlePoint;

        private LJSound winSound;

        /// <summary>
        /// Passed to each LJFighter. It is true when the local character started the fight, or when
        /// the OtherPlayer flag forces it.
        /// </summary>
        private bool isAttacker = true;

        /// <summary>
        /// Per-hero damage totals, filled by LJSingleBattle.GetAttackDemage at the end of the fight
        /// and copied into LJUIDataFight.
        /// </summary>
        private List<int> heroDemage = new List<int>();

        private List<int> monsterDemage = new List<int>();

        /// <summary>
        /// Every nested state reads its data through BattleStateBase.Instance. Because it is
        /// static, only the most recently built battle is visible to the states.
        /// </summary>
        public LJResourceBattle()
        {
            BattleStateBase.Instance = this;
        }

        /// <summary>
        /// The battle random is seeded from the prepared result's RandomSpeed, so a replay built
        /// from the same prepare data rolls the same numbers.
        /// </summary>
        protected override void OnLoadTabData()
        {
            random = new LogicBattleTool.Math.Random(LJUIDataResourceFight.Instance.FightePrepareResult.RandomSpeed);

            this.isAttacker = LJUIDataResourceFight.Instance.CharId == this.PlayerMeCharId;

            // OtherPlayer is a one-shot override. It forces attacker mode and is reset at once, so
            // the next fight goes back to the CharId comparison.
            if (LJUIDataResourceFight.Instance.OtherPlayer)
            {
                this.isAttacker = true;
                LJUIDataResourceFight.Instance.OtherPlayer = false;
            }

            // The challenger record becomes the left, player side and the accepter record becomes
            // the right, enemy side, whichever of the two the local player is.
            var record1 = LJParsePlayerTools.ParsePlayer(LJUIDataResourceFight.Instance.FightePrepareResult.Challenger);
            var heroes1 = LJUIDataResourceFight.Instance.ConvertRecordHero(record1);

            var record2 = LJParsePlayerTools.ParsePlayer(LJUIDataResourceFight.Instance.FightePrepareResult.Accepter);
            var heroes2 = LJUIDataResourceFight.Instance.ConvertRecordHero(record2);

            for (int i = 0; i < heroes1.Count; ++i)
            {
                this.playerHeros.Add(heroes1[i]);
            }

            for (int i = 0; i < heroes2.Count; ++i)
            {
                this.enemyHeros.Add(heroes2[i]);
            }

            // 排序
            for (int i = 0; i < this.playerHeros.Count - 1; ++i)
            {
                for (int j = 0; j < this.playerHeros.Count - i - 1; ++j)
                {
                    if (this.playerHeros[j].StandPosition > this.playerHeros[j + 1].StandPosition)
                    {
                        LJDtHero temp = this.playerHeros[j];
                        this.playerHeros[j] = this.playerHeros[j + 1];
                        this.playerHeros[j + 1] = temp;
                    }
                }
            }

            for (int i = 0; i < this.enemyHeros.Count - 1; ++i)
            {
                for (int j = 0; j < this.enemyHeros.Count - i - 1; ++j)
                {
                    if (this.enemyHeros[j].StandPosition > this.enemyHeros[j + 1].StandPosition)
                    {
                        LJDtHero temp = this.enemyHeros[j];
                        this.enemyHeros[j] = this.enemyHeros[j + 1];
                        this.enemyHeros[j + 1] = temp;
                    }
                }
            }

            // The scene loads asynchronously, and OnSceneLoaded runs when it finishes. Until then
            // the loading state keeps polling.
            scene.Load(201, this.OnSceneLoaded);
        }

        /// <summary>
        /// Sets up the scene once it has loaded: it marks the load as done, places the fighters,
        /// registers them with a new LogicBattle and assigns the enemy side's war items.
        /// </summary>
        protected void OnSceneLoaded()
        {
            this.sceneLoad = true;

            // The loading screen is shown non-modal and not auto-closing. It stays up through the
            // fight until the win or lose state hides it, except on the auto-fight paths, which
            // return without hiding it.
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = false;
            arg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(
                this,
                MsgTarget.UI,
                new LJMsgUIShow(LJUIGlobal.IdUILevelLoading, arg));

            // Both components go on the main camera, so the scene must have a Camera tagged as
            // main by this point.
            Camera.main.gameObject.AddComponent<LJDemageShower>();

            Camera.main.gameObject.AddComponent<LJTimeStopManager>();

            // Node2 is the centre the battle formation is placed around. GameObject.Find returns
            // null if it is missing, and then reading .transform fails.
            this.battlePoint = GameObject.Find("Node2").transform;

            // Exactly five slots per side, so each side supports at most five heroes; a sixth hero
            // would index past the born-point list.
            for (int i = 0; i < 5; ++i)
            {
                this.playerBornPoint.Add(GameObject.Find(string.Format("Left{0}", i + 1)).transform.position);
                // The battle point starts half of a 5-unit depth behind the anchor, then adds the
                // tool's lateral x and forward y offsets. For example, an offset of (1, 2) ends up
                // 1 unit to the right and 2 - 2.5 = -0.5 units along forward from Node2.
                this.playerBattlePoint.Add(this.battlePoint.position - this.battlePoint.forward * 5.0f * 0.5f
                    + this.battlePoint.right * BattleTool.Instance.LeftPostion[i].x
                    + this.battlePoint.forward * BattleTool.Instance.LeftPostion[i].y);
            }

            for (int i = 0; i < 5; ++i)
            {
                this.enemyBornPoint.Add(GameObject.Find(string.Format("Right{0}", i + 1)).transform.position);

                this.enemyBattlePoint.Add(this.battlePoint.position - this.battlePoint.forward * 5.0f * 0.5f
                    + this.battlePoint.right * BattleTool.Instance.RightPostion[i].x
                    + this.battlePoint.forward * BattleTool.Instance.RightPostion[i].y);
            }

            // Created only now, because the fighters need the scene positions above; the same
            // seeded random goes into the logic battle.
            this.logicBattle = new LogicBattle(BattleType.RESOURCEWAR, this.random, BattleTool.Instance);

            for (int i = 0; i < this.playerHeros.Count; ++i)
            {
                // AddFighter with true fills the left side, and the new LJFighter wraps
                // LeftFighters[i]. This assumes each call appends exactly one fighter, in the same
                // order as playerHeros.
                this.logicBattle.AddFighter(LJBattle.Instance.LoadFighter(this.playerHeros[i]), true, AddFighterType.FIRST);

                this.players.Add(new LJFighter(this.logicBattle.LeftFighters[i], this.playerHeros[i].Tab.ModelResId, i, this.isAttacker));
                this.players[i].StandPosition = this.playerHeros[i].StandPosition;
                // OnFightBegin runs here and again when the battle state begins.
                this.players[i].OnFightBegin();
                this.players[i].entity.SetPosition(this.playerBornPoint[i].x, this.playerBornPoint[i].y, this.playerBornPoint[i].z);
                this.players[i].TabId = this.playerHeros[i].Tab.Id;
                this.players[i].DeadVoiceId = this.playerHeros[i].Tab.DieVoice;
                this.players[i].IsPlayer = true;
                this.AllFighter.Add(this.players[i]);
            }

            for (int i = 0; i < this.enemyHeros.Count; ++i)
            {
                // Mirrors the player loop on the right side, wrapping RightFighters[i] and placing
                // each fighter at the matching Right born point.
                this.logicBattle.AddFighter(LJBattle.Instance.LoadFighter(this.enemyHeros[i]), false, AddFighterType.FIRST);

                this.enemys.Add(new LJFighter(this.logicBattle.RightFighters[i], this.enemyHeros[i].Tab.ModelResId, i, this.isAttacker));
                this.enemys[i].StandPosition = this.enemyHeros[i].StandPosition;
                this.enemys[i].OnFightBegin();
                this.enemys[i].entity.SetPosition(this.enemyBornPoint[i].x, this.enemyBornPoint[i].y, this.enemyBornPoint[i].z);
                this.enemys[i].TabId = this.enemyHeros[i].Tab.Id;
                this.enemys[i].DeadVoiceId = this.enemyHeros[i].Tab.DieVoice;
                this.enemys[i].IsPlayer = true;
                this.AllFighter.Add(this.enemys[i]);
            }

            // The left side always starts with zero of both war items. Only the right side's item
            // counts come from the server data below.
            this.logicBattle.SetItem(0, 0);

            int warItem1 = 0, warItem2 = 0;
            // Auto fights take item counts from the fight data's own WarItems map, and other
            // fights take them from the resource point's info. A missing map or a missing key "1"
            // or "2" leaves that count at 0.
            if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
            {
                if (LJUIDataResourceFight.Instance.WarItems != null)
                {
                    if (LJUIDataResourceFight.Instance.WarItems.ContainsKey("1"))
                    {
                        warItem1 = LJUIDataResourceFight.Instance.WarItems["1"];
                    }  

                    if (LJUIDataResourceFight.Instance.WarItems.ContainsKey("2"))
                    {
                        warItem2 = LJUIDataResourceFight.Instance.WarItems["2"];

                    }                     
                }
            }
            else
            {
                if (LJUIDataResourceFight.Instance.resourceInfo.WarItems != null)
                {
                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("1"))
                    {
                        warItem1 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["1"];
                    }

                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("2"))
                    {
                        warItem2 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["2"];

                    }
                }
            }
                       
            this.logicBattle.SetRightItem(warItem1, warItem2);
        }

        /// <summary>
        /// Returns true only when every fighter on both sides has a non-null entity and GameObj.
        /// The loop does not stop early, and if both lists are empty it returns true.
        /// </summary>
        private bool IsAllFighterLoadOver()
        {
            bool isLoadOver = true;

            for (int i = 0; i < this.players.Count; ++i)
            {
                if (this.players[i] == null || this.players[i].entity == null || this.players[i].entity.GameObj == null)
                {
                    isLoadOver = false;
                }
            }

            for (int i = 0; i < this.enemys.Count; ++i)
            {
                if (this.enemys[i] == null || this.enemys[i].entity == null || this.enemys[i].entity.GameObj == null)
                {
                    isLoadOver = false;
                }
            }

            return isLoadOver;
        }

        /// <summary>
        /// Runs the base update, then advances the state machine. When a state's update reports
        /// done, OnStateEnd supplies the next state, and that state's OnStateBegin runs in the same
        /// frame. A null next state stops the machine for good.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (this.battleState == null)
            {
                return;
            }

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
        /// Builds the occupy (grab) report in param. Summoned fighters, those with a SummonMaster,
        /// are left out, so only the original heroes are reported, and each gets its final HP,
        /// energy, rebirth flag, original index and table id.
        /// </summary>
        private void OnEndBattle(LJDtResourceFight.OPCharResourceGrabEnd param, LogicBattleTool.BattleResult win)
        {
            int deadCount = 0;
            param.FighteEndBase = new MercenarySoldier2.Protocols.LJFighteEndBase();
            param.FighteEndBase.Challenger = new List<MercenarySoldier2.Protocols.LJFighterInfo>();
            param.FighteEndBase.Accepter = new List<MercenarySoldier2.Protocols.LJFighterInfo>();
            for (int i = 0; i < this.players.Count; ++i)
            {
                if (this.players[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                MercenarySoldier2.Protocols.LJFighterInfo temp = new MercenarySoldier2.Protocols.LJFighterInfo();

                temp.CurHealth = this.players[i].LogicFighterDate.Hp;
                temp.CurEnergy = this.players[i].LogicFighterDate.Ep;
                temp.IsReborn = this.players[i].LogicFighterDate.IsRebirth;
                temp.Index = this.players[i].LogicFighterDate.OrgIndex;
                temp.Id = this.players[i].TabId;
                if (this.players[i].IsDead)
                {
                    deadCount += 1;
                }

                param.FighteEndBase.Challenger.Add(temp);
            }

            for (int i = 0; i < enemys.Count; ++i)
            {
                if (this.enemys[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                MercenarySoldier2.Protocols.LJFighterInfo temp = new MercenarySoldier2.Protocols.LJFighterInfo();

                temp.CurHealth = this.enemys[i].LogicFighterDate.Hp;
                temp.CurEnergy = this.enemys[i].LogicFighterDate.Ep;
                temp.IsReborn = this.enemys[i].LogicFighterDate.IsRebirth;
                temp.Index = this.enemys[i].LogicFighterDate.OrgIndex;
                temp.Id = this.enemys[i].TabId;

                param.FighteEndBase.Accepter.Add(temp);
            }

            // WIN maps to rank Three, TIMEEND to Timeout and LOSE to None. Any other result leaves
            // WarRank at whatever value the new LJFighteEndBase starts with.
            if (win == LogicBattleTool.BattleResult.WIN)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.Three;
            }
            else if (win == BattleResult.TIMEEND)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.Timeout;
            }
            else if (win == LogicBattleTool.BattleResult.LOSE)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.None;
            }

            // Each recorded input round is deep-copied into protocol types. ClickItemInput and
            // ClickDropItemInput are copied as new outer lists.
            List<List<MercenarySoldier2.Protocols.LJFireSkillInput>> fireSkillInfo = new List<List<MercenarySoldier2.Protocols.LJFireSkillInput>>();
            for (int i = 0; i < this.playerSkillInput.Count; ++i)
            {
                fireSkillInfo.Add(new List<MercenarySoldier2.Protocols.LJFireSkillInput>());
                foreach (KeyValuePair<ushort, byte> pair in this.playerSkillInput[i])
                {
                    fireSkillInfo[i].Add(new MercenarySoldier2.Protocols.LJFireSkillInput(pair.Key, pair.Value));
                }
            }

            List<List<ushort>> autoBattleInfo = new List<List<ushort>>();
            for (int i = 0; i < this.autoBattleInput.Count; ++i)
            {
                autoBattleInfo.Add(new List<ushort>());
                for (int j = 0; j < this.autoBattleInput[i].Count; ++j)
                {
                    autoBattleInfo[i].Add(this.autoBattleInput[i][j]);
                }
            }

            // The change lists are walked by the count of the Out list and index the In list with
            // the same i, so both lists must have the same number of rounds. Each round is copied
            // into a new dictionary, so the report still holds its data after EndBattleInit clears
            // the sources.
            List<Dictionary<ushort, int>> changeOut = new List<Dictionary<ushort, int>>();
            List<Dictionary<ushort, int>> changeIn = new List<Dictionary<ushort, int>>();
            for (int i = 0; i < this.playerClickChangeFighterOut.Count; ++i)
            {
                changeOut.Add(new Dictionary<ushort, int>());
                foreach (KeyValuePair<ushort, int> pair in this.playerClickChangeFighterOut[i])
                {
                    changeOut[i].Add(pair.Key, pair.Value);
                }

                changeIn.Add(new Dictionary<ushort, int>());
                foreach (KeyValuePair<ushort, int> pair in this.playerClickChangeFighterIn[i])
                {
                    changeIn[i].Add(pair.Key, pair.Value);
                }
            }

            param.FighteEndBase.FireSkillInfo = fireSkillInfo;
            param.FighteEndBase.AutoBattleInfo = autoBattleInfo;
            param.FighteEndBase.ClickItemInput = CopyList(this.playerClickItemInput);
            param.FighteEndBase.ClickDropItemInput = CopyList(this.playerClickDropItemInput);
            param.FighteEndBase.ChangeOut = changeOut;
            param.FighteEndBase.ChangeIn = changeIn;
            // Records whether each of the two war items was used during this fight. EndBattleInit
            // resets both flags.
            param.FighteEndBase.UsePos1 = this.Item1Used;
            param.FighteEndBase.UsePos2 = this.Item2Used;
        }

        /// <summary>
        /// Returns null for null. Otherwise it returns a new list with the same elements, so
        /// clearing the source later does not empty the copy, but reference elements are still
        /// shared.
        /// </summary>
        private static List<T> CopyList<T>(List<T> source)
        {
            return source == null ? null : new List<T>(source);
        }

        /// <summary>
        /// Builds the plunder (rob) report. Its steps match OnEndBattle exactly; only the type of
        /// the report parameter differs.
        /// </summary>
        private void OnEndBattle1(LJDtResourceFight.OPCharResourceRobEnd param, LogicBattleTool.BattleResult win)
        {
            int deadCount = 0;
            param.FighteEndBase = new MercenarySoldier2.Protocols.LJFighteEndBase();
            param.FighteEndBase.Challenger = new List<MercenarySoldier2.Protocols.LJFighterInfo>();
            param.FighteEndBase.Accepter = new List<MercenarySoldier2.Protocols.LJFighterInfo>();
            for (int i = 0; i < this.players.Count; ++i)
            {
                if (this.players[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                MercenarySoldier2.Protocols.LJFighterInfo temp = new MercenarySoldier2.Protocols.LJFighterInfo();

                temp.CurHealth = this.players[i].LogicFighterDate.Hp;
                temp.CurEnergy = this.players[i].LogicFighterDate.Ep;
                temp.IsReborn = this.players[i].LogicFighterDate.IsRebirth;
                temp.Index = this.players[i].LogicFighterDate.OrgIndex;
                temp.Id = this.players[i].TabId;
                if (this.players[i].IsDead)
                {
                    deadCount += 1;
                }

                param.FighteEndBase.Challenger.Add(temp);
            }

            for (int i = 0; i < enemys.Count; ++i)
            {
                if (this.enemys[i].LogicFighterDate.SummonMaster != null)
                {
                    continue;
                }

                MercenarySoldier2.Protocols.LJFighterInfo temp = new MercenarySoldier2.Protocols.LJFighterInfo();

                temp.CurHealth = this.enemys[i].LogicFighterDate.Hp;
                temp.CurEnergy = this.enemys[i].LogicFighterDate.Ep;
                temp.IsReborn = this.enemys[i].LogicFighterDate.IsRebirth;
                temp.Index = this.enemys[i].LogicFighterDate.OrgIndex;
                temp.Id = this.enemys[i].TabId;

                param.FighteEndBase.Accepter.Add(temp);
            }

            // The result maps to a rank the same way as in the grab report, and unmatched results
            // again leave the default rank.
            if (win == LogicBattleTool.BattleResult.WIN)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.Three;
            }
            else if (win == BattleResult.TIMEEND)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.Timeout;
            }
            else if (win == LogicBattleTool.BattleResult.LOSE)
            {
                param.FighteEndBase.WarRank = MercenarySoldier2.Protocols.LJWarRankEnum.None;
            }

            // Each recorded round becomes its own list of skill inputs, built from the key and
            // value of every pair, so the round order is kept.
            List<List<MercenarySoldier2.Protocols.LJFireSkillInput>> fireSkillInfo = new List<List<MercenarySoldier2.Protocols.LJFireSkillInput>>();
            for (int i = 0; i < this.playerSkillInput.Count; ++i)
            {
                fireSkillInfo.Add(new List<MercenarySoldier2.Protocols.LJFireSkillInput>());
                foreach (KeyValuePair<ushort, byte> pair in this.playerSkillInput[i])
                {
                    fireSkillInfo[i].Add(new MercenarySoldier2.Protocols.LJFireSkillInput(pair.Key, pair.Value));
                }
            }

            List<List<ushort>> autoBattleInfo = new List<List<ushort>>();
            for (int i = 0; i < this.autoBattleInput.Count; ++i)
            {
                autoBattleInfo.Add(new List<ushort>());
                for (int j = 0; j < this.autoBattleInput[i].Count; ++j)
                {
                    autoBattleInfo[i].Add(this.autoBattleInput[i][j]);
                }
            }

            List<Dictionary<ushort, int>> changeOut = new List<Dictionary<ushort, int>>();
            List<Dictionary<ushort, int>> changeIn = new List<Dictionary<ushort, int>>();
            // As in the grab report, playerClickChangeFighterIn must have at least as many rounds
            // as the Out list.
            for (int i = 0; i < this.playerClickChangeFighterOut.Count; ++i)
            {
                changeOut.Add(new Dictionary<ushort, int>());
                foreach (KeyValuePair<ushort, int> pair in this.playerClickChangeFighterOut[i])
                {
                    changeOut[i].Add(pair.Key, pair.Value);
                }

                changeIn.Add(new Dictionary<ushort, int>());
                foreach (KeyValuePair<ushort, int> pair in this.playerClickChangeFighterIn[i])
                {
                    changeIn[i].Add(pair.Key, pair.Value);
                }
            }

            param.FighteEndBase.FireSkillInfo = fireSkillInfo;
            param.FighteEndBase.AutoBattleInfo = autoBattleInfo;
            param.FighteEndBase.ClickItemInput = CopyList(this.playerClickItemInput);
            param.FighteEndBase.ClickDropItemInput = CopyList(this.playerClickDropItemInput);
            param.FighteEndBase.ChangeOut = changeOut;
            param.FighteEndBase.ChangeIn = changeIn;
            param.FighteEndBase.UsePos1 = this.Item1Used;
            param.FighteEndBase.UsePos2 = this.Item2Used;
        }

        /// <summary>
        /// This resets the recorded inputs and item-used flags once they have been sent, so the
        /// next fight starts with empty input history. The report keeps its own copies of the
        /// click input lists.
        /// </summary>
        public void EndBattleInit()
        {
            this.Item1Used = false;
            this.Item2Used = false;
            this.playerSkillInput.Clear();
            this.autoBattleInput.Clear();
            this.playerClickItemInput.Clear();
            this.playerClickDropItemInput.Clear();
            this.playerClickChangeFighterOut.Clear();
            this.playerClickChangeFighterIn.Clear();
        }

        /// <summary>
        /// Runs the base cleanup, then destroys every fighter and clears both lists. After this the
        /// lists are empty, so IsAllFighterLoadOver would return true.
        /// </summary>
        public override void DestroyResource()
        {
            base.DestroyResource();

            for (int i = 0; i < this.players.Count; ++i)
            {
                this.players[i].Destroy();
                this.players[i] = null;
            }

            for (int i = 0; i < this.enemys.Count; ++i)
            {
                this.enemys[i].Destroy();
                this.enemys[i] = null;
            }

            this.players.Clear();
            this.enemys.Clear();

            // winSound exists only if the win state ran.
            if (this.winSound != null)
            {
                this.winSound.Unload(false);
            }
        }

        /// <summary>
        /// The contract for every phase: OnStateBegin runs when the phase starts, OnStateUpdate
        /// runs each frame and returns true when the phase is done, and OnStateEnd returns the next
        /// phase, or null to stop.
        /// </summary>
        public abstract class BattleStateBase
        {
            /// <summary>
            /// Set by the LJResourceBattle constructor, and the only way the nested states reach
            /// the battle's fighters, points and input lists.
            /// </summary>
            public static LJResourceBattle Instance;
            /// <summary>
            /// Recorded in OnStateBegin. The timed states measure their elapsed time against it.
            /// </summary>
            protected float StateBeginTime;

            public abstract void OnStateBegin();

            public abstract bool OnStateUpdate();

            public abstract BattleStateBase OnStateEnd();

            protected BattleStateBase()
            {
            }
        }

        /// <summary>
        /// Waits until the scene has loaded and every fighter's game object exists, then fills the
        /// loading bar and moves on to the walk-in.
        /// </summary>
        public class BattleStateLoading : BattleStateBase
        {
            public BattleStateLoading()
            {
            }

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;
            }

            /// <summary>
            /// Polled every frame. It checks the scene flag first, so fighter entities are not
            /// scanned until the scene is up.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (LJResourceBattle.BattleStateBase.Instance.SceneLoad && LJResourceBattle.BattleStateBase.Instance.IsAllFighterLoadOver())
                {
                    return true;
                }

                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                LJResourceBattle.BattleStateBase.Instance.levelLoading.SetProgress(1);
                return new BattleStateBattleReady();
            }
        }

        /// <summary>
        /// The walk-in phase: each fighter runs from its born point to its battle point over one
        /// shared duration, kept on the ground with downward raycasts, then snaps to its exact
        /// battle point.
        /// </summary>
        public class BattleStateBattleReady : BattleStateBase
        {
            /// <summary>
            /// The 1-second default is replaced in OnStateBegin by the measured travel time.
            /// </summary>
            private float readyTime = 1.0f; 

            public BattleStateBattleReady()
            {
            }

            /// <summary>
            /// Walk speed in world units per second, used only to work out readyTime.
            /// </summary>
            private static float readySpeed = 5.0f;

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;

                // Dead fighters and fighters without an entity are skipped here and in every loop
                // of this state.
                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                {
                    if (LJResourceBattle.BattleStateBase.Instance.players[i].IsDead
                        || LJResourceBattle.BattleStateBase.Instance.players[i].entity == null)
                    {
                        continue;
                    }
                    Vector3 born = LJResourceBattle.BattleStateBase.Instance.playerBornPoint[i];
                    LJResourceBattle.BattleStateBase.Instance.players[i].entity.SetPosition(born.x, born.y, born.z);

                    // PositionId is 1-based, so PositionId - 1 picks the battle slot; the fighter
                    // is turned toward that slot before the run animation starts.
                    Vector3 forward = LJResourceBattle.BattleStateBase.Instance.playerBattlePoint[LJResourceBattle.BattleStateBase.Instance.players[i].PositionId - 1]
                        - LJResourceBattle.BattleStateBase.Instance.playerBornPoint[i];
                    forward = forward.normalized;

                    LJResourceBattle.BattleStateBase.Instance.players[i].entity.SetForward(forward.x, forward.y, forward.z);

                    LJResourceBattle.BattleStateBase.Instance.players[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                {
                    if (LJResourceBattle.BattleStateBase.Instance.enemys[i].IsDead
                        || LJResourceBattle.BattleStateBase.Instance.enemys[i].entity == null)
                    {
                        continue;
                    }
                    Vector3 born = LJResourceBattle.BattleStateBase.Instance.enemyBornPoint[i];
                    LJResourceBattle.BattleStateBase.Instance.enemys[i].entity.SetPosition(born.x, born.y, born.z);

                    Vector3 forward = LJResourceBattle.BattleStateBase.Instance.enemyBattlePoint[LJResourceBattle.BattleStateBase.Instance.enemys[i].PositionId - 1]
                        - LJResourceBattle.BattleStateBase.Instance.enemyBornPoint[i];
                    forward = forward.normalized;

                    LJResourceBattle.BattleStateBase.Instance.enemys[i].entity.SetForward(forward.x, forward.y, forward.z);

                    LJResourceBattle.BattleStateBase.Instance.enemys[i].PlayAnimation("run", 2, 1.0f, FighterAnimationLayer.Run);
                }

                // The duration comes from the first player's path alone, and every fighter walks
                // for that same time. For example, a 10-unit path at speed 5 takes 2 seconds. This
                // needs at least one player.
                Vector3 target = LJResourceBattle.BattleStateBase.Instance.playerBattlePoint[LJResourceBattle.BattleStateBase.Instance.players[0].PositionId - 1];
                this.readyTime = (target - LJResourceBattle.BattleStateBase.Instance.playerBornPoint[0]).magnitude / readySpeed;
            }

            /// <summary>
            /// Once the duration has passed, every live fighter is placed exactly on its battle
            /// point and the state ends. Until then, each fighter is interpolated along its path.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (Time.time - this.StateBeginTime > this.readyTime)
                {
                    for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                    {
                        if (LJResourceBattle.BattleStateBase.Instance.players[i].IsDead
                            || LJResourceBattle.BattleStateBase.Instance.players[i].entity == null)
                        {
                            continue;
                        }

                        Vector3 target = LJResourceBattle.BattleStateBase.Instance.playerBattlePoint[LJResourceBattle.BattleStateBase.Instance.players[i].PositionId - 1];
                        LJResourceBattle.BattleStateBase.Instance.players[i].entity.SetPosition(target.x, target.y, target.z);
                    }

                    for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                    {
                        if (LJResourceBattle.BattleStateBase.Instance.enemys[i].IsDead
                            || LJResourceBattle.BattleStateBase.Instance.enemys[i].entity == null)
                        {
                            continue;
                        }
                        Vector3 target = LJResourceBattle.BattleStateBase.Instance.enemyBattlePoint[LJResourceBattle.BattleStateBase.Instance.enemys[i].PositionId - 1];
                        LJResourceBattle.BattleStateBase.Instance.enemys[i].entity.SetPosition(target.x, target.y, target.z);
                    }

                    return true;
                }

                // The interpolation factor is elapsed time divided by readyTime. For example, 1
                // second into a 2-second walk gives 0.5, which is halfway along.
                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                {
                    if (LJResourceBattle.BattleStateBase.Instance.players[i].IsDead
                        || LJResourceBattle.BattleStateBase.Instance.players[i].entity == null)
                    {
                        continue;
                    }

                    // In this method the start point is also looked up by PositionId - 1, the same
                    // slot index as the target.
                    Vector3 lerp = LJResourceBattle.BattleStateBase.Instance.playerBattlePoint[LJResourceBattle.BattleStateBase.Instance.players[i].PositionId - 1];
                    lerp = Vector3.Lerp(LJResourceBattle.BattleStateBase.Instance.playerBornPoint[LJResourceBattle.BattleStateBase.Instance.players[i].PositionId - 1], lerp, (Time.time - this.StateBeginTime) / this.readyTime);

                    RaycastHit hit;
                    // A ray cast from 5 units above the interpolated point, 20 units down, against
                    // layer 13 only (mask 1 << 13). A hit takes the ground height and keeps the x
                    // and z from the interpolated point; a miss keeps the interpolated height.
                    if (Physics.Raycast(new Ray(lerp + Vector3.up * 5.0f, Vector3.down), out hit, 20.0f, 1 << 13))
                    {
                        LJResourceBattle.BattleStateBase.Instance.players[i].entity.SetPosition(lerp.x, hit.point.y, lerp.z);
                    }
                    else
                    {
                        LJResourceBattle.BattleStateBase.Instance.players[i].entity.SetPosition(lerp.x, lerp.y, lerp.z);
                    }
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                {
                    if (LJResourceBattle.BattleStateBase.Instance.enemys[i].IsDead
                        || LJResourceBattle.BattleStateBase.Instance.enemys[i].entity == null)
                    {
                        continue;
                    }

                     // Enemies follow the same interpolation over the same readyTime.
                     Vector3 lerp = LJResourceBattle.BattleStateBase.Instance.enemyBattlePoint[LJResourceBattle.BattleStateBase.Instance.enemys[i].PositionId - 1];
                     lerp = Vector3.Lerp(LJResourceBattle.BattleStateBase.Instance.enemyBornPoint[LJResourceBattle.BattleStateBase.Instance.enemys[i].PositionId - 1], lerp, (Time.time - this.StateBeginTime) / this.readyTime);

                     RaycastHit hit;
                     // The enemy ray starts 2 units above the point and is cast 10 units down,
                     // also against layer 13 only.
                     if (Physics.Raycast(new Ray(lerp + Vector3.up * 2.0f, Vector3.down), out hit, 10.0f, 1 << 13))
                     {
                         LJResourceBattle.BattleStateBase.Instance.enemys[i].entity.SetPosition(lerp.x, hit.point.y, lerp.z);
                     }
                     else
                     {
                         LJResourceBattle.BattleStateBase.Instance.enemys[i].entity.SetPosition(lerp.x, lerp.y, lerp.z);
                     }
                }

                // Returns false so the walk-in continues. Only the time-out branch above ends it,
                // in the frame it snaps fighters into place.
                return false;
            }

            public override BattleStateBase OnStateEnd()
            {
                return new BattleStateBattle();
            }
        }

        /// <summary>
        /// The fight itself: it hands both sides to an LJSingleBattle, steps it each frame until a
        /// result arrives, plays out the end actions and then produces the report and the next
        /// state.
        /// </summary>
        public class BattleStateBattle : BattleStateBase
        {
            private LJSingleBattle singleBattle;

            /// <summary>
            /// Set together with isEnd when a result arrives. It selects the win state rather than
            /// the lose state.
            /// </summary>
            private bool isWin;

            private bool isEnd;

            /// <summary>
            /// A value of default(BattleResult) means the fight is still running; any other value
            /// ends it.
            /// </summary>
            private BattleResult result;

            public BattleStateBattle()
            {
            }

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;

                // The camera's Animator is turned off so it no longer drives the transform. Follow
                // is then started from a point 20 units ahead of the camera, keeping its current
                // rotation. If no BattleCamera exists, the camera is left alone.
                GameObject cameraMove = GameObject.Find("BattleCamera");
                if (cameraMove != null)
                {
                    Animator animator = cameraMove.GetComponent<Animator>();
                    animator.enabled = false;

                    Vector3 cameraTarget = cameraMove.transform.TransformPoint(Vector3.forward * 20.0f);
                    Quaternion cameraRotation = cameraMove.transform.rotation;

                    LJBhvKeepFollow follow = cameraMove.GetComponent<LJBhvKeepFollow>();
                    follow.InitForArena(cameraTarget, cameraRotation);
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                {
                    LJResourceBattle.BattleStateBase.Instance.players[i].OnFightBegin();
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                {
                    LJResourceBattle.BattleStateBase.Instance.enemys[i].OnFightBegin();
                }

                this.singleBattle = new LJSingleBattle(
                    LJResourceBattle.BattleStateBase.Instance.logicBattle, 
                    LJResourceBattle.BattleStateBase.Instance.players, 
                    LJResourceBattle.BattleStateBase.Instance.enemys,
                    LJResourceBattle.BattleStateBase.Instance.battlePoint);

                // Replays and auto fights give the single battle the stored end report, so
                // PlayBackOption can feed the recorded inputs back in.
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight || LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
                {
                    this.singleBattle.FighteEndBase = LJUIHelperFight.Instance.FighteEndBase;
                }
            }

            /// <summary>
            /// After a result, every frame goes to the end actions until IsBattleActionEnd is true,
            /// and only then does the state end. The frame where the result arrives always returns
            /// false, so the end actions run for at least one update.
            /// </summary>
            public override bool OnStateUpdate()
            {
                if (this.isEnd)
                {
                    this.singleBattle.UpdateBattleEnd();
                    return this.singleBattle.IsBattleActionEnd();
                }

                // In playback modes, the recorded inputs are applied before each battle step.
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight || LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
                {
                    this.singleBattle.PlayBackOption();
                }

                this.result = this.singleBattle.Update();
                if (this.result == LogicBattleTool.BattleResult.WIN)
                {
                    this.isEnd = true;
                    this.isWin = true;
                    this.singleBattle.Battle.OnBattleEnd();
                    return false;
                }
                else if (this.result != default(LogicBattleTool.BattleResult))
                {
                    this.isEnd = true;
                    this.isWin = false;
                    this.singleBattle.Battle.OnBattleEnd();
                    return false;
                }

                return false;
            }

            /// <summary>
            /// Ends the fight on both sides. For a live resource fight only, it stores this fight's
            /// inputs as one new round, builds and sends the report for the current war type and
            /// keeps it in the fight helper, then records damage and clears the input history.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                {
                    LJResourceBattle.BattleStateBase.Instance.players[i].OnFightEnd();
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                {
                    LJResourceBattle.BattleStateBase.Instance.enemys[i].OnFightEnd();
                }

                this.singleBattle.OnBattleEnd();

                // Replay and auto fights skip this block, so they add no input rounds and send no
                // report.
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
                {
                    LJResourceBattle.BattleStateBase.Instance.playerSkillInput.Add(this.singleBattle.PlayerInput);
                    LJResourceBattle.BattleStateBase.Instance.autoBattleInput.Add(this.singleBattle.AutoBattle);
                    // Occupy fights send a grab-end report; both kinds of plunder fight send a
                    // rob-end report. Any other war type sends nothing.
                    if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.OccupyFight)
                    {
                        LJDtResourceFight.OPCharResourceGrabEnd data = new LJDtResourceFight.OPCharResourceGrabEnd();
                        data.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                        LJResourceBattle.BattleStateBase.Instance.OnEndBattle(data, this.result);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, new LJDtOperationParam[] { data }));
                        // The helper keeps the report, and the battle state gives that helper
                        // field to LJSingleBattle in replay and auto fights.
                        LJUIHelperFight.Instance.FighteEndBase = data.FighteEndBase;
                    }
                    else if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.PlunderFight
                        || LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.NoNamePlunderFight)
                    {
                        LJDtResourceFight.OPCharResourceRobEnd data = new LJDtResourceFight.OPCharResourceRobEnd();
                        data.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                        LJResourceBattle.BattleStateBase.Instance.OnEndBattle1(data, this.result);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, new LJDtOperationParam[] { data }));
                        LJUIHelperFight.Instance.FighteEndBase = data.FighteEndBase;
                    }
                }

                this.GetTotleDemage();

                // This must run after the report is built, because the report is built from the
                // input lists this clears.
                LJResourceBattle.BattleStateBase.Instance.EndBattleInit();

                if (this.isWin)
                {
                    return new BattleStateWin();
                }
                else
                {
                    return new BattleStateLose();
                }
            }

            /// <summary>
            /// The damage lists are passed by ref, so GetAttackDemage may fill them or replace
            /// them. Entry i then becomes challenger or defender hero damage slot i in
            /// LJUIDataFight.
            /// </summary>
            private void GetTotleDemage()
            {
                this.singleBattle.GetAttackDemage(ref LJResourceBattle.BattleStateBase.Instance.heroDemage, ref LJResourceBattle.BattleStateBase.Instance.monsterDemage);

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.heroDemage.Count; ++i)
                {
                    LJUIDataFight.Instance.SetChallengerHeroDamage(i, LJResourceBattle.BattleStateBase.Instance.heroDemage[i]);
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.monsterDemage.Count; ++i)
                {
                    LJUIDataFight.Instance.SetDefenderHeroDamage(i, LJResourceBattle.BattleStateBase.Instance.monsterDemage[i]);
                }
            }
        }

        /// <summary>
        /// The victory phase: surviving players play their victory animation, the win sound plays,
        /// and after three seconds the result screen or the auto-fight handler takes over.
        /// </summary>
        public class BattleStateWin : BattleStateBase
        {
            /// <summary>
            /// Seconds of victory display before OnStateEnd runs.
            /// </summary>
            private const float victoryTime = 3.0f;

            public BattleStateWin()
            {
            }

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.players.Count; ++i)
                {
                    if (!LJResourceBattle.BattleStateBase.Instance.players[i].IsDead)
                    {
                        // Victory and stand are queued on separate animation layers, so the
                        // fighter can return to standing after the victory animation.
                        LJResourceBattle.BattleStateBase.Instance.players[i].PlayAnimation("victory", 1, 1.0f, FighterAnimationLayer.Victory);
                        LJResourceBattle.BattleStateBase.Instance.players[i].PlayAnimation("stand", 2, 1.0f, FighterAnimationLayer.Stand);
                    }
                }

                LJResourceBattle.BattleStateBase.Instance.winSound = new LJSound();
                // The sound loads asynchronously and plays in the load callback. DestroyResource
                // unloads it later.
                LJResourceBattle.BattleStateBase.Instance.winSound.Load(171004, this.OnLoadWinSound);
            }

            public override bool OnStateUpdate()
            {
                if (Time.time - this.StateBeginTime > victoryTime)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Auto fights hand control back to the fight helper and skip the analytics and the
            /// result screens. Other fights log the win, show the win screen and hide the loading
            /// screen. Both paths return null, which stops the state machine.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
                {
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFight);
                    return null;
                }

                // 打点
                LJTalkingDataShareSdkScript.Instance.OnCompleted("ResourceBattle");

                UpsightSDK.Instance.OnMissionComplete(LJFightType.ResourceFight, "win", 1, false);

                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIShow(LJUIGlobal.IdUIFightWin, arg));

                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIHide(LJUIGlobal.IdUILevelLoading));

                return null;
            }

            private void OnLoadWinSound()
            {
                LJResourceBattle.BattleStateBase.Instance.winSound.Play();
            }
        }

        /// <summary>
        /// The defeat phase: it grays out the main camera, lets the surviving enemies play their
        /// victory animation, and after three seconds shows the lose screen or hands control to the
        /// auto-fight handler.
        /// </summary>
        public class BattleStateLose : BattleStateBase
        {
            private const float loseTime = 3.0f;

            public BattleStateLose()
            {
            }

            public override void OnStateBegin()
            {
                this.StateBeginTime = Time.time;

                // 变灰
                if (Camera.main != null)
                {
                    // The grayscale effect is added only when a main camera exists, so a missing
                    // camera does not throw here.
                    Camera.main.gameObject.AddComponent<LJGrayscaleEffect>();
                }

                for (int i = 0; i < LJResourceBattle.BattleStateBase.Instance.enemys.Count; ++i)
                {
                    if (!LJResourceBattle.BattleStateBase.Instance.enemys[i].IsDead)
                    {
                        LJResourceBattle.BattleStateBase.Instance.enemys[i].PlayAnimation("victory", 1, 1.0f, FighterAnimationLayer.Victory);
                        LJResourceBattle.BattleStateBase.Instance.enemys[i].PlayAnimation("stand", 2, 1.0f, FighterAnimationLayer.Stand);
                    }
                }
            }

            public override bool OnStateUpdate()
            {
                if (Time.time - this.StateBeginTime > loseTime)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Auto fights go back to the helper with the fight-again action and skip the analytics
            /// and the UI. Otherwise it reports the failure, shows the lose screen and hides the
            /// loading screen, then returns null to stop the state machine.
            /// </summary>
            public override BattleStateBase OnStateEnd()
            {
                if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceAutoFight)
                {
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFightAgain);
                    return null;
                }

                LJTalkingDataShareSdkScript.Instance.OnFaild("PVP", string.Empty);

                UpsightSDK.Instance.OnMissionComplete(LJFightType.ResourceFight, "lose", 1, false);

                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIShow(LJUIGlobal.IdUIFightLose, arg));

                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIHide(LJUIGlobal.IdUILevelLoading));

                return null;
            }
        }
    }
}
