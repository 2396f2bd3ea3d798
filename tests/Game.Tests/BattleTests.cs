using System;
using System.Collections.Generic;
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
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// The battle tables handed to LJBattle the way the data layer's replies are in LJBattle.Load.
        /// </summary>
        private class TableBattle : LJBattle
        {
            public LJDtMonsterTeamCfg MonsterTeams { get; private set; }

            public TableBattle()
            {
                MonsterTeams = Table(new LJPDtMonsterTeamCfg(), "MonsterTeam");
                OnTabDataQueried(MonsterTeams);
                OnTabDataQueried(Table(new LJPDtMonsterCfg(), "Monster"));
                OnTabDataQueried(Table(new LJPDtSkillCfg(), "Skill"));
                OnTabDataQueried(Table(new LJPDtBattleSkillCfg(), "BattleSkill"));
                // Skill actions are the view's (effects and sounds to preload through the game's
                // resource manager, which does not run here); the logic needs none.
                OnTabDataQueried(new LJPDtSkillActionCfg());
                OnTabDataQueried(Table(new LJPDtBuffCfg(), "Buff"));
            }
        }

        /// <summary>
        /// Fills a table from its text as LJDtConfig's QPAll part does: line 2 names the columns,
        /// data starts on line 3.
        /// </summary>
        private static T Table<T>(T cfg, string name) where T : LJDtConfig
        {
            string[] lines = File.ReadAllLines(Path.Combine(ConfigDir(), name + ".txt"));
            Call(cfg, "ReadTitleInfos", (object)lines[1].Split('\t'));
            for (int i = 2; i < lines.Length; i++)
            {
                object tab = Call(cfg, "ReadInstance", (object)lines[i].Split('\t'));
                if (tab != null)
                {
                    Call(cfg, "AddTab", tab);
                }
            }
            Call(cfg, "ReleaseTitleInfos");
            return cfg;
        }

        private static object Call(LJDtConfig cfg, string method, params object[] args)
        {
            return typeof(LJDtConfig).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cfg, args);
        }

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
            return new List<int> { team.Monster1, team.Monster2, team.Monster3, team.Monster4, team.Monster5 }.Where(id => id > 0).ToList();
        }

        private static LogicBattle NewBattle(int seed, IEnumerable<int> left, IEnumerable<int> right)
        {
            LogicBattle battle = new LogicBattle(BattleType.NORMAL, new LogicBattleTool.Math.Random(seed), BattleTool.Instance);
            foreach (int id in left)
            {
                battle.AddFighter(BattleTool.Instance.LoadMonster(id), true, AddFighterType.FIRST);
            }
            foreach (int id in right)
            {
                battle.AddFighter(BattleTool.Instance.LoadMonster(id), false, AddFighterType.FIRST);
            }
            battle.SetItem(0, 0);
            return battle;
        }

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
            return result + " " + battle.FrameCount + " "
                + string.Join(",", battle.LeftFighters.Concat(battle.RightFighters).Select(f => f.Hp + "/" + f.Ep));
        }

        /// <summary>
        /// The final skill of monster 2002 in the tables, and a battle in which 2002 stands alone
        /// on the left with the given energy against team 2.
        /// </summary>
        private static LogicBattle FinalSkillBattle(TableBattle tables, int energy, out LogicFighter hero)
        {
            LogicBattle battle = NewBattle(1, new[] { 2002 }, TeamOf(tables, 2));
            hero = battle.LeftFighters[0];
            hero.Ep = energy;
            return battle;
        }

        private static int FinalSkillCost(TableBattle tables)
        {
            LJDtSkillTab skill = tables.GetSkill(tables.GetMonster(2002).ActiveSkill);
            return -tables.GetBattleSkill(skill.BattleSkillId).Ep;
        }

        /// <summary>
        /// Runs up to frames frames, pressing the final skill button of the fighter's slot each
        /// frame when press is set, until its final skill begins. Returns the frame it began on
        /// (-1 for never) and the energy left at that moment.
        /// </summary>
        private static int FinalSkillFrame(LogicBattle battle, LogicFighter hero, bool press, int frames, out int energy)
        {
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
            for (int i = 0; i < frames && result == BattleResult.NONE && frame < 0; i++)
            {
                if (press)
                {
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

            Assert.True(result == BattleResult.WIN || result == BattleResult.LOSE, result.ToString());
            Assert.Equal(Outcome(first, result), Outcome(second, again));
        }

        [Fact]
        public void BattleEndsInTimeOutWhenTheTimeRunsOut()
        {
            TableBattle tables = new TableBattle();
            LogicBattle battle = NewBattle(7, TeamOf(tables, 3), TeamOf(tables, 2));
            battle.ResetFightTime(1);

            Assert.Equal(BattleResult.TIMEEND, RunToEnd(battle));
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
            Assert.Equal(0, energy);

            // One point short, the same battle goes on to that frame without the final skill.
            LogicBattle poor = FinalSkillBattle(tables, cost - 1, out hero);
            Assert.Equal(-1, FinalSkillFrame(poor, hero, true, frame + 1, out energy));
        }

        [Fact]
        public void SkillBuffRaisesAttackUntilItsTimeIsOver()
        {
            TableBattle tables = new TableBattle();
            // Monster 2002's Skill1 carries buff 1, an attack buff of AllTime seconds.
            LJDtBuffTab buff = tables.GetBuff(tables.GetSkill(tables.GetMonster(2002).Skill1).BuffId[0]);
            LogicAttrBuffPara para = (LogicAttrBuffPara)LogicBuff.Parse((BuffType)buff.Type, buff.Effect);
            LogicBattle battle = NewBattle(1, new[] { 2002 }, TeamOf(tables, 2));
            LogicFighter hero = battle.LeftFighters[0];
            int attack = (int)FighterAttribute.Attack;

            BattleResult result = BattleResult.NONE;
            battle.Update(ref result);
            float buffed = (float)hero.AttributeFinal[attack];
            int frames = (int)((float)buff.AllTime / 0.1f) + 2;
            for (int i = 0; i < frames && result == BattleResult.NONE; i++)
            {
                battle.Update(ref result);
            }
            float after = (float)hero.AttributeFinal[attack];

            Assert.Equal(para.AttrType, attack);
            Assert.Equal((double)(float)para.GetValue(1, false), (double)(buffed - after), 3);
        }

        [Fact]
        public void AutoBattleCastsFinalSkillsWithoutInput()
        {
            TableBattle tables = new TableBattle();
            int cost = FinalSkillCost(tables);
            LogicFighter hero;

            LogicBattle manual = FinalSkillBattle(tables, cost, out hero);
            int energy;
            Assert.Equal(-1, FinalSkillFrame(manual, hero, false, 50, out energy));

            LogicBattle auto = FinalSkillBattle(tables, cost, out hero);
            auto.SetAutoBattle(true);
            Assert.True(FinalSkillFrame(auto, hero, false, 100, out energy) >= 0);
            Assert.Equal(0, energy);
        }
    }
}
