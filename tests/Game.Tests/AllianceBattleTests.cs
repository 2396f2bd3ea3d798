using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using static Game.Tests.StartLoginTests;

namespace Game.Tests
{
    /// <summary>
    /// The alliance battle's jobs, opened from the alliance's main panel as a player does, in one
    /// fresh game logged in to the stand-in server once for the class.
    /// </summary>
    [Collection("Started game")]
    public class AllianceBattleTests
    {
        /// <summary>
        /// Created on the first Run and kept for the whole class, so every job of this class runs
        /// in the same loaded copy and sees the game the earlier jobs left behind.
        /// </summary>
        private static FreshGame context;
        private static Type fresh;
        private static List<string> requests;

        /// <summary>
        /// Runs a job inside the loaded copy, not in the instance xUnit made, so the job's statics
        /// (requests, member) and the engine it drives are those of that copy.
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                // The copy is loaded from the same file as this assembly, found through its
                // Location.
                Assembly self = typeof(AllianceBattleTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(AllianceBattleTests).FullName);
            }
            try
            {
                // The jobs are private statics, so they are looked up with NonPublic | Static and
                // invoked with no target and no arguments; a wrong name gives a null method here.
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps a failed assertion in TargetInvocationException. Rethrowing the
                // inner exception through ExceptionDispatchInfo keeps its stack trace, so xUnit
                // reports the assertion's own message.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// In the city with the activity board closed, a member of the alliance named (joined from
        /// the begin screen's list, or created as its chairman).
        /// </summary>
        internal static List<string> Requests { get { return requests; } }

        /// <summary>
        /// A null name joins the first alliance listed, which must show as "Iron Wolves"; any other
        /// name founds an alliance with that name.
        /// </summary>
        internal static void InAlliance(string create)
        {
            // Login happens once per loaded copy. A later call skips straight to opening the begin
            // screen again.
            if (requests == null)
            {
                requests = new List<string>();
                // A new folder under the temp path for each copy, named with a fresh Guid, so the
                // games never share server data.
                StartServer(Path.Combine(Path.GetTempPath(), "AllianceBattleTests-" + Guid.NewGuid().ToString("N")), requests);
                StartAndLogIn(requests);
                NameNewPlayer();
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
                // The activity board may or may not open after naming, so this wait has no assert
                // and the panel is hidden either way.
                RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 3);
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            }
            // Cleared so the begin panel opens as it does from the city, not from chat.
            LJUIDataAlliance.Instance.OpenFromChat = false;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceBegin, true);
            Assert.True(RunUntil(() => FindShown("Item1/LJUILabelArmyName") != null, 10), "alliances not listed");
            if (create == null)
            {
                Tap("LJUIButtonJoin");
            }
            else
            {
                // The create form is a child of the begin panel that starts hidden, so it is
                // switched on directly before its input can be filled.
                FindShown("LJUIPanelAllianceBegin").transform.Find("LJUICreate").gameObject.SetActive(true);
                Type("LJUICreate/LJUIInputAllianceID", create);
                Tap("LJUICreate/LJUIButtonCreate");
                // Founding asks for a confirmation, and the alliance is only created once it is
                // accepted.
                Tap("LJUIPanelDialog/LJUIButtonOk");
            }
            // Both the label's presence and its text are checked, since the label can exist before
            // the reply fills it.
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceMain/LJUILabelAllianceName") != null
                && FindShown("LJUIPanelAllianceMain/LJUILabelAllianceName").GetComponent<UILabel>().text == (create ?? "Iron Wolves"), 10), "alliance not shown");
        }

        [Fact]
        public void MemberSignsUp()
        {
            Run(nameof(RunSignUp));
        }

        /// <summary>
        /// Signing up turns the sign-up button into its gray form, and the check shows that exactly
        /// one world request was sent for it.
        /// </summary>
        private static void RunSignUp()
        {
            Member();
            Tap("LJUIPanelAllianceMain/LJUIButtonControl1");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleBegin/LJUILabelAllianceFight") != null, 10), "begin screen not shown");
            // RunUntil with a condition that never holds just lets the game run for the given
            // span, here so the begin screen settles before the tap.
            RunUntil(() => false, 0.5);
            Tap("LJUIPanelAllianceBattleBegin/LJUIButtonAlliance");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleBegin/LJUIButtonAllianceGray") != null, 10), "not signed up");
            Assert.Equal(1, Count(requests, "LJAllianceWorldRequestCmd"));
            Tap("LJUIPanelAllianceBattleBegin/LJUIButtonClose");
        }

        /// <summary>
        /// Set once the player has joined in this copy, so later jobs only reopen the alliance's
        /// main panel.
        /// </summary>
        private static bool member;

        /// <summary>
        /// Each job calls this first, so whichever job runs first does the joining; the rest start
        /// from the main panel.
        /// </summary>
        private static void Member()
        {
            if (!member)
            {
                InAlliance(null);
                member = true;
            }
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, true);
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceMain/LJUIButtonControl1") != null, 10), "alliance main not shown");
        }

        [Fact]
        public void DonatesOnceACoolDownAndClearsIt()
        {
            Run(nameof(RunDonate));
        }

        /// <summary>
        /// The alliance's honour goes from 800 to 810 with one plain donation. A second tap during
        /// the cool-down sends nothing, so the count of donate requests stays at 1.
        /// </summary>
        private static void RunDonate()
        {
            Member();
            Tap("LJUIPanelAllianceMain/LJUIButtonControl7");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleDonateMain/LJUILabelJewel2") != null
                && FindShown("LJUIPanelAllianceBattleDonateMain/LJUILabelJewel2").GetComponent<UILabel>().text == "800", 10), "alliance honour not shown");
            // Let the panel settle before the first donation, as after the cool-down label below.
            RunUntil(() => false, 1.5);
            Tap("LJUIPanelAllianceBattleDonateMain/LJUIButtonPlainDonate");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleDonateMain/LJUILabelTimeCD") != null, 10), "cool-down not shown");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleDonateMain/LJUILabelJewel2").GetComponent<UILabel>().text == "810", 10), "the donation gave the alliance no honour");
            RunUntil(() => false, 1.5);
            Tap("LJUIPanelAllianceBattleDonateMain/LJUIButtonPlainDonate");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJAllianceWorldDonateCmd"));
            // Clearing the cool-down is its own request; after it, the better donation is sent
            // with DonationType 2.
            Tap("LJUIPanelAllianceBattleDonateMain/LJUIButtonEliminate");
            Assert.True(RunUntil(() => Count(requests, "LJAllianceWorldClearCDCmd") == 1, 10), "cool-down not cleared");
            RunUntil(() => false, 0.5);
            Tap("LJUIPanelAllianceBattleDonateMain/LJUIButtonBetterDonate");
            Assert.True(RunUntil(() => requests.Exists(r => r.StartsWith("LJAllianceWorldDonateCmd") && r.Contains("\"DonationType\":2")), 10), "better donation not sent");
            Tap("LJUIPanelAllianceBattleDonateMain/LJUIButtonClose");
        }

        [Fact]
        public void RecordsAndAnalyticsShowTheWars()
        {
            Run(nameof(RunRecords));
        }

        /// <summary>
        /// The wars fought are listed, the last first; a war's analytics count its fights.
        /// </summary>
        private static void RunRecords()
        {
            Member();
            Tap("LJUIPanelAllianceMain/LJUIButtonControl1");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleBegin/LJUIButtonHistory") != null, 10), "begin screen not shown");
            Tap("LJUIPanelAllianceBattleBegin/LJUIButtonHistory");
            // The first row's enemy must be the latest war's, since the last war is listed first.
            Assert.True(RunUntil(() => FindShown("LJUILabelEnemyName") != null
                && FindShown("LJUILabelEnemyName").GetComponent<UILabel>().text == "Storm Crows", 10), "wars not listed");
            Tap("LJUIButtonParticular");
            Assert.True(RunUntil(() => FindShown("LJUILabelNmStatistics1") != null
                && FindShown("LJUILabelNmStatistics1").GetComponent<UILabel>().text == "2", 10), "fights not counted");
            // The details asked for are those of war "w2".
            Assert.Contains(requests, r => r.StartsWith("LJAllianceWorldFightRecordsCmd") && r.Contains("\"Id\":\"w2\""));
            // the donation tab (the fifth of the row the host draws): the player's own row shows the level
            Transform row = FindShown("LJUIPanelAllianceBattleAnalytics/LJUITabGroup").transform;
            for (int i = 0; i < 5; i++)
            {
                row.Find("T" + i);
                Tap("LJUIPanelAllianceBattleAnalytics/LJUITabGroup");
            }
            // Null when the label is absent, so Assert.Equal fails with a message rather than the
            // test throwing.
            GameObject level = FindShown("LJUIScrollPanelDotate/LJUILabelLevelInfoRank2");
            Assert.Equal(AllianceTests.Me().Level.ToString(), level != null ? level.GetComponent<UILabel>().text : null);
            Tap("LJUIPanelAllianceBattleAnalytics/LJUIButtonClose");
            // The history panel has no close step here, so it is hidden directly before the begin
            // screen is closed.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleHistory);
            Tap("LJUIPanelAllianceBattleBegin/LJUIButtonClose");
        }

        [Fact]
        public void TechnologyLevelsUpToTheAllianceLevel()
        {
            Run(nameof(RunTechnology));
        }

        /// <summary>
        /// Books raise a technology's stars (4 stars and 5 exp, a book 10 exp, 30 the fifth star):
        /// three books reach its first level; a level past the alliance's (1) is refused.
        /// </summary>
        private static void RunTechnology()
        {
            Member();
            Tap("LJUIPanelAllianceMain/LJUIButtonControl5");
            Assert.True(RunUntil(() => FindShown("Item1/LJUIButtonSelectGoods1") != null, 10), "technologies not listed");
            RunUntil(() => false, 0.5);
            Tap("Item1/LJUIButtonSelectGoods1");
            Assert.True(RunUntil(() => FindShown("LJUIButtonSelectEquip") != null, 10), "books not offered");
            // Each book must be seen as its own request before the next tap. The count grows 1, 2,
            // 3, and the pause lets the previous reply finish first.
            for (int book = 1; book <= 3; book++)
            {
                Tap("LJUIButtonSelectEquip");
                Assert.True(RunUntil(() => Count(requests, "LJAllianceTechnologyAddExpCmd") == book, 5), "book not used");
                RunUntil(() => false, 3);
            }
            // Trace: 5 exp plus 3 × 10 is 35, which passes the 30 needed for the fifth star. Two
            // books would reach only 25.
            Assert.Contains(requests, r => r.StartsWith("LJAllianceTechnologyAddExpCmd") && r.Contains("\"Id\":\"2\""));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed), 5), "level not reached");
            // A fourth book would raise the technology past the alliance's level 1, so no request
            // goes out and the count stays 3.
            Tap("LJUIButtonSelectEquip");
            RunUntil(() => false, 1);
            Assert.Equal(3, Count(requests, "LJAllianceTechnologyAddExpCmd"));
            // Panels are hidden from the topmost down: the success popup, then level-up, then the
            // technology list.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUp);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologymain);
        }

        [Fact]
        public void BuysInTheHonourShop()
        {
            Run(nameof(RunShop));
        }

        /// <summary>
        /// The personal shop lists what the alliance stocked; one bought costs its honour (50 to
        /// 30); one dearer than the honour left is refused.
        /// </summary>
        private static void RunShop()
        {
            Member();
            Tap("LJUIPanelAllianceMain/LJUIButtonControl6");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleShop/LJUILabelJewel1") != null
                && FindShown("LJUIPanelAllianceBattleShop/LJUILabelJewel1").GetComponent<UILabel>().text == "50", 10), "honour not shown");
            // Switches to the shop's second tab, where the stocked goods are listed.
            Tap("LJUIPanelAllianceBattleShop/2LJUIToggleSelect");
            Tap("LJUIButtonSelectGoods1");
            Assert.True(RunUntil(() => FindShown("LJUIPanelShopBuy/LJUIButtonBuy") != null, 10), "buying not offered");
            Tap("LJUIPanelShopBuy/LJUIButtonBuy");
            // The first item costs 20: 50 − 20 leaves 30.
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleShop/LJUILabelJewel1").GetComponent<UILabel>().text == "30", 10), "not bought");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            RunUntil(() => false, 0.5);
            // This item costs more than the 30 left, so no buy request is sent and the count stays
            // 1.
            Tap("LJUIButtonSelectGoods2");
            Assert.True(RunUntil(() => FindShown("LJUIPanelShopBuy/LJUIButtonBuy") != null, 10), "buying not offered");
            Tap("LJUIPanelShopBuy/LJUIButtonBuy");
            RunUntil(() => false, 1);
            Assert.Equal(1, Count(requests, "LJAllianceWorldShopBuyCmd"));
            // The buy panel stays open after the refusal, so it is hidden directly.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIShopBuy);
            Tap("LJUIPanelAllianceBattleShop/LJUIButtonClose");
        }
    }

    /// <summary>
    /// The chairman's jobs, in a fresh game of its own (a player who left an alliance waits a day
    /// before founding one): declaring, then the war the declaring leads to.
    /// </summary>
    [Collection("Started game")]
    public class AllianceBattleDeclareTests
    {
        /// <summary>
        /// A separate loaded copy from AllianceBattleTests. Inside it that class's requests is
        /// null, so InAlliance starts and logs in a new game here.
        /// </summary>
        private static FreshGame context;
        private static Type fresh;

        private static void Run(string job)
        {
            if (context == null)
            {
                Assembly self = typeof(AllianceBattleDeclareTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(AllianceBattleDeclareTests).FullName);
            }
            try
            {
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        [Fact]
        public void ChairmanDeclaresANumber()
        {
            Run(nameof(RunDeclare));
        }

        /// <summary>
        /// Makes the declaring happen once per copy, since RunWar calls RunDeclare before it
        /// fights.
        /// </summary>
        private static bool declared;

        /// <summary>
        /// The 11 signed up allow 10 fighters: no number chosen is refused, 20 is not offered.
        /// </summary>
        private static void RunDeclare()
        {
            if (declared)
            {
                return;
            }
            declared = true;
            // Founding makes this player chairman, so the sign-up button offers declaring instead.
            AllianceBattleTests.InAlliance("Bears");
            List<string> requests = AllianceBattleTests.Requests;
            Tap("LJUIPanelAllianceMain/LJUIButtonControl1");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleBegin/LJUILabelAllianceFight") != null, 10), "begin screen not shown");
            RunUntil(() => false, 0.5);
            Tap("LJUIPanelAllianceBattleBegin/LJUIButtonAlliance");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceBattleNumber), 10), "declare not offered");
            // With 11 signed up only the 10-fighter choice exists; the 20 toggle is not shown at
            // all.
            Assert.Null(FindShown("LJUIPanelAllianceBattleNumber/LJUIToggleGetStrength2"));
            Tap("LJUIPanelAllianceBattleNumber/LJUIButtonAllianceYes");
            // Confirming with no number chosen only shows a tip, and no declare request goes out.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUITips), 5), "no number not refused");
            Assert.Equal(0, Count(requests, "LJAllianceWorldDeclareCmd"));
            Tap("LJUIPanelAllianceBattleNumber/LJUIToggleGetStrength1");
            Tap("LJUIPanelAllianceBattleNumber/LJUIButtonAllianceYes");
            // Declaring closes the number panel and moves the battle to Match.
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceBattleNumber) && LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Match, 10), "not declared");
            Assert.Contains("\"FighterNum\":10", requests.Find(r => r.StartsWith("LJAllianceWorldDeclareCmd")));
        }

        [Fact]
        public void DeclaredBattleIsMatchedAndFought()
        {
            Run(nameof(RunWar));
        }

        /// <summary>
        /// The declared battle is matched (the begin screen's countdown runs out), prepared (an
        /// ally given a battle prop) and fought on the war map; an enemy is inspected and attacked with two teams (an empty
        /// second team is refused): two bouts on auto, the second's result with its honour, then
        /// the war map with the attack counted.
        /// </summary>
        private static void RunWar()
        {
            RunDeclare();
            // Matching takes the countdown's length, hence the long wait for the enemy's name on
            // the war map.
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleMain/LJUILabelEnemyName") != null
                && FindShown("LJUIPanelAllianceBattleMain/LJUILabelEnemyName").GetComponent<UILabel>().text == "Red Hawks", 40), "war map not shown");
            // While prepared, an ally's first prop is replaced by a better one (an equal one refused).
            Tap("40a_02/LJUIGameManor1/LJUIButtonPosition1");
            Assert.True(RunUntil(() => FindShown("1LJUIButtonProp1") != null, 10), "ally not shown");
            RunUntil(() => false, 1);
            Tap("1LJUIButtonProp1");
            Assert.True(RunUntil(() => FindShown("LJRankList01/LJUIButtonTouch") != null, 10), "props not offered");
            // The first prop offered is equal to the one held, so this tap sends nothing; the next
            // one is better and is taken.
            Tap("LJRankList00/LJUIButtonTouch");
            Tap("LJRankList01/LJUIButtonTouch");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdAlliancePropSelect), 10), "prop not taken");
            Assert.Equal(1, Count(AllianceBattleTests.Requests, "LJAllianceWorldDonateItemCmd"));
            // Only one donate-item request, for item 31002, confirms that the equal prop was
            // refused.
            Assert.Contains("\"ItemId\":31002", AllianceBattleTests.Requests.Find(r => r.StartsWith("LJAllianceWorldDonateItemCmd")));
            Tap("LJUIPanelAllianceBattleTeamInfo/LJUIButtonClose");
            // The fight phase follows preparation after a delay, so this waits up to 60.
            Assert.True(RunUntil(() => LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Fight, 60), "fight not begun");
            RunUntil(() => false, 1);
            Tap("40b_01/LJUIGameManor2/LJUIButtonPosition1");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleTeamInfo/LJUILabelHeroName1") != null
                && FindShown("LJUIPanelAllianceBattleTeamInfo/LJUILabelHeroName1").GetComponent<UILabel>().text == "1.Talon", 10), "enemy not shown");
            Tap("LJUIPanelAllianceBattleTeamInfo/LJUIButtonFightFoe");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAdjust), 10), "teams not offered");
            RunUntil(() => false, 1);
            Tap("LJUIButtonSelectHero0");
            RunUntil(() => false, 1);
            Tap("LJUIPanelPeakArenaSetting/LJUIButtonAdjust");
            RunUntil(() => false, 1);
            // Pressing adjust again with an empty second team must not open the confirmation
            // dialog.
            Tap("LJUIPanelPeakArenaSetting/LJUIButtonAdjust");
            RunUntil(() => false, 1);
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), "empty team not refused");
            Tap("LJUIButtonSelectHero1");
            RunUntil(() => false, 1);
            Tap("LJUIPanelPeakArenaSetting/LJUIButtonAdjust");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "teams not taken");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceBattleFight), 30), "fight not begun");
            // Writes a marker to the test output before waiting for the fight's controls.
            Console.WriteLine("HUD");
            RunUntil(() => FindShown("LJUIToggleAuto") != null, 10);
            // With auto on, both bouts play without taps; the first ends on the result panel.
            Tap("LJUIToggleAuto");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceBattleResult), 90), "first bout not ended");
            // Two FightEnd requests mean both bouts ended. The honour label must also be filled,
            // since it can appear empty before the reply arrives.
            Assert.True(RunUntil(() => Count(AllianceBattleTests.Requests, "LJAllianceWorldFightEndCmd") == 2
                && FindShown("LJUIPanelAllianceBattleSuccessed/LJUILabelHonourQuantity") != null
                && FindShown("LJUIPanelAllianceBattleSuccessed/LJUILabelHonourQuantity").GetComponent<UILabel>().text != string.Empty, 90), "second bout not ended");
            Assert.Equal("20", FindShown("LJUIPanelAllianceBattleSuccessed/LJUILabelHonourQuantity").GetComponent<UILabel>().text);
            Tap("LJUIPanelAllianceBattleSuccessed/LJUIButtonClose");
            // After closing the result, the war map counts the attack as 1 of 4.
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceBattleMain/LJUILabelPowerRound2") != null
                && FindShown("LJUIPanelAllianceBattleMain/LJUILabelPowerRound2").GetComponent<UILabel>().text == "1/4", 30), "attack not on the war map");
        }
    }
}
