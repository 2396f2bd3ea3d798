/*
 * Runs the maze and expedition screens end to end by tapping and clicking the game's UI, then
 * checking labels, the player's data and the requests the server received. Each test calls Run
 * with the name of a private static job, which is run on this same class as loaded through a
 * FreshGame, so every job shares one loaded game. Each job first calls InCity; its first call
 * starts the server and logs in, and later calls only wait for the city. Me and Maze send a data
 * query and wait for its answer, so values read through them are fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using static Game.Tests.StartLoginTests;

namespace Game.Tests
{
    /// <summary>
    /// The maze and the expedition, opened from the city's buildings as the player does, in one
    /// fresh game logged in to the stand-in server once for the class; then the rules they rest on.
    /// </summary>
    [Collection("Started game")]
    public class MazeTests
    {
        /// <summary>
        /// Created on the first Run and then kept, so every job of this class runs in the same
        /// loaded game.
        /// </summary>
        private static FreshGame context;
        private static Type fresh;
        /// <summary>
        /// Null until the first InCity, so it marks whether the game has logged in yet; the server
        /// adds the requests it gets to it, and Count and Last search it.
        /// </summary>
        private static List<string> requests;

        /// <summary>
        /// The job must be a private static method with no parameters, because it is found with
        /// NonPublic | Static and invoked with no target and no arguments.
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                Assembly self = typeof(MazeTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                // Takes this class by its full name from the assembly loaded by the context, so
                // the job runs on that copy's type.
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(MazeTests).FullName);
            }
            try
            {
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the job's own exception, such as a failed assertion, with its original
                // stack trace, so the test reports that exception rather than the
                // TargetInvocationException wrapped around it.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// On its first call it uses a new temporary directory, logs in, names the player, waits up
        /// to 3 seconds for the activity panel and hides it. Every call then waits up to 30 seconds
        /// for the city state.
        /// </summary>
        private static void InCity()
        {
            if (requests == null)
            {
                requests = new List<string>();
                // The "N" format gives the Guid as 32 hex digits with no hyphens, so each run gets
                // a directory of its own.
                StartServer(Path.Combine(Path.GetTempPath(), "MazeTests-" + Guid.NewGuid().ToString("N")), requests);
                StartAndLogIn(requests);
                NameNewPlayer();
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
                // Not asserted: if the activity panel does not appear within 3 seconds, the test
                // still goes on and hides it anyway.
                RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 3);
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            }
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not in the city");
            // The condition never holds, so the call lasts its whole timeout and only lets the
            // game run for a second; later waits of this form serve the same purpose.
            RunUntil(() => false, 1);
        }

        /// <summary>
        /// Returns null when nothing is shown at the path or it has no UILabel, which is why
        /// callers check for null before comparing or calling EndsWith.
        /// </summary>
        private static string Text(string path)
        {
            GameObject go = FindShown(path);
            return go != null && go.GetComponent<UILabel>() != null ? go.GetComponent<UILabel>().text : null;
        }

        /// <summary>
        /// The query's callback fills the local variable; if no answer comes within 5 seconds, null
        /// is returned.
        /// </summary>
        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            RunUntil(() => me != null, 5);
            return me;
        }

        /// <summary>
        /// Works like Me, but for the maze data; it is re-queried on each call, so inside RunUntil
        /// every poll sees current values.
        /// </summary>
        private static LJDtMazeLogic Maze()
        {
            LJDtMazeLogic maze = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, d => maze = d as LJDtMazeLogic, new LJDtMazeLogic.QPMazeLogicInfo()));
            RunUntil(() => maze != null, 5);
            return maze;
        }

        [Fact]
        public void MazeHomeBuysStepsAndPreviews()
        {
            Run(nameof(RunMazeHome));
        }

        private static void RunMazeHome()
        {
            InCity();
            // Clicks the city's Maze object through the camera, the same way a tap on the building
            // would.
            LJCameraManager.Instance.ClickObject(GameObject.Find("Maze"));
            // the free steps left (20, fewer when the walk's test ran first)
            Assert.True(RunUntil(() => Text("LJUIPanelMazeMain/LJUILabelStep") != null && Text("LJUIPanelMazeMain/LJUILabelStep") == Maze().RemainFreeStepTotal.ToString(), 10), "maze home not shown");
            // Two resets a day: with TodayResetNum 0 the label is "（2/2）", and after one reset it
            // is "（1/2）". The parentheses are full-width.
            Assert.Equal("（" + (2 - Maze().TodayResetNum) + "/2）", Text("LJUIPanelMazeMain/LJUILabelFiqure"));
            // Read before buying, so that the deduction below can be checked exactly.
            int diamonds = Me().Diamond;

            // buy steps: 20 diamonds for 10 steps
            Tap("LJUIPanelMazeMain/LJUIButtonBuyStep");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            // The label carries colour markup, so the text is the whole string "[00ff00]10[-]" and
            // not just "10".
            Assert.True(RunUntil(() => Text("LJUIPanelMazeMain/LJUILabelBuyStep") == "[00ff00]10[-]", 10), "steps not bought");
            Assert.True(RunUntil(() => Me().Diamond == diamonds - 20, 5), "diamonds not paid");

            // the maze being explored: its preview
            Tap("LJUIEquip0/LJUIButtonSelectEquip");
            Assert.True(RunUntil(() => Text("LJUIPanelMazePreview/LJUILabelFightInfo") == "MazeDesc1", 10), "preview not shown");
            Tap("LJUIPanelMazePreview/LJUIButtonClose");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMazePreview), 5), "preview not closed");
            // Closing the maze home leaves the city free for the next job's InCity.
            Tap("LJUIPanelMazeMain/LJUIButtonClose");
        }

        [Fact]
        public void MazeIsWalkedCellByCellToItsEndAndReset()
        {
            Run(nameof(RunMazeWalk));
        }

        /// <summary>
        /// Jobs 2 and 3: the maze entered from the maze home, each cell not yet passed picked on
        /// the map (nearest the entrance first) until the maze is over, then left and reset.
        /// </summary>
        private static void RunMazeWalk()
        {
            InCity();
            LJCameraManager.Instance.ClickObject(GameObject.Find("Maze"));
            // Waits only for the equipment button, then pauses a second before tapping it.
            Assert.True(RunUntil(() => FindShown("LJUIEquip0/LJUIButtonSelectEquip") != null, 10), "maze home not shown");
            RunUntil(() => false, 1);
            Tap("LJUIEquip0/LJUIButtonSelectEquip");
            Assert.True(RunUntil(() => Text("LJUIPanelMazePreview/LJUILabelFightInfo") == "MazeDesc1", 10), "preview not shown");
            Tap("LJUIPanelMazePreview/LJUIButtonStart");
            // The box label reads as found out of 3; its "/3" ending shows that the walk screen is
            // up.
            Assert.True(RunUntil(() => Text("LJUIPanelMazeWalk/LJUILabelCase") != null && Text("LJUIPanelMazeWalk/LJUILabelCase").EndsWith("/3"), 30), "walk not shown");
            LJDungeonsBattle battle = (LJDungeonsBattle)LJBattle.Instance;
            Tap("LJUIPanelMazeWalk/LJUIToggleSpeed");

            // the server takes a step to a neighbouring cell only
            string monsters = Text("LJUIPanelMazeWalk/LJUILabelMonster");
            // Asks for cell 5 directly, without going through the map. The server's refusal must
            // show a dialog and leave the monster count unchanged.
            LJDtMazeLogic.OPMazeLogicMoveInfo far = new LJDtMazeLogic.OPMazeLogicMoveInfo();
            far.PointId = 5;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, far));
            Assert.True(RunUntil(() => Text("LJUIPanelDialog/LJUILabelInfo") == "Only a neighbouring cell can be reached", 10), "far cell not refused");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.Equal(monsters, Text("LJUIPanelMazeWalk/LJUILabelMonster"));

            Tap("LJUIPanelMazeWalk/LJUIButtonMap");
            // A copy, so that sorting it does not reorder the battle's own array.
            List<GameCellInfo> cells = new List<GameCellInfo>(battle.GetMazeLogic().mBuild.GameCellInfos);
            // Declared first as null so the lambda can call itself. Depth is the number of Parent
            // links up to the root, so root is 0, its child 1 and its grandchild 2. Sorting by
            // depth picks each cell after its parent. Sort is not stable, so cells of equal depth
            // have no fixed order.
            Func<GameCellInfo, int> depth = null;
            depth = c => c.Parent == null ? 0 : 1 + depth(c.Parent);
            cells.Sort((x, y) => depth(x).CompareTo(depth(y)));
            foreach (GameCellInfo cell in cells)
            {
                // Both labels are read before the step so that the results can be compared with
                // them afterwards.
                string boxes = Text("LJUIPanelMazeWalk/LJUILabelCase");
                monsters = Text("LJUIPanelMazeWalk/LJUILabelMonster");
                // IsPassed is read from the current battle's array, because battle may have been
                // replaced after a fight; cells that are already passed are skipped.
                if (Array.Find(battle.GetMazeLogic().mBuild.GameCellInfos, c => c.CellID == cell.CellID).IsPassed)
                {
                    continue;
                }
                // picked on the big map (a tap the map takes once its last step is done)
                RunUntil(() => false, 4.5);
                // Pointed is set only around this tap and reset to null right after it.
                Physics.Pointed = GameObject.Find("MiniCell" + cell.CellID).GetComponent<Collider>();
                Tap("LJUIPanelMazeWalk/LJUIButtonMap");
                Physics.Pointed = null;
                // The win screen counts too, in case the fight is already over when it is checked.
                Func<bool> fight = () => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightField) || LJUIManager.IsPanelShow(LJUIGlobal.IdUIMazeFightWin);
                Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagMallBox) || fight(), 20), "no step to cell " + cell.CellID);
                if (fight())
                {
                    // its monsters fought: the win screen with the coins, then the walk again
                    if (LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightField) && !LJUIDataFight.Instance.GetAutoToggleState())
                    {
                        Tap("LJUIPanelFightField/LJUIToggleAuto");
                    }
                    Assert.True(RunUntil(() => Text("LJUIPanelMazeFightWin/LJUILabelMoney") == "10", 120), "cell " + cell.CellID + " not won");
                    Tap("LJUIPanelMazeFightWin/LJUIButtonFight");
                    // A changed monster count shows that the walk has returned and counted the
                    // fight.
                    Assert.True(RunUntil(() => Text("LJUIPanelMazeWalk/LJUILabelMonster") != null && Text("LJUIPanelMazeWalk/LJUILabelMonster") != monsters, 30), "walk not shown again");
                    battle = (LJDungeonsBattle)LJBattle.Instance;
                    Tap("LJUIPanelMazeWalk/LJUIButtonMap");
                }
                else
                {
                    // its box opened, its goods shown
                    Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagMallBox), 5), "box goods not shown");
                    // With boxes "1/3", the sum is worked out first, 1 + 1 = 2, then joined as
                    // "2/3".
                    Assert.Equal(int.Parse(boxes.Split('/')[0]) + 1 + "/3", Text("LJUIPanelMazeWalk/LJUILabelCase"));
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBagMallBox);
                }
            }

            // every monster and box found: the maze is over, its pass asked; left for the maze home
            Assert.Equal("3/3", Text("LJUIPanelMazeWalk/LJUILabelMonster"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMazeOver), 5), "maze not over");
            // Exactly one pass request is expected for the finished maze.
            Assert.True(RunUntil(() => Count(requests, "LJCharLabyrinthGetPassAwardCmd") == 1, 5), "pass not asked");
            Tap("LJUIPanelMazeOver/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && Text("LJUIPanelMazeMain/LJUILabelFiqure") != null, 60), "maze not left");

            // reset: the maze is left, one reset fewer; a second one has no maze to reset
            RunUntil(() => false, 1);
            // Kept, so that the check after the reset must see the label change and not the old
            // value.
            string resets = Text("LJUIPanelMazeMain/LJUILabelFiqure");
            Tap("LJUIPanelMazeMain/LJUIButtonQive");
            // If the dialog does not appear, the failure message includes whatever dialog text is
            // shown.
            Assert.True(RunUntil(() => FindShown("LJUIPanelDialog/LJUIButtonOk") != null, 5), "reset not asked " + Text("LJUIPanelDialog/LJUILabelInfo"));
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Text("LJUIPanelMazeMain/LJUILabelFiqure") == "（" + (2 - Maze().TodayResetNum) + "/2）" && Text("LJUIPanelMazeMain/LJUILabelFiqure") != resets, 10), "not reset");
            // A second tap: afterwards the request count must still be 1, so this tap sends
            // nothing.
            Tap("LJUIPanelMazeMain/LJUIButtonQive");
            RunUntil(() => false, 1);
            Assert.Equal(1, Count(requests, "LJCharLabyrinthResetCmd"));
            Tap("LJUIPanelMazeMain/LJUIButtonClose");
        }

        [Fact]
        public void ExpeditionStageIsFoughtWonItsBoxClaimedOnceAndReset()
        {
            Run(nameof(RunExpedition));
        }

        private static void RunExpedition()
        {
            InCity();
            LJCameraManager.Instance.ClickObject(GameObject.Find("FightExpedition"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExpeditionMain) && FindShown("LJUIButtonCase1") != null, 30), "expedition map not shown");
            Tap("LJUIButtonCase1");
            // The label reads name, level and health percent.
            Assert.True(RunUntil(() => Text("LJUIPanelExpeditionSelect/LJUILabelHero0") == "HeroName101 Lv.20 100%", 10), "stage not selected");
            Assert.Equal("HeroName101 Lv.1", Text("LJUIPanelExpeditionSelect/LJUILabelEnemy1"));

            // no hero chosen: no fight; two chosen: the fight, won
            Tap("LJUIPanelExpeditionSelect/LJUIButtonFight");
            // Half a second lets any request be sent; with no hero chosen, none may be.
            RunUntil(() => false, 0.5);
            Assert.Equal(0, Count(requests, "LJExpeditionFightPrepareCmd"));
            Tap("LJUIPanelExpeditionSelect/LJUIButtonSelectHero0");
            Tap("LJUIPanelExpeditionSelect/LJUIButtonSelectHero1");
            Tap("LJUIPanelExpeditionSelect/LJUIButtonFight");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExpeditionWin), 120), "not won");
            // The last prepare request must list heroes 101 and 102, in that order.
            StringAssert(Last(requests, "LJExpeditionFightPrepareCmd"), "\"LineupHeroIds\":[101,102]");

            // on to the map: stage 1's box is claimed once, stage 2 is next
            Tap("LJUIPanelExpeditionWin/LJUIButtonFight");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExpeditionMain) && LJUIDataExpedition.Instance.LevelIndex == 2, 30), "map not shown again");
            // Gold is read before the claim; the box must add 100 * 40 = 4000.
            int gold = Me().Gold;
            Tap("LJUIButtonCaseBox1");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagMallBox), 10), "box not claimed");
            Assert.True(RunUntil(() => Me().Gold == gold + 100 * 40, 5), "box gold not given");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBagMallBox);
            RunUntil(() => false, 0.5);
            // The box is tapped again once it is claimed; the draw request count must stay at 1.
            Tap("LJUIButtonCaseBox1");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJExpeditionDrawRewardCmd"));

            // stage 2: the heroes have the health the fight left them
            Tap("LJUIButtonCase2");
            Assert.True(RunUntil(() => Text("LJUIPanelExpeditionSelect/LJUILabelEnemy1") == "HeroName102 Lv.1", 10), "stage 2 not selected");
            string end = Last(requests, "LJExpeditionFightEndCmd");
            // The request's text is the name, a space, then JSON, so everything after the first
            // space is parsed. Challenger[0] is the first hero sent.
            System.Text.Json.Nodes.JsonNode left = System.Text.Json.Nodes.JsonNode.Parse(end.Substring(end.IndexOf(' ') + 1))["Challenger"][0];
            Assert.Equal(101, (int)left["Id"]);
            float total = LJUIDataExpedition.Instance.Hero.Find(h => h.Hero.Id == 101).Hero.HealthTotal;
            // The integer CurHealth divided by the float total gives a float, and the cast
            // truncates it: 730 of 1000 gives 73, so the label is "HeroName101 Lv.20 73% *".
            Assert.Equal("HeroName101 Lv.20 " + (int)((int)left["CurHealth"] / total * 100) + "% *", Text("LJUIPanelExpeditionSelect/LJUILabelHero0"));
            Tap("LJUIPanelExpeditionSelect/LJUIButtonClose");
            // the map comes back without the claimed box's goods shown again
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExpeditionMain), 10), "map not shown after stage 2");
            RunUntil(() => false, 1);
            // After a second, the goods of the box already claimed must not be shown again.
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagMallBox), "claimed box's goods shown again");

            // reset: back to stage 1, no reset left
            Tap("LJUIPanelExpeditionMain/LJUIButtonReset");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            // The reset must return to stage 1 and leave no resets; the next tap must send no
            // second reset request.
            Assert.True(RunUntil(() => LJUIDataExpedition.Instance.LevelIndex == 1 && LJUIDataExpedition.Instance.LeftTimes == 0, 10), "not reset");
            Tap("LJUIPanelExpeditionMain/LJUIButtonReset");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJExpeditionResetCmd"));
            // Hides the tip and box panels the reset may have left open before leaving the map.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUITips);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBagMallBox);
            RunUntil(() => false, 0.5);
            Tap("LJUIPanelExpeditionMain/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not back in the city");
        }

        [Fact]
        public void ExpeditionEnemyPreviewShowsItsOwnHeroesWithTheirHealth()
        {
            Run(nameof(RunExpeditionPreview));
        }

        /// <summary>
        /// A later stage's enemy previewed on the map: stage 3's two heroes (101 at half its 1000
        /// health, 102 at none), then stage 2's one hero.
        /// </summary>
        private static void RunExpeditionPreview()
        {
            InCity();
            LJCameraManager.Instance.ClickObject(GameObject.Find("FightExpedition"));
            // Waits for stage 1, so stages 2 and 3 are later stages than the current one.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExpeditionMain) && LJUIDataExpedition.Instance.LevelIndex == 1 && FindShown("LJUIButtonCase3") != null, 30), "expedition map not shown");
            RunUntil(() => false, 1);
            // 43 attribute fields joined with "|"; index 3 holds FloatToInt(1000) and every other
            // field is 0.
            string attrs = string.Join("|", Enumerable.Range(0, 43).Select(a => a == 3 ? LJStringConvertPlayer.FloatToInt(1000) : 0));
            // Kept, so it can be put back after the previews and later jobs in this game see the
            // server's data again.
            Dictionary<string, string> served = LJUIDataExpedition.Instance.EnemyCharInfos;
            LJUIDataExpedition.Instance.EnemyCharInfos = new Dictionary<string, string>
            {
                ["3"] = "5#1#91009|Tester|20|100|0|0|1#101|1|1|1|500|0|0|0|0|0|0&102|1|1|1|0|0|0|0|0|0|0#101@" + attrs + "@@&102@" + attrs + "@@#",
                ["2"] = "5#1#91009|Tester|20|100|0|0|1#101|1|1|1|1000|0|0|0|0|0|0#101@" + attrs + "@@#",
            };
            Tap("LJUIButtonCase3");
            Assert.Equal(0.5f, FindShown("LJUIHero1/LJUIProgressHp1").GetComponent<UIProgressBar>().value);
            Assert.Null(FindShown("LJUIHero1/LJUILabelDie1"));
            Assert.NotNull(FindShown("LJUIHero2/LJUILabelDie2"));
            Assert.Equal(0f, FindShown("LJUIHero2/LJUIProgressHp2").GetComponent<UIProgressBar>().value);
            // The grey background is tapped to close the preview before the next stage is opened.
            Tap("LJUIImageGrayBgMap");
            Tap("LJUIButtonCase2");
            Assert.NotNull(FindShown("LJUIHero1"));
            // Stage 2 has only one hero, so no second hero slot is shown.
            Assert.Null(FindShown("LJUIHero2"));
            Tap("LJUIImageGrayBgMap");
            LJUIDataExpedition.Instance.EnemyCharInfos = served;
            Tap("LJUIPanelExpeditionMain/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not back in the city");
        }
    }
}
