/*
 * Drives the story map, its mission fights, sweeps, the daily activity fight and the star chests
 * through the game's own UI, and checks panels, player data and the text of the requests the
 * server logged. Each xUnit fact hands a job's name to Run, which invokes that private static
 * method on a copy of this class loaded into one FreshGame context. The copy's static fields (the
 * request log and lineupChosen) and its logged-in game therefore carry over from fact to fact. The
 * facts' order is not fixed, so jobs that need an opened mission check CheckMissionNotPassPrompt
 * and first replay RunWin, WinSecond or RunNewMap. InCity opens every job: its first call starts
 * the server, logs in and names the player, and every call waits for the city state.
 */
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
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using static Game.Tests.StartLoginTests;

namespace Game.Tests
{
    /// <summary>
    /// The story map, its missions' fights (won and lost) and sweeps, played from the city as the
    /// player does in one fresh game logged in to the stand-in server once for the class; then the
    /// rules they rest on.
    /// </summary>
    [Collection("Started game")]
    public class PveTests
    {
        /// <summary>
        /// These are filled only in the copy of the class the test runner uses; being static, they
        /// make every fact of the class reuse one loaded copy and so one game.
        /// </summary>
        private static FreshGame context;
        private static Type fresh;
        /// <summary>
        /// Request texts logged by the server started in InCity, searched by Last and Count; null
        /// until InCity's first call, so it also marks whether the game is already started.
        /// </summary>
        private static List<string> requests;
        /// <summary>
        /// Set once Fight has seated heroes 0 and 1; later fights of this game reuse the lineup the
        /// game kept instead of tapping the heroes again.
        /// </summary>
        private static bool lineupChosen;

