/*
 * Battle logic tests that run LogicBattle frame by frame with BattleTool, on monster teams read
 * from the project's config text files. TableBattle loads each table with Table, which drives
 * LJDtConfig's non-public reading steps by reflection, and hands it to LJBattle as the data layer
 * would. NewBattle seeds the battle's random and seats fighters on both sides. The checks cover
 * same-seed replays, time-out, final-skill energy, buffs, drops, rebound deaths,
 * culture-independent parsing and auto battle. Every fact builds a new TableBattle first. The
 * story mission fact loads this assembly again into a collectible FreshContext and calls
 * StartLoginTests' helpers by reflection to play a mission from login back to the city.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Logic.Battle;
using LogicBattleTool;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Battles of monster teams from the config tables in Assets/Resources/Config, run by
    /// LogicBattle with the game's BattleTool, 0.1 s a frame as LJSingleBattle runs them.
    /// (The story mission test runs a game, so the class is in the started-game collection.)
    /// </summary>
    [Collection("Started game")]
    public class BattleTests
    {
        /// <summary>
        /// The battle tables handed to LJBattle the way the data layer's replies are in LJBattle.Load.
        /// </summary>
        private class TableBattle : LJBattle
        {
            /// <summary>
            /// Kept so that TeamOf can read team rows; the other tables are only handed to
            /// LJBattle.
            /// </summary>
            public LJDtMonsterTeamCfg MonsterTeams { get; private set; }

            public TableBattle()
            {
                // Each table is passed to OnTabDataQueried, the handler that receives the data
                // layer's replies.
                MonsterTeams = Table(new LJPDtMonsterTeamCfg(), "MonsterTeam");
                OnTabDataQueried(MonsterTeams);
                OnTabDataQueried(Table(new LJPDtMonsterCfg(), "Monster"));
                OnTabDataQueried(Table(new LJPDtSkillCfg(), "Skill"));
                OnTabDataQueried(Table(new LJPDtBattleSkillCfg(), "BattleSkill"));
                // Skill actions are the view's (effects and sounds to preload through the game's
                // resource manager, which does not run here); the logic needs none.
                OnTabDataQueried(new LJPDtSkillActionCfg());
                OnTabDataQueried(Table(new LJPDtBuffCfg(), "Buff"));
                OnTabDataQueried(Table(new LJPDtPItemCfg(), "PItem"));
            }
        }

        /// <summary>
        /// Fills a table from its text as LJDtConfig's QPAll part does: line 2 names the columns,
        /// data starts on line 3.
        /// </summary>
        private static T Table<T>(T cfg, string name) where T : LJDtConfig
        {
            // Row 0 of the file is skipped, row 1 gives the column names, and every row from index
            // 2 on is data, so a file needs at least two lines.
            string[] lines = File.ReadAllLines(Path.Combine(ConfigDir(), name + ".txt"));
            // The cast to object passes the split row as one argument, instead of spreading it
            // over the params array.
            Call(cfg, "ReadTitleInfos", (object)lines[1].Split('\t'));
            for (int i = 2; i < lines.Length; i++)
            {
                object tab = Call(cfg, "ReadInstance", (object)lines[i].Split('\t'));
                // A null from ReadInstance means the line gave no row, and it is skipped.
                if (tab != null)
                {
                    Call(cfg, "AddTab", tab);
                }
            }
            // Called once, after every row has been read with those column names.
            Call(cfg, "ReleaseTitleInfos");
            return cfg;
        }

        private static object Call(LJDtConfig cfg, string method, params object[] args)
        {
            // The methods are found on the LJDtConfig base type, whatever subclass cfg is.
            return typeof(LJDtConfig).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cfg, args);
        }

        /// <summary>
        /// Walks up from the test output folder, one parent at a time, until a folder holding
        /// Assets/Resources/Config appears; past the root it throws.
        /// </summary>
        private static string ConfigDir()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "Assets", "Resources", "Config");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
            throw new DirectoryNotFoundException("Assets/Resources/Config");
        }

        private static List<int> TeamOf(TableBattle tables, int teamId)
        {
            LJDtMonsterTeamTab team = tables.MonsterTeams.GetTab(teamId) as LJDtMonsterTeamTab;
            // A team has five monster slots, and ids of 0 or less are dropped as empty, with order
            // kept: a team of 2001, 2001, 0, 0, 0 gives [2001, 2001].
            return new List<int> { team.Monster1, team.Monster2, team.Monster3, team.Monster4, team.Monster5 }.Where(id => id > 0).ToList();
        }

        private static LogicBattle NewBattle(int seed, IEnumerable<int> left, IEnumerable<int> right)
        {
            // The seeded random is the battle's only source of chance, so the same seed with the
            // same fighters replays the same battle.
            LogicBattle battle = new LogicBattle(BattleType.NORMAL, new LogicBattleTool.Math.Random(seed), BattleTool.Instance);
            foreach (int id in left)
            {
                // true seats a fighter on the left, and false below seats it on the right.
                battle.AddFighter(BattleTool.Instance.LoadMonster(id), true, AddFighterType.FIRST);
            }
            foreach (int id in right)
            {
                battle.AddFighter(BattleTool.Instance.LoadMonster(id), false, AddFighterType.FIRST);
            }
            battle.SetItem(0, 0);
            return battle;
        }

        /// <summary>
        /// There is no frame cap: the loop ends only when Update sets a result other than NONE.
        /// </summary>
        private static BattleResult RunToEnd(LogicBattle battle)
        {
            BattleResult result = BattleResult.NONE;
            while (result == BattleResult.NONE)
            {
                battle.Update(ref result);
            }
            return result;
        }

        private static string Outcome(LogicBattle battle, BattleResult result)
        {
            // A summary like "WIN 120 850/30,0/0": the result, the frame count, then hp/energy for
            // each fighter, left side first, so two equal strings mean battles equal in all these
            // values.
            return result + " " + battle.FrameCount + " "
                + string.Join(",", battle.LeftFighters.Concat(battle.RightFighters).Select(f => f.Hp + "/" + f.Ep));
        }

        /// <summary>
        /// The final skill of monster 2002 in the tables, and a battle in which 2002 stands alone
        /// on the left with the given energy against team 2.
        /// </summary>
        private static LogicBattle FinalSkillBattle(TableBattle tables, int energy, out LogicFighter hero)
        {
            // Seed 1, with monster 2002 alone against team 2; its energy is then set directly,
            // bypassing whatever it starts with.
            LogicBattle battle = NewBattle(1, new[] { 2002 }, TeamOf(tables, 2));
            hero = battle.LeftFighters[0];
            hero.Ep = energy;
            return battle;
        }

        private static int FinalSkillCost(TableBattle tables)
        {
            LJDtSkillTab skill = tables.GetSkill(tables.GetMonster(2002).ActiveSkill);
            // The battle skill's Ep is negated to give the cost, so an Ep of -100 is a cost of
            // 100; the final-skill fact checks the result is positive.
            return -tables.GetBattleSkill(skill.BattleSkillId).Ep;
        }

        /// <summary>
        /// Runs up to frames frames, pressing the final skill button of the fighter's slot each
        /// frame when press is set, until its final skill begins. Returns the frame it began on
        /// (-1 for never) and the energy left at that moment.
        /// </summary>
        private static int FinalSkillFrame(LogicBattle battle, LogicFighter hero, bool press, int frames, out int energy)
        {
            // -1 marks a final skill not seen yet. The handler records only the first one, with
            // the energy the hero has at that moment.
            int frame = -1;
            int left = -1;
            hero.OnFighterSkillBegin += skill =>
            {
                if (skill.SkillUseType == SkillType.FINAL_SKILL && frame < 0)
                {
                    frame = battle.FrameCount;
                    left = hero.Ep;
                }
            };
            BattleResult result = BattleResult.NONE;
            // Stops at the frame limit, at the end of the battle, or once the final skill has
            // begun.
            for (int i = 0; i < frames && result == BattleResult.NONE && frame < 0; i++)
            {
                if (press)
                {
                    // The argument is a bit mask of slots: index 0 gives 1 and index 2 gives 4.
                    battle.UseFighterFinalSkill(1 << hero.Index);
                }
                battle.Update(ref result);
            }
            energy = left;
            return frame;
        }

        [Fact]
        public void TeamsFromTheTablesFightToTheSameResultForTheSameSeed()
        {
            TableBattle tables = new TableBattle();
            LogicBattle first = NewBattle(7, TeamOf(tables, 3), TeamOf(tables, 2));
            BattleResult result = RunToEnd(first);
            LogicBattle second = NewBattle(7, TeamOf(tables, 3), TeamOf(tables, 2));
            BattleResult again = RunToEnd(second);

            // The reference battle must end by one side winning, not by time-out.
            Assert.True(result == BattleResult.WIN || result == BattleResult.LOSE, result.ToString());
            // Same seed and teams: result, frame count and every fighter's hp and energy must
            // match.
            Assert.Equal(Outcome(first, result), Outcome(second, again));
        }

        [Fact]
        public void BattleEndsInTimeOutWhenTheTimeRunsOut()
        {
            TableBattle tables = new TableBattle();
            LogicBattle battle = NewBattle(7, TeamOf(tables, 3), TeamOf(tables, 2));
            // Cuts the fight time to 1, so the time runs out before either side is beaten.
            battle.ResetFightTime(1);

            Assert.Equal(BattleResult.TIMEEND, RunToEnd(battle));
            // A fighter still alive shows that the battle ended on time, not by a side falling.
            Assert.True(battle.LeftFighters.Concat(battle.RightFighters).Any(f => f.Hp > 0));
        }

        [Fact]
        public void FinalSkillNeedsItsEnergyCostAndSpendsTheEnergy()
        {
            TableBattle tables = new TableBattle();
            int cost = FinalSkillCost(tables);
            Assert.True(cost > 0);
            LogicFighter hero;

            LogicBattle rich = FinalSkillBattle(tables, cost, out hero);
            int energy;
            int frame = FinalSkillFrame(rich, hero, true, 100, out energy);
            Assert.True(frame >= 0);
            // Exactly the cost in energy is spent in full.
            Assert.Equal(0, energy);

            // One point short, the same battle goes on to that frame without the final skill.
            LogicBattle poor = FinalSkillBattle(tables, cost - 1, out hero);
            // Running frame + 1 frames covers the frame on which the first battle cast, so the
            // skill should have begun by then if it could.
            Assert.Equal(-1, FinalSkillFrame(poor, hero, true, frame + 1, out energy));
        }

        [Fact]
        public void SkillBuffRaisesAttackUntilItsTimeIsOver()
        {
            TableBattle tables = new TableBattle();
            // Monster 2002's Skill1 carries buff 1, an attack buff of AllTime seconds.
            LJDtBuffTab buff = tables.GetBuff(tables.GetSkill(tables.GetMonster(2002).Skill1).BuffId[0]);
            // The buff's effect text parsed as an attribute buff, used to check which attribute it
            // changes and by how much.
            LogicAttrBuffPara para = (LogicAttrBuffPara)LogicBuff.Parse((BuffType)buff.Type, buff.Effect);
            LogicBattle battle = NewBattle(1, new[] { 2002 }, TeamOf(tables, 2));
            LogicFighter hero = battle.LeftFighters[0];
            int attack = (int)FighterAttribute.Attack;

            BattleResult result = BattleResult.NONE;
            battle.Update(ref result);
            // Read after one frame, once the skill's buff is on.
            float buffed = (float)hero.AttributeFinal[attack];
            // Frames needed to outlast the buff at 0.1 s a frame, plus two: an AllTime of 5 gives
            // 52 frames.
            int frames = (int)((float)buff.AllTime / 0.1f) + 2;
            for (int i = 0; i < frames && result == BattleResult.NONE; i++)
            {
                battle.Update(ref result);
            }
            float after = (float)hero.AttributeFinal[attack];

            Assert.Equal(para.AttrType, attack);
            // The attack lost when the buff ends must equal the buff's value at level 1, to three
            // decimal places.
            Assert.Equal((double)(float)para.GetValue(1, false), (double)(buffed - after), 3);
        }

        [Fact]
        public void StrengthBuffScalesStrengthOnce()
        {
            TableBattle tables = new TableBattle();
            LogicBattle battle = NewBattle(1, new[] { 2002 }, TeamOf(tables, 2));
            LogicFighter hero = battle.LeftFighters[0];
            int strength = (int)FighterAttribute.Strength;
            // strength +50% and +10
            LogicBuff buff = new LogicBuff { Id = 900, SubId = 900, AllTime = 10, Level = 1, IsFriend = true, Type = BuffType.ATTRIBUTE, Effect = strength + ",0.5|0,10|0" };
            buff.BuffPara = LogicBuff.Parse(buff.Type, buff.Effect);
            hero.BuffController.AddBuff(buff, hero);

            BattleResult result = BattleResult.NONE;
            // A single frame applies the buff.
            battle.Update(ref result);

            // 50 % then 10 on top of the base: a base of 20 must become 40, not grow again on
            // later reckonings.
            Assert.Equal((double)(float)hero.AttributeBase[strength] * 1.5 + 10, (double)(float)hero.AttributeFinal[strength], 3);
        }

        [Fact]
        public void ItemDropsWhenTheMonsterFallsUnderItsHpPercentage()
        {
            TableBattle tables = new TableBattle();
            LogicBattle battle = NewBattle(7, TeamOf(tables, 3), TeamOf(tables, 2));
            // item 1 of PItem drops when the first monster's health falls under 50 percent
            battle.SetDropItem(new List<DropItemDate> { new DropItemDate(1, 0, 1, 50) });
            LogicFighter monster = battle.RightFighters[0];
            int maxHp = (int)monster.AttributeFinal[(int)FighterAttribute.MaxHp];
            List<int> hpAtDrop = new List<int>();
            // Logs the first monster's health at each drop, so the drop's timing can be checked.
            battle.OnDropBattleItem += (id, pos) => hpAtDrop.Add(monster.Hp);

            RunToEnd(battle);

            int hp = Assert.Single(hpAtDrop);
            // Exactly one drop, at or under half health by integer division: a max of 1001 gives
            // 500.
            Assert.InRange(hp, 0, maxHp / 2);
        }

        [Fact]
        public void FighterWithAnOnKilledSkillDiesOfReboundDamage()
        {
            TableBattle tables = new TableBattle();
            LogicBattle battle = NewBattle(7, new[] { 2002 }, TeamOf(tables, 2));
            LogicFighter hero = battle.LeftFighters[0];
            // on being killed, battle skill 1001 at a chance of 1
            LogicBuff buff = new LogicBuff { Id = 901, SubId = 901, AllTime = 100, Level = 1, IsFriend = true, Type = BuffType.SPECIAL_SKILL, Effect = "1001,1," + (int)SpecialSkillUseType.ON_BEKILL };
            buff.BuffPara = LogicBuff.Parse(buff.Type, buff.Effect);
            hero.BuffController.AddBuff(buff, hero);
            // every enemy sends a hundred times the damage it takes back to its attacker, with no
            // attacker named: rebound chance (attribute 211) 1, rebound ratio (212) 100
            foreach (LogicFighter enemy in battle.RightFighters)
            {
                foreach (int attr in new[] { 211, 212 })
                {
                    // Builds "211,0|0,1|0" and "212,0|0,100|0", the same effect layout as the
                    // strength buff above.
                    string effect = attr + ",0|0," + (attr == 211 ? 1 : 100) + "|0";
                    LogicBuff rebound = new LogicBuff { Id = attr, SubId = attr, AllTime = 100, Level = 1, IsFriend = true, Type = BuffType.ATTRIBUTE, Effect = effect };
                    rebound.BuffPara = LogicBuff.Parse(rebound.Type, rebound.Effect);
                    enemy.BuffController.AddBuff(rebound, enemy);
                }
            }
            List<DeadType> deaths = new List<DeadType>();
            hero.OnFighterDead += (id, type) => deaths.Add(type);

            RunToEnd(battle);

            Assert.True(hero.IsDead);
            // The first death the hero reports must be of the killed type.
            Assert.Equal(DeadType.BEKILL, deaths.First());
        }

        [Fact]
        public void BuffValuesReadTheSameOnACommaDecimalDevice()
        {
            // Kept so the finally block can restore the culture for the tests that follow.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // German formatting uses a comma as the decimal mark, so "0.2" would be misread by
                // any parse that follows the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                LogicAttrBuffPara para = (LogicAttrBuffPara)LogicBuff.Parse(BuffType.ATTRIBUTE, "12,0.2|0.05,20|5");
                // The value must come out as 0.25 here, just as it does under the test's original
                // culture.
                Assert.Equal(0.25, (double)(float)para.GetValue(1, true), 3);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AutoBattleCastsFinalSkillsWithoutInput()
        {
            TableBattle tables = new TableBattle();
            int cost = FinalSkillCost(tables);
            LogicFighter hero;

            LogicBattle manual = FinalSkillBattle(tables, cost, out hero);
            int energy;
            // Without presses or auto mode, full energy alone casts nothing in 50 frames.
            Assert.Equal(-1, FinalSkillFrame(manual, hero, false, 50, out energy));

            LogicBattle auto = FinalSkillBattle(tables, cost, out hero);
            auto.SetAutoBattle(true);
            // In auto mode the hero casts on its own and spends all of its energy.
            Assert.True(FinalSkillFrame(auto, hero, false, 100, out energy) >= 0);
            Assert.Equal(0, energy);
        }

        /// <summary>
        /// Battle job 2, a story mission: in a fresh in-process game logged in to the city with the
        /// stand-in server (StartLoginTests' server, frame loop and taps), mission 10001 starts
        /// through LJUIHelperFight with the saved lineup in its prepare request, runs on auto (a
        /// fast frame step) with those heroes fighting, its end request reaches the server with the
        /// recorded result, and the end action the win or lose panel sends brings the game back to
        /// the city.
        /// </summary>
        [Fact]
        public void StoryMissionRunsOnAutoToItsEndAndReturnsToTheCity()
        {
            Assembly self = typeof(BattleTests).Assembly;
            // The context is collectible and is unloaded in the finally block, so the game's
            // statics from this run are dropped afterwards.
            FreshContext context = new FreshContext(Path.GetDirectoryName(self.Location));
            try
            {
                Type fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(BattleTests).FullName);
                fresh.GetMethod(nameof(RunStoryMission), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows what the mission run threw, with its own stack, instead of the
                // reflection wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        private sealed class FreshContext : System.Runtime.Loader.AssemblyLoadContext
        {
            /// <summary>
            /// Assemblies loaded again inside the context. Any other name returns null from Load
            /// below and so comes from the default context.
            /// </summary>
            private static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", typeof(BattleTests).Assembly.GetName().Name };
            private readonly string dir;

            public FreshContext(string dir)
                : base("BattleTests", true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                // Only a listed name whose dll sits next to this test assembly is loaded fresh.
                return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        private static object Login(string name, params object[] args)
        {
            // This runs inside the fresh context, where StartLoginTests resolves to that context's
            // type, so its helpers share the game loaded there.
            return typeof(StartLoginTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        private static bool RunUntil(Func<bool> done, double seconds)
        {
            // Unboxes the result of StartLoginTests' own RunUntil, which runs game frames until
            // done is true or time runs out.
            return (bool)Login("RunUntil", done, seconds);
        }

        private static Cymevel.Mercenary2.Main.LJMainState RunState
        {
            // Null until the game has a main object, so conditions that test the state can be
            // checked from the first frame.
            get { return Cymevel.Mercenary2.LJGame.Instance.GetMain() != null ? Cymevel.Mercenary2.LJGame.Instance.GetMain().GetRunState() : null; }
        }

        private static void RunStoryMission()
        {
            // A new temp folder per run, named with a GUID.
            string work = Path.Combine(Path.GetTempPath(), "BattleTests-" + Guid.NewGuid().ToString("N"));
            List<string> requests = new List<string>();
            Action<Cymevel.MercenarySoldier2.Protocols.LJProtocolCode, string> received =
                (Action<Cymevel.MercenarySoldier2.Protocols.LJProtocolCode, string>)Login("StartServer", work, requests);
            try
            {
                UnityEngine.Internal.PlayerLoop.PlaceholderScenes = true;
                // Builds the objects the starter expects, a Starter with a Root child and a
                // GameLogo, before LJStarter is added and starts the game.
                UnityEngine.GameObject starter = new UnityEngine.GameObject("Starter");
                new UnityEngine.GameObject("Root").transform.parent = starter.transform;
                new UnityEngine.GameObject("GameLogo");
                starter.AddComponent<Cymevel.Mercenary2.LJStarter>();
                Assert.True(RunUntil(() => Cymevel.Mercenary2.UI.Manager.LJUIManager.IsPanelShow(Cymevel.Mercenary2.UI.LJUIGlobal.IdUILoginMain), 30), "no login screen");
                Login("Tap", "LJUIPanelLoginMain/LJUIButtonStart");
                Assert.True(RunUntil(() => Cymevel.Mercenary2.UI.Manager.LJUIManager.IsPanelShow(Cymevel.Mercenary2.UI.LJUIGlobal.IdUILoginAccount), 10), "no account panel");
                Login("Type", "LJUIPanelLoginAccount/LJUIInputAccount", "player");
                Login("Type", "LJUIPanelLoginAccount/LJUIInputPassword", "123456");
                Login("Tap", "LJUIPanelLoginAccount/LJUIButtonLogin");
                // Waits for the account panel to close after login, then taps start again to enter
                // the game.
                RunUntil(() => !Cymevel.Mercenary2.UI.Manager.LJUIManager.IsPanelShow(Cymevel.Mercenary2.UI.LJUIGlobal.IdUILoginAccount), 5);
                Login("Tap", "LJUIPanelLoginMain/LJUIButtonStart");
                Assert.True(RunUntil(() => RunState is Cymevel.Mercenary2.Main.Internal.LJMSCity, 30), "city not reached");

                // the fight select panel's part: the lineup and the mission
                Cymevel.Mercenary2.LJUIHelperFight.Instance.FightType = Cymevel.Mercenary2.LJFightType.PveFight;
                // -1 marks an empty slot, so only 101 and 102 appear in the prepare request's
                // lineup.
                LJPlayerSetting.Instance.SaveFightHeroId(101, 102, -1, -1, -1);
                // The mission table loads some frames after the city, so it is waited for before
                // the mission is chosen.
                Assert.True(RunUntil(() => Cymevel.Mercenary2.LJMapManager.Instance.GetMissionTab(10001) != null, 5), "no mission table");
                Cymevel.Mercenary2.LJMapManager.Instance.SetMissionId(10001);
                Cymevel.Mercenary2.LJUIHelperFight.Instance.OnFightBegin();
                Assert.True(RunUntil(() => RunState is Cymevel.Mercenary2.Main.Internal.LJMSPveBattle, 20), "no battle; state " + RunState);
                string prepare = (string)Login("Last", requests, "LJPVEFightePrepareCmd");
                Assert.Contains("\"MissionId\":10001", prepare);
                Assert.Contains("\"LineupHeroIds\":[101,102]", prepare);

                // Turns on auto battle, so the fight plays with no input.
                Cymevel.Mercenary2.UI.Data.LJUIDataFight.Instance.RaiseAutoToggleClick(true);
                // Up to 60 seconds of frames for the battle to end and its end request to be sent.
                Assert.True(RunUntil(() => (int)Login("Count", requests, "LJPVEFighteEndCmd") > 0, 60), "no end request");
                string end = (string)Login("Last", requests, "LJPVEFighteEndCmd");
                Assert.Contains("\"MissionId\":10001", end);
                Assert.Contains("\"WarResult\":", end);
                Assert.Contains("\"Challenger\":[{\"Index\":0,\"Id\":101,", end);
                // The auto-battle record sent begins with [0].
                Assert.Contains("\"AutoBattleInfo\":[[0]", end);
                // mission 10001 fights monster team 1 (2001, 2001), then team 3 (2001, 2002, 2001)
                Assert.Matches("\"Accepter\":\\[\\{\"Index\":0,\"Id\":2001,[^\\]]*\"Index\":1,\"Id\":(2001,[^\\]]*\\],\"CurAccepterIndex\":0|2002,[^\\]]*\"Index\":2,\"Id\":2001,[^\\]]*\\],\"CurAccepterIndex\":1)", end);

                // the win / lose panel's button
                RunUntil(() => false, 1);
                // StayCity is the end action that leads back to the city, as checked below.
                Cymevel.Mercenary2.LJUIHelperFight.Instance.OnFightEnd(Cymevel.Mercenary2.UI.Data.LJFightEndAction.StayCity);
                Assert.True(RunUntil(() => RunState is Cymevel.Mercenary2.Main.Internal.LJMSCity, 30), "not back in the city; state " + RunState);
                // the map data shows the rank sent (One to Three are 10 to 12) as the mission's stars
                Assert.Equal(Math.Max(0, int.Parse(System.Text.RegularExpressions.Regex.Match(end, "\"WarRank\":(\\d+)").Groups[1].Value) - 9), Cymevel.Mercenary2.LJMapManager.Instance.GetCurMissionStar());
            }
            finally
            {
                // Runs even if the mission fails, so the handler is detached and the server
                // stopped before other tests start.
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }
    }
}
