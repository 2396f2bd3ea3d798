using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Main.Internal;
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
    /// The resource war and the exclusive chips, each played as from the city's buildings
    /// (LJCity.OnClickResource, OnClickPlunderEnd) in one fresh game logged in to the stand-in
    /// server once for the class.
    /// </summary>
    [Collection("Started game")]
    public class PlunderTests
    {
        private static FreshGame context;
        private static Type fresh;
        private static List<string> requests;

        private static void Run(string job)
        {
            Run(job, ref context, ref fresh);
        }

        /// <summary>
        /// A job of this class in the fresh game of the given context (made on first use).
        /// </summary>
        internal static void Run(string job, ref FreshGame context, ref Type fresh)
        {
            if (context == null)
            {
                Assembly self = typeof(PlunderTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(PlunderTests).FullName);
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

        private static void InCity()
        {
            if (requests != null)
            {
                return;
            }
            requests = new List<string>();
            StartServer(Path.Combine(Path.GetTempPath(), "PlunderTests-" + Guid.NewGuid().ToString("N")), requests);
            StartAndLogIn(requests);
            NameNewPlayer();
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 5), "name not taken");
        }

        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            RunUntil(() => me != null, 5);
            return me;
        }

        private static string Text(string path)
        {
            GameObject go = FindShown(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        private static int Chips(int id)
        {
            LJMaterialDetail detail;
            return Me().MaterialDetails.TryGetValue(id.ToString(), out detail) ? detail.Number : 0;
        }

        /// <summary>
        /// The map as the ResourceFight building opens it.
        /// </summary>
        private static void OpenMap()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExclusiveEquip);
            if (!LJUIManager.IsPanelShow(LJUIGlobal.IdUIPlunderMap) || LJUIHelperFight.Instance.FightType != LJFightType.ResourceFight)
            {
                LJUIDataResourceFight.Instance.CurrentPage = 0;
                LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceFight, string.Empty);
            }
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPlunderMap) && Text("LJUIPanelPlunderMap/LJUILabelPageNumber") == "1/2", 5), "map not on its first page");
        }

        /// <summary>
        /// A tap on a point's mine model, as the map's camera takes it.
        /// </summary>
        private static void OpenPoint(string mine)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
            Assert.True(LJCameraManager.Instance.ClickObject(FindShown(mine)), "mine not taken by the map");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPlunderMain) && Text("LJUIPanelPlunderMain/LJUILabelFightTitle") != null, 5), "point not opened");
            RunUntil(() => false, 0.5);
        }

        [Fact]
        public void ResourceMapShowsPointsAndPages()
        {
            Run(nameof(RunMap));
        }

        private static void RunMap()
        {
            InCity();
            OpenMap();
            Assert.Equal("Rival1", Text("LJUIPanelPlunderMap/LJUILabelOreName3"));
            Assert.Equal("[fffa00]Hero1", Text("LJUIPanelPlunderMap/LJUILabelOreName1"));
            Tap("LJUIPanelPlunderMap/LJUIButtonRight");
            Assert.True(RunUntil(() => Text("LJUIPanelPlunderMap/LJUILabelPageNumber") == "2/2", 5), "next page not shown");
            Assert.Equal("Rival1", Text("LJUIPanelPlunderMap/LJUILabelOreName2"));
            StringAssert(Last(requests, "LJCharResourceInfoCmd"), "\"Page\":2");
            Tap("LJUIPanelPlunderMap/LJUIButtonLeft");
            Assert.True(RunUntil(() => Text("LJUIPanelPlunderMap/LJUILabelPageNumber") == "1/2", 5), "first page not back");
        }

        /// <summary>
        /// A point taken in a fight as its panel starts it (the fight select's grab, with the five
        /// heroes 103-107 that defend no point): the fight is won, the way back leads to the city.
        /// </summary>
        private static void Occupy(string mine)
        {
            OpenPoint(mine);
            Tap("LJUIPanelPlunderMain/LJUIButtonStart");
            // the five free heroes listed, seated as the player taps them (unless the last lineup is still free)
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect) && FindShown("LJUIButtonSelectHero4") != null, 5), "five heroes not listed");
            RunUntil(() => false, 1);
            for (int i = Text("LJUILabelPowerInfo") == "0" ? 0 : 5; i < 5; i++)
            {
                Tap("LJUIButtonSelectHero" + i);
            }
            RunUntil(() => false, 1);
            Tap("LJUIPanelFightSelect/LJUIButtonStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightWin), 60), "fight not won");
            StringAssert(Last(requests, "LJCharResourceGrabEndCmd"), "\"WarRank\":12");
            Assert.Null(Last(requests, "LJPVEFighteEndCmd"));
            Tap("LJUIPanelFightWin/LJUIButtonQuit");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not back in the city");
            RunUntil(() => false, 1);
            OpenMap();
        }

        private static void Abandon(string mine)
        {
            OpenPoint(mine);
            Tap("LJUIPanelPlunderMain/LJUIButtonAbandon");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "abandon not asked");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            // after the first abandon of the day, its diamond cost is asked too
            if (RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 1))
            {
                Tap("LJUIPanelDialog/LJUIButtonOk");
            }
        }

        private static int Owned()
        {
            return int.Parse(Text("LJUIPanelPlunderStatus/LJUILabelPlunder"));
        }

        internal static void RunOwnPoint()
        {
            InCity();
            OpenMap();
            int owned = Owned(), diamond = Me().Diamond, coin = Me().ResourceCoin;
            // a free point is held by guards: won, it is the account's
            Occupy("ResourcePoint4/ZY_kuang_Big_Light(Clone)");
            Assert.True(RunUntil(() => Text("LJUIPanelPlunderMap/LJUILabelOreName4") == "[fffa00]Hero1" && Owned() == owned + 1, 5), "point not taken");
            OpenPoint("ResourcePoint4/ZY_kuang_Big_Light(Clone)");
            Tap("LJUIPanelPlunderMain/LJUIButtonEnhance");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "no cost asked");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Text("LJUIPanelPlunderMain/LJUILabelSubjoin") == "+50" && Me().Diamond == diamond - 20, 5), "output not increased");

            // the explored point gives its stock (150 an hour for two hours) and is free again
            OpenPoint("ResourcePoint2/ZY_kuang_Middle_light(Clone)");
            Tap("LJUIPanelPlunderMain/LJUIButtonHarvest");
            Assert.True(RunUntil(() => Me().ResourceCoin == coin + 300 && Owned() == owned, 5), "harvest not taken");

            // abandoning keeps the guaranteed half of the stock (none yet on the new point)
            Abandon("ResourcePoint1/ZY_kuang_Big_Light(Clone)");
            Assert.True(RunUntil(() => Owned() == owned - 1, 5), "point not abandoned");
            Assert.InRange(Me().ResourceCoin, coin + 350, coin + 360);
            Abandon("ResourcePoint4/ZY_kuang_Big_Light(Clone)");
            Assert.True(RunUntil(() => Owned() == owned - 2, 5), "new point not abandoned");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
        }

        internal static void RunGrab()
        {
            InCity();
            OpenMap();
            int owned = Owned();
            Occupy("ResourcePoint3/ZY_kuang_Small_Light(Clone)");
            Assert.True(RunUntil(() => Text("LJUIPanelPlunderMap/LJUILabelOreName3") == "[fffa00]Hero1" && Owned() == owned + 1, 5), "point not taken");
            Tap("LJUIPanelPlunderMap/LJUIButtonReset");
            Assert.True(RunUntil(() => Text("LJUIButtonRecordList0/LJUILabelRob") == "PlunderWinAttack", 5), "war not recorded");
            Assert.Equal("Rival1", Text("LJUIButtonRecordList0/LJUILabelArmyName"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderRecord);
            // its defenders are free again for the other fights
            Abandon("ResourcePoint3/ZY_kuang_Small_Light(Clone)");
            Assert.True(RunUntil(() => Owned() == owned, 5), "point not abandoned");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
        }

        /// <summary>
        /// Rival2's point robbed as its panel starts it (the plunder button, the fight select's rob
        /// with the five free heroes): its level 35 heroes outlast them, the fight's end reaches the
        /// server, the way back leads to the city and the point stays Rival2's.
        /// </summary>
        internal static void RunRob()
        {
            InCity();
            OpenMap();
            OpenPoint("ResourcePoint6/ZY_kuang_Middle_Night(Clone)");
            Tap("LJUIPanelPlunderMain/LJUIButtonPlunderStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect) && FindShown("LJUIButtonSelectHero4") != null, 5), "five heroes not listed");
            RunUntil(() => false, 1);
            for (int i = Text("LJUILabelPowerInfo") == "0" ? 0 : 5; i < 5; i++)
            {
                Tap("LJUIButtonSelectHero" + i);
            }
            RunUntil(() => false, 1);
            Tap("LJUIPanelFightSelect/LJUIButtonStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightLose), 150), "rob not ended");
            StringAssert(Last(requests, "LJCharResourceRobEndCmd"), "\"PointId\":6");
            Tap("LJUIPanelFightLose/LJUIButtonQuit");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not back in the city");
            RunUntil(() => false, 1);
            OpenMap();
            Assert.Equal("Rival2", Text("LJUIPanelPlunderMap/LJUILabelOreName6"));
        }

        /// <summary>
        /// The combine screen as the QiangDuo building opens it; a chip of its material robbed from
        /// the robot target (index 1) in an automatic fight.
        /// </summary>
        private static void Rob(string chipButton)
        {
            Tap(chipButton);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveRefresh) && FindShown("LJUISelectEnemy1/LJUIButtonRankReset") != null, 5), "targets not listed");
            if (!LJUIDataExclusiveEquip.Instance.IsAutoWar)
            {
                Tap("LJUIPanelPlunderFightSelectHero/LJUIToggleHandMovement");
            }
            Tap("LJUISelectEnemy1/LJUIButtonRankReset");
        }

        /// <summary>
        /// The fight select's start for a rob (LJUILogicFightSelect: begin the fight) with the
        /// two heroes; the automatic fight's result screen.
        /// </summary>
        private static void StartRob()
        {
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 5), "fight select not shown");
            LJPlayerSetting.Instance.SaveFightHeroId(101, 102, -1, -1, -1);
            LJUIHelperFight.Instance.OnFightBegin();
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveFightSucceed), 5), "rob not won");
            Tap("LJUIPanelPlunderSucceed/LJUIButtonContinue");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExclusiveRefresh);
        }

        [Fact]
        public void RobChipsWithStaminaThenCombine()
        {
            Run(nameof(RunRobAndCombine));
        }

        private static void RunRobAndCombine()
        {
            InCity();
            LJUIDataExclusiveEquip.Instance.openInCity = true;
            LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveEquip) && Text("LJUIPanelCombiningPlunderChip/LJUILabelMovementThree1") == "1", 5), "combine screen not shown");

            Rob("LJUIPanelCombiningPlunderChip/LJUIButtonCombiningMovementThree2");
            StartRob();
            Assert.True(RunUntil(() => Chips(34002) == 1 && Me().StaminaPoint == 0, 5), "chip not taken for the stamina");

            // a chip still missing: combining is refused before anything is sent
            Tap("LJUIPanelCombiningPlunderChip/LJUIButtonEvolveOpen");
            RunUntil(() => false, 0.5);
            Assert.Equal(0, Count(requests, "LJExclusiveComposeCmd"));

            // without stamina the rob asks for the stamina item, which refills it
            Rob("LJUIPanelCombiningPlunderChip/LJUIButtonCombiningMovementThree3");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog) && !LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 5), "no stamina item offered");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().StaminaPoint == 10, 5), "stamina not refilled");
            Tap("LJUISelectEnemy1/LJUIButtonRankReset");
            StartRob();
            Assert.True(RunUntil(() => Chips(34003) == 1 && Me().StaminaPoint == 8, 5), "second chip not taken for the stamina");

            Tap("LJUIPanelCombiningPlunderChip/LJUIButtonEvolveOpen");
            Assert.True(RunUntil(() => Chips(33001) == 1, 5), "material not combined");
            Assert.Equal(0, Chips(34001) + Chips(34002) + Chips(34003));
        }

        /// <summary>
        /// After the first material, the second one's last chip robbed and combined: no chip of
        /// either material is left, and the screen stays.
        /// </summary>
        internal static void RunCombineLastChips()
        {
            RunRobAndCombine();
            Assert.True(RunUntil(() => FindShown("LJUIPanelCombiningPlunderChip/LJUIButtonCombiningMovementThree3") != null, 10), "second material not shown");
            RunUntil(() => false, 1);
            Rob("LJUIPanelCombiningPlunderChip/LJUIButtonCombiningMovementThree3");
            StartRob();
            Assert.True(RunUntil(() => Chips(34006) == 1, 5), "third chip of the second material not taken");
            Tap("LJUIPanelCombiningPlunderChip/LJUIButtonEvolveOpen");
            Assert.True(RunUntil(() => Chips(33002) == 1, 5), "second material not combined");
            RunUntil(() => false, 5);
            Assert.True(LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveEquip), "combine screen gone");
            Assert.Equal(0, Chips(34004) + Chips(34005) + Chips(34006));
        }

        [Fact]
        public void RobRecordsListedAndReplayed()
        {
            Run(nameof(RunRecords));
        }

        private static void RunRecords()
        {
            InCity();
            LJUIDataExclusiveEquip.Instance.openInCity = true;
            LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveEquip), 5), "combine screen not shown");
            Tap("LJUIPanelCombiningPlunderChip/LJUIButtonSnatchRecord");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveSnatchTakeNotes) && Text("LJUISnatchPickMan1/LJUILabelDrivingRobName") != null, 5), "records not listed");
            // newest first; the seeded robbers whatever this game robbed since
            List<string> robbers = new List<string>();
            for (int i = 0; FindShown("LJUISnatchPickMan" + i + "/LJUILabelDrivingRobName") != null; i++)
            {
                robbers.Add(Text("LJUISnatchPickMan" + i + "/LJUILabelDrivingRobName"));
            }
            Assert.Equal(new[] { "Rival2", "Rival1" }, robbers.GetRange(robbers.Count - 2, 2));

            // Rival1's rob of this account played back in the rob fight, its result, the city again
            Tap("LJUISnatchPickMan" + (robbers.Count - 1) + "/LJUIButtonRankPlayback");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSPlunderBattle && Text("LJUIPanelEngraveFight/LJUILabelLeft") == "Rival1", 30), "replay not started");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveFightSucceed) || LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveFightFail), 60), "replay not ended");
            Tap(LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveFightFail) ? "LJUIPanelPlunderFail/LJUIButtonContinue" : "LJUIPanelPlunderSucceed/LJUIButtonContinue");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveEquip), 30), "not back in the city");
        }

        [Fact]
        public void RobOfAPlayerAfterTheShieldByServerTime()
        {
            Run(nameof(RunShieldOver));
        }

        /// <summary>
        /// A shield opened from the rob targets; once the server's clock is past its end (the
        /// device's clock is not), a player is robbed without asking to cancel the protection.
        /// </summary>
        private static void RunShieldOver()
        {
            InCity();
            LJUIDataExclusiveEquip.Instance.openInCity = true;
            LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIExclusiveEquip), 5), "combine screen not shown");
            Tap("LJUIPanelCombiningPlunderChip/LJUIButtonCombiningMovementThree2");
            Assert.True(RunUntil(() => FindShown("LJUISelectEnemy0/LJUIButtonRankReset") != null, 5), "targets not listed");
            Tap("LJUIPanelPlunderFightSelectHero/LJUIButtonDefenseShieldGroup");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().DefendEndTime > LJTime.ServerTime.AddHours(7), 5), "shield not opened");
            DateTime now = LJTime.ServerTime;
            LJTime.SetServerTime(Me().DefendEndTime.AddMinutes(1));
            Tap("LJUISelectEnemy0/LJUIButtonRankReset");
            bool robbed = RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 3);
            LJTime.SetServerTime(now);
            Assert.True(robbed, "cancelling an ended protection asked");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExclusiveRefresh);
        }
    }

    /// <summary>
    /// The point fights (taking a free point, grabbing or robbing an enemy's) in a game of their own: after
    /// the exclusive chips' rob in the same game the point panel's start is not taken.
    /// </summary>
    [Collection("Started game")]
    public class PlunderPointTests
    {
        private static FreshGame context;
        private static Type fresh;

        [Fact]
        public void FreePointTakenIncreasedHarvestedAbandoned()
        {
            PlunderTests.Run(nameof(PlunderTests.RunOwnPoint), ref context, ref fresh);
        }

        [Fact]
        public void EnemyPointGrabbedChangesHandsAndIsRecorded()
        {
            PlunderTests.Run(nameof(PlunderTests.RunGrab), ref context, ref fresh);
        }

        [Fact]
        public void RivalPointRobbedToTheFightsEnd()
        {
            PlunderTests.Run(nameof(PlunderTests.RunRob), ref context, ref fresh);
        }
    }

    /// <summary>
    /// Every chip combined, in a game of its own: the chips the other rob tests count are gone.
    /// </summary>
    [Collection("Started game")]
    public class PlunderChipTests
    {
        private static FreshGame context;
        private static Type fresh;

        [Fact]
        public void LastChipsCombinedKeepTheScreen()
        {
            PlunderTests.Run(nameof(PlunderTests.RunCombineLastChips), ref context, ref fresh);
        }
    }
}