        private static void Run(string job)
        {
            // On the first call only, the assembly is loaded again from its own file, so the
            // invoked job runs against that copy's statics rather than the runner's.
            if (context == null)
            {
                Assembly self = typeof(PveTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(PveTests).FullName);
            }
            try
            {
                // The job must be a non-public static method without parameters; a wrong name
                // makes GetMethod return null and the Invoke call throw NullReferenceException.
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception with its captured stack makes a failed Assert
                // inside the job report as itself, not as a TargetInvocationException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static void InCity()
        {
            if (requests == null)
            {
                requests = new List<string>();
                // A new folder under the temp path for each started game, named with a GUID in "N"
                // format (32 hex digits, no hyphens).
                StartServer(Path.Combine(Path.GetTempPath(), "PveTests-" + Guid.NewGuid().ToString("N")), requests);
                StartAndLogIn(requests);
                NameNewPlayer();
                // Naming counts as done once the main-name panel is gone, within five seconds at
                // most.
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 5), "name not taken");
            }
            // Checked on every call, so a job that has just quit a fight's result can call InCity
            // again and wait up to 30 seconds for the city to come back.
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity, 30), "not in the city");
            // A condition that never holds lets the game run for one full second before the next
            // tap.
            RunUntil(() => false, 1);
        }

        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            // The answer arrives through the callback, not as a return value; polling gives it up
            // to five seconds, and if it never comes this method returns null.
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            RunUntil(() => me != null, 5);
            return me;
        }

        /// <summary>
        /// A widget of a shown panel by name, wherever it sits under the panel.
        /// </summary>
        private static GameObject Child(string panel, string name)
        {
            GameObject root = FindShown(panel);
            // Inactive widgets are searched too because of the true argument, and a panel that is
            // not shown yields an empty array, so the result is null rather than an exception.
            foreach (Transform t in root != null ? root.GetComponentsInChildren<Transform>(true) : new Transform[0])
            {
                // The first Transform in the order GetComponentsInChildren returns, the panel root
                // included, wins, so a duplicate name further on is never reached.
                if (t.name == name)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static void Press(GameObject go)
        {
            // Press, release, then click: the messages a tap produces, sent to this object only
            // and ignored where no script listens; go must not be null.
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // Advances the game one frame at 30 frames a second after the handlers have run.
            PlayerLoop.Tick(1f / 30f);
        }

        private static string Text(string path)
        {
            GameObject go = FindShown(path);
            // Null when the path is not shown or carries no UILabel, so a comparison with expected
            // text fails instead of throwing.
            return go != null && go.GetComponent<UILabel>() != null ? go.GetComponent<UILabel>().text : null;
        }

        /// <summary>
        /// The FightPve building's story map, a mission's node on it, its info.
        /// </summary>
        private static void OpenMission(int missionId)
        {
            // The map is hidden and given half a second first, so the wait below sees the map and
            // node shown by this ShortcutMap call rather than a map left open.
            LJUIUtils().HidePanel(LJUIGlobal.IdUIFightMap);
            RunUntil(() => false, 0.5);
            LJMapManager.Instance.ShortcutMap(LJMapType.General);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap) && FindShown("Mission" + missionId) != null, 5), "map not shown");
            // The node is tapped through the map camera's click path; the info must then carry
            // "MissionName" plus the id, for example "MissionName10001".
            LJCameraManager.Instance.ClickObject(FindShown("Mission" + missionId));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMissionInfo) && Text("LJUIPanelMissionInfo/LJUILabelName") == "MissionName" + missionId, 5), "mission info not shown");
        }

        /// <summary>
        /// The fight select's start; with five heroes or more and fewer seated, the game asks
        /// first (LJUIPanelFightSelect.OnNextBtnClick).
        /// </summary>
        private static void StartFight()
        {
            Tap("LJUIPanelFightSelect/LJUIButtonStart");
            // When no dialog shows within one second, that second is simply spent and the fight
            // goes ahead as tapped.
            if (RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialogEx), 1))
            {
                Tap("LJUIPanelDialogEx/LJUIButtonOk");
            }
        }

        /// <summary>
        /// Mission info's fight, the two heroes chosen, the battle on to its win or lose panel.
        /// </summary>
        private static void Fight(int resultPanel, bool pause = false)
        {
            Tap("LJUIPanelMissionInfo/LJUIButtonFight");
            // Hero button 1 must exist, so at least two heroes are listed before any is seated.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect) && Child("LJUIPanelFightSelect", "LJUIButtonSelectHero1") != null, 5), "fight select not shown");
            // lineupChosen lives in the loaded copy, so it stays true for every later Fight in
            // this game's jobs.
            if (!lineupChosen)
            {
                // the lineup is kept for the next fights
                Press(Child("LJUIPanelFightSelect", "LJUIButtonSelectHero0"));
                Press(Child("LJUIPanelFightSelect", "LJUIButtonSelectHero1"));
                lineupChosen = true;
            }
            StartFight();
            // the fight field's auto toggle, as the player turns it on
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightField), 30), "no fight field");
            // Raised on the fight data, as the toggle's own click would be, so the battle needs no
            // further input.
            LJUIDataFight.Instance.RaiseAutoToggleClick(true);
            if (pause)
            {
                // the pause panel stops the battle's clock until it is continued
                Tap("LJUIPanelFightField/LJUIButtonPause");
                Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightPause), 5), "no pause panel");
                // Time.timeScale is Unity's global clock rate: 0 while the pause panel is up, and
                // 1 again after Continue.
                Assert.Equal(0f, Time.timeScale);
                Tap("LJUIPanelFightPause/LJUIButtonContinue");
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightPause), 5), "pause panel not closed");
                Assert.Equal(1f, Time.timeScale);
            }
            // Allows up to 120 seconds of play; resultPanel is a panel id such as IdUIFightWin or
            // IdUIFightLose.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(resultPanel), 120), "no result panel " + resultPanel);
        }

        [Fact]
        public void StoryMissionWonOpensTheNextAndGivesItsDrops()
        {
            Run(nameof(RunWin));
        }

        private static void RunWin()
        {
            InCity();
            // Gold before the fight, needed for the +50 check that follows it.
            int gold = Me().Gold;
            OpenMission(10001);
            // the map's stars: three more for the first win
            int stars = int.Parse(Text("LJUIPanelFightMap/LJUILabelStarValue").Split('/')[0]);
            stars += LJMapManager.Instance.CheckMissionNotPassPrompt(10002) != LJMapPassError.Pass ? 3 : 0;
            Assert.Equal("2001 Lv.1", Text("LJUIPanelMissionInfo/LJUILabelEnemy1"));
            Assert.Equal("ItemName1", Text("LJUIPanelMissionInfo/LJUILabelDrop1"));
            Fight(LJUIGlobal.IdUIFightWin);
            Assert.True(RunUntil(() => Text("LJUIPanelFightWin/LJUILabelDrop1") == "ItemName1 x1", 5), "drops not shown");
            // Last returns the newest logged request of that command, and its text must hold the
            // mission's id as JSON.
            StringAssert(Last(requests, "LJPVEFighteEndCmd"), "\"MissionId\":10001");
            Assert.Equal("3", Text("LJUIPanelFightWin/LJUILabelStar"));

            // back to the map: the mission's stars count, the next mission opens, gold and drop came
            Tap("LJUIPanelFightWin/LJUIButtonAgain");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap) && Text("LJUIPanelFightMap/LJUILabelStarValue") == stars + "/9", 30), "map not shown again");
            Assert.Equal(LJMapPassError.Pass, LJMapManager.Instance.CheckMissionNotPassPrompt(10002));
            // Expected on each run of this job, not only the first win.
            Assert.Equal(gold + 50, Me().Gold);
            // Cleared on the fight data before the map is closed; RunNewMap clears it the same
            // way.
            LJUIDataFight.Instance.IsBackToAlliance = false;

            // the map's close leaves it for the city, whose buildings take taps again
            Tap("LJUIPanelFightMap/LJUIButtonClose");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap), 5), "map not closed");
            // The Shop building is found by its scene name and tapped through the camera, and its
            // panel showing proves that city taps work again.
            LJCameraManager.Instance.ClickObject(GameObject.Find("Shop"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIShop), 5), "city not back");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIShop);
        }

        [Fact]
        public void SweepNeedsThreeStarsAndGivesTheResults()
        {
            Run(nameof(RunSweep));
        }

        private static void RunSweep()
        {
            InCity();
            // A closed 10002 means 10001 has not been won in this game, so RunWin plays it first.
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10002) != LJMapPassError.Pass)
            {
                RunWin();
            }
            // In the same way, a closed 10004 leads to WinSecond.
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10004) != LJMapPassError.Pass)
            {
                WinSecond();
            }
            // the three-star mission: once, with its result and stamina spent
            OpenMission(10001);
            // CurStrength is the stamina a sweep spends: 6 for one sweep of 10001.
            int stamina = Me().CurStrength;
            Tap("LJUIPanelMissionInfo/LJUIButtonWipeOutOnce");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIWipeOutOnce), 5), "one sweep's result not shown");
            Assert.Single(LJUIDataMap.Instance.sweepResults);
            Assert.True(RunUntil(() => Me().CurStrength == stamina - 6, 5), "stamina not spent");
            // The result panel is hidden only once canHide is true.
            Assert.True(RunUntil(() => LJUIDataMap.Instance.canHide, 5), "result panel still locked");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIWipeOutOnce);
            // ten sweeps cost 60 stamina, more than is left: refused before the request
            Tap("LJUIPanelMissionInfo/LJUIButtonWipeOutTenth");
            RunUntil(() => false, 1);
            // Only the single sweep above is in the log, so this holds only if no earlier job of
            // this game swept; ten sweeps at 6 each would cost 60 stamina.
            Assert.Equal(1, Count(requests, "LJSweepCmd"));
            LJUIUtils().HidePanel(LJUIGlobal.IdUIMissionInfo);
            // ten sweeps of the cheaper three-star mission, the missing tickets paid for
            OpenMission(10002);
            stamina = Me().CurStrength;
            Tap("LJUIPanelMissionInfo/LJUIButtonWipeOutTenth");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "no ticket dialog");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            // Counts the UILabels named LJUILabelGold1 that read "+100" under the ten-sweep panel;
            // ten means one per sweep.
            Assert.True(RunUntil(() => System.Linq.Enumerable.Count(FindShown("LJUIPanelWipeOutTenth")?.GetComponentsInChildren<UILabel>() ?? new UILabel[0], l => l.name == "LJUILabelGold1" && l.text == "+100") == 10, 15), "ten sweeps' results not shown");
            // 20 stamina for ten sweeps means 2 per sweep of 10002.
            Assert.True(RunUntil(() => Me().CurStrength == stamina - 20 && LJUIDataMap.Instance.canHide, 10), "stamina not spent");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIWipeOutTenth);
            LJUIUtils().HidePanel(LJUIGlobal.IdUIMissionInfo);
            // a mission without three stars: the server refuses, no result panel
            LJMapManager.Instance.SetMissionId(10003);
            LJUIUtils().ShowPanel(LJUIGlobal.IdUIMissionInfo, true);
            Assert.True(RunUntil(() => Text("LJUIPanelMissionInfo/LJUILabelName") == "MissionName10003", 5), "mission info not shown");
            Tap("LJUIPanelMissionInfo/LJUIButtonWipeOutOnce");
            // The third request: one from the single sweep, one for the ten sweeps of 10002 (sent
            // as one request), and this one.
            Assert.True(RunUntil(() => Count(requests, "LJSweepCmd") == 3, 5), "sweep not sent");
            Assert.False(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIWipeOutOnce), 2), "sweep of a mission without three stars answered");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIMissionInfo);
            LJUIUtils().HidePanel(LJUIGlobal.IdUIFightMap);
            // The mission id is set back to 10001.
            LJMapManager.Instance.SetMissionId(10001);
        }

        [Fact]
        public void TenSweepsShownAgainStartAtTheTop()
        {
            Run(nameof(RunTenSweepsTwice));
        }

        /// <summary>
        /// Ten sweeps' results without bonus items, as the mission info shows them
        /// (LJUILogicMissionInfo.OnGetItems), twice: the second list's first tab sits where the
        /// first one's did.
        /// </summary>
        private static void RunTenSweepsTwice()
        {
            InCity();
            // Recorded on the first pass, where the assert compares y with itself; on the second
            // pass y is compared with the first pass's top.
            float top = 0;
            for (int shown = 0; shown < 2; shown++)
            {
                List<LJSweepResult> results = new List<LJSweepResult>();
                for (int i = 0; i < 10; i++)
                {
                    // No dropped items, so each result shows only experience and gold.
                    results.Add(new LJSweepResult { CharExp = 10, Gold = 100, DrownItems = new List<LJGoodsInfo>() });
                }
                // The panel is fed directly through the map data and an LJMsgUIShow, so no sweep
                // request is sent and RunSweep's request count is unaffected.
                LJUIDataMap.Instance.sweepResults = results;
                LJUIDataMap.Instance.addItems = new List<LJGoodsInfo>();
                LJUIDataMap.Instance.MazeWipeOut = false;
                LJGame.Instance.SendMessage(null, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIWipeOutTenth, new LJMsgUIShow.MsgArg { IsModel = true, IsCloseAuto = true, obj = LJUIDataMap.Instance }));
                // Gain9 is the tenth entry; waiting for it to be active and for canHide to be true
                // lets the list finish filling before positions are read.
                Assert.True(RunUntil(() => Child("LJUIPanelWipeOutTenth", "LJUIGain9") != null && Child("LJUIPanelWipeOutTenth", "LJUIGain9").activeSelf && LJUIDataMap.Instance.canHide, 15), "ten sweeps' results not shown");
                // The local y of the first entry is taken as the top of the list.
                float y = Child("LJUIPanelWipeOutTenth", "LJUIGain0").transform.localPosition.y;
                if (shown == 0)
                {
                    top = y;
                }
                Assert.Equal(top, y);
                LJUIUtils().HidePanel(LJUIGlobal.IdUIWipeOutTenth);
                // Waiting for the panel to close means the second pass shows the panel anew.
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIWipeOutTenth), 5), "results not closed");
            }
        }

        [Fact]
        public void HarderMissionPausedAndLostShowsTheLosePanelAndItsWayBack()
        {
            Run(nameof(RunLose));
        }

        private static void RunLose()
        {
            InCity();
            // Each later mission rests on the earlier wins: 10002 through RunWin, 10004 through
            // WinSecond, and, when 10003 is still closed, RunNewMap's fight.
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10002) != LJMapPassError.Pass)
            {
                RunWin();
            }
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10004) != LJMapPassError.Pass)
            {
                WinSecond();
            }
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10003) != LJMapPassError.Pass)
            {
                RunNewMap();
            }
            LJMapManager.Instance.SetMissionId(10003);
            OpenMission(10003);
            Fight(LJUIGlobal.IdUIFightLose, true);
            // WarResult 2 is what the end request carries for this loss; RunActivity's won fight
            // carries 1.
            StringAssert(Last(requests, "LJPVEFighteEndCmd"), "\"WarResult\":2");
            Tap("LJUIPanelFightLose/LJUIButtonQuit");
            InCity();
            // The loss leaves 10005 closed, which is reported as NormalNotPass.
            Assert.Equal(LJMapPassError.NormalNotPass, LJMapManager.Instance.CheckMissionNotPassPrompt(10005));
        }

        [Fact]
        public void LastMissionOfAMapWonShowsTheNewMapAndTheRating()
        {
            Run(nameof(RunNewMap));
        }

        /// <summary>
        /// The last mission of map 1 won: back on the map, the new-map hint names map 2 and, once
        /// it has faded, the rating screen asks.
        /// </summary>
        private static void RunNewMap()
        {
            InCity();
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10002) != LJMapPassError.Pass)
            {
                RunWin();
            }
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10004) != LJMapPassError.Pass)
            {
                WinSecond();
            }
            OpenMission(10004);
            Fight(LJUIGlobal.IdUIFightWin);
            Tap("LJUIPanelFightWin/LJUIButtonAgain");
            // Within 30 seconds of Again, the hint must name "MapName2"; the rating panel must
            // then follow within ten seconds.
            Assert.True(RunUntil(() => Text("LJUIPanelNewMapHint/LJUILabelName") == "MapName2", 30), "new map not shown");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIEvaluate), 10), "rating not asked");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIEvaluate);
            LJUIDataFight.Instance.IsBackToAlliance = false;
            LJUIUtils().HidePanel(LJUIGlobal.IdUIFightMap);
        }

        [Fact]
        public void DailyActivityFightFromTheFuBenBuildingUsesUpItsWins()
        {
            Run(nameof(RunActivity));
        }

        private static void RunActivity()
        {
            InCity();
            // Gold before the fight, needed for the +80 check after the win.
            int gold = Me().Gold;
            // the FightFuBen building's call (LJCity.OnClickFightFuBenEnd)
            LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht, string.Empty);
            Assert.True(RunUntil(() => Text("LJUIPanelEveryDayFightLevel/LJUILabelName2") == "ActivityName2", 10), "activities not shown");
            // Times2 shows the wins left for activity 2: "1" before this fight and "0" after it.
            Assert.Equal("1", Text("LJUIPanelEveryDayFightLevel/LJUILabelTimes2"));
            // level 2 opens at team level 50, above the account's
            Tap("LJUIPanelEveryDayFightLevel/LJUIButtonLevel22");
            // Expected false: a full second of play passes with no fight select shown.
            Assert.False(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 1), "a level above the team's opened");
            Tap("LJUIPanelEveryDayFightLevel/LJUIButtonLevel21");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect) && Child("LJUIPanelFightSelect", "LJUIButtonSelectHero1") != null, 5), "fight select not shown");
            // The saved lineup is checked here instead of lineupChosen, so heroes are seated only
            // when no fight of this game has kept one.
            if (LJPlayerSetting.Instance.GetFightHeros().Count == 0)
            {
                Press(Child("LJUIPanelFightSelect", "LJUIButtonSelectHero0"));
                Press(Child("LJUIPanelFightSelect", "LJUIButtonSelectHero1"));
            }
            StartFight();
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightWin), 120), "no win panel");
            // The prepare request names activity 2 at hard level 1, and the end request carries
            // WarResult 1 for the win.
            StringAssert(Last(requests, "LJActivityFightPrepareCmd"), "\"ActivityType\":2,\"HardLevel\":1");
            StringAssert(Last(requests, "LJActivityFightEndCmd"), "\"WarResult\":1");
            Tap("LJUIPanelFightWin/LJUIButtonQuit");
            InCity();
            Assert.Equal(gold + 80, Me().Gold);

            // the activity's last win is used: shown, and its next fight refused by the server
            LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht, string.Empty);
            Assert.True(RunUntil(() => Text("LJUIPanelEveryDayFightLevel/LJUILabelTimes2") == "0", 10), "wins left not shown");
            Tap("LJUIPanelEveryDayFightLevel/LJUIButtonLevel21");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 5), "fight select not shown");
            StartFight();
            // The second prepare request: the first came from the won fight above, and this one is
            // sent even though no wins are left.
            Assert.True(RunUntil(() => Count(requests, "LJActivityFightPrepareCmd") == 2, 5), "fight not asked for");
            Assert.False(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightField), 3), "a fight without wins left started");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIFightSelect);
            LJUIUtils().HidePanel(LJUIGlobal.IdUIEveryDayFightLevel);
            // the refused fight's query may be asked again once its interval is past
            RunUntil(() => false, 6);
        }

        /// <summary>
        /// The story map's star chests need their stars (map 1: 3, 6, 9): with 10001 won and
        /// 10004 not, the first can be claimed and the third not; the first gives its goods
        /// (100 gold) once.
        /// </summary>
        [Fact]
        public void StarChestNeedsItsStarsAndIsClaimedOnce()
        {
            Run(nameof(RunStarChest));
        }

        private static void RunStarChest()
        {
            InCity();
            if (LJMapManager.Instance.CheckMissionNotPassPrompt(10002) != LJMapPassError.Pass)
            {
                RunWin();
            }
            // Gold before the claim, needed for the chest's 100.
            int gold = Me().Gold;
            LJMapManager.Instance.ShortcutMap(LJMapType.General);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap), 5), "no story map");
            // One second of play for the map before its chest button is tapped.
            RunUntil(() => false, 1);
            Tap("LJUIPanelFightMap/LJUIButtonCase");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBoxGift), 5), "no star chests");
            RunUntil(() => false, 1);
            // activeInHierarchy takes parents into account, so a button under a hidden parent also
            // reads as not claimable.
            Assert.True(Child("LJUIPanelBoxGift", "LJUIButtonGet1").activeInHierarchy, "the first chest is not to claim");
            Assert.False(Child("LJUIPanelBoxGift", "LJUIButtonGet3").activeInHierarchy, "the third chest opens short of its stars");
            Press(Child("LJUIPanelBoxGift", "LJUIButtonGet1"));
            Assert.True(RunUntil(() => Me().Gold == gold + 100, 5), "the chest gave nothing");
            // The claimed chest's button goes inactive, so it cannot be pressed a second time.
            Assert.True(RunUntil(() => !Child("LJUIPanelBoxGift", "LJUIButtonGet1").activeInHierarchy, 5), "the chest is still to claim");
            LJUIUtils().HidePanel(LJUIGlobal.IdUIBoxGift);
            LJUIUtils().HidePanel(LJUIGlobal.IdUIFightMap);
        }

        private static void WinSecond()
        {
            // Played when 10004 is still closed; Quit, not Again, leads back to the city, where
            // InCity waits for it.
            OpenMission(10002);
            Fight(LJUIGlobal.IdUIFightWin);
            Tap("LJUIPanelFightWin/LJUIButtonQuit");
            InCity();
        }

        /// <summary>
        /// Named after the type it returns; that type's namespace has no using directive here, so
        /// it is written in full, and inside this class the bare call LJUIUtils() means this
        /// method.
        /// </summary>
        private static Cymevel.Mercenary2.UI.Utils.LJUIUtils LJUIUtils()
        {
            return Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance;
        }
    }
}
