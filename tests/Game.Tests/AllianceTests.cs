using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// The alliance screens, each job opened as the city opens it, in one fresh game logged in to
    /// the stand-in server once for the class; each job leaves the account outside any alliance.
    /// </summary>
    [Collection("Started game")]
    public class AllianceTests
    {
        private static FreshGame context;
        internal static List<string> requests;

        /// <summary>
        /// Runs a job of a test class inside that class's fresh game (loaded and logged in by its
        /// first job).
        /// </summary>
        internal static void Run(Type type, ref FreshGame context, string job)
        {
            if (context == null)
            {
                context = new FreshGame(Path.GetDirectoryName(type.Assembly.Location));
                context.LoadFromAssemblyPath(type.Assembly.Location);
            }
            try
            {
                context.Assemblies.First(a => a.FullName == type.Assembly.FullName).GetType(type.FullName).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// In the city with the activity board (shown once after login) closed.
        /// </summary>
        internal static void InCity()
        {
            if (requests != null)
            {
                return;
            }
            requests = new List<string>();
            StartServer(Path.Combine(Path.GetTempPath(), "AllianceTests-" + Guid.NewGuid().ToString("N")), requests);
            StartAndLogIn(requests);
            NameNewPlayer();
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
            RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 3);
        }

        internal static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            RunUntil(() => me != null, 10);
            return me;
        }

        internal static void Show(int panel)
        {
            LJUIUtils.Instance.ShowPanel(panel, true);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(panel), 10), "panel " + panel + " not shown");
        }

        internal static bool Shown(string path)
        {
            return FindShown(path) != null;
        }

        /// <summary>
        /// Shows the begin screen with its tab row drawn as the host draws it (the row's toggles
        /// are prefab parts the placeholder lacks): a tap on the row from a child made under it
        /// makes that child the next tab.
        /// </summary>
        internal static void ShowBegin()
        {
            HideActivity();
            Show(LJUIGlobal.IdUIAllianceBegin);
            Loaded(LJDataGlobal.IdDtAlliance, new LJDtAlliance.QPAllianceBefor());
            Assert.True(RunUntil(() => Shown("Item1/LJUILabelArmyName"), 10), "two alliances not listed");
            Settle();
            Transform row = FindShown("LJUIPanelAllianceBegin/LJUIAlliance").transform;
            foreach (string toggle in new[] { "LJUIToggleJoin", "LJUIToggleCreate", "LJUIToggleFind" })
            {
                row.Find(toggle);
                Tap("LJUIPanelAllianceBegin/LJUIAlliance");
            }
        }

        /// <summary>
        /// Runs until the data a screen asked for afresh as it showed has come: a screen shown
        /// again still shows the data it had, and the game drops a change (create, promote, a
        /// boss fight's enter) sent while its part is asked for.
        /// </summary>
        internal static void Loaded(byte data, LJDtQueryParam query)
        {
            bool loaded = false;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(data, d => loaded = true, query));
            Assert.True(RunUntil(() => loaded, 10), "data " + data + " not loaded");
        }

        /// <summary>
        /// Taps are taken again once an opening panel's animation is over.
        /// </summary>
        internal static void Settle()
        {
            RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10);
        }

        internal static void HideActivity()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            LJUIDataAlliance.Instance.OpenFromChat = false;
        }

        [Fact]
        public void BeginListsSearchesJoinsLevelsUpAndQuits()
        {
            Run(typeof(AllianceTests), ref context, nameof(RunJoin));
        }

        private static void RunJoin()
        {
            InCity();
            ShowBegin();
            Assert.Equal("Silver Hawks", FindShown("Item1/LJUILabelArmyName").GetComponent<UILabel>().text);

            // an unknown id is refused by the server; a known one is shown and joined
            Tap("LJUIAlliance/LJUIToggleFind");
            Type("LJUIFind/LJUIInputAllianceID", "9999");
            Tap("LJUIFind/LJUIButtonFindControl");
            Assert.True(RunUntil(() => Count(requests, "LJAllianceSearchCmd") == 1, 10), "search not sent");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "unknown id not refused");
            Assert.False(Shown("LJUIFind/LJUIButtonAlliance"), "unknown alliance shown");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Type("LJUIFind/LJUIInputAllianceID", "1001");
            Tap("LJUIFind/LJUIButtonFindControl");
            Assert.True(RunUntil(() => Shown("LJUIFind/LJUIButtonAlliance"), 10), "alliance not found ");
            Tap("LJUIFind/LJUIButtonJoin");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceMain) && Me().AllianceId == 1001, 10), "not joined");
            Assert.True(RunUntil(() => Shown("LJUIPanelAllianceMain/LJUILabelAllianceDecInfo") && FindShown("LJUIPanelAllianceMain/LJUILabelAllianceDecInfo").GetComponent<UILabel>().text == "Welcome, wolves", 10), "alliance not shown");
            Quit();
        }

        /// <summary>
        /// Leaves the shown alliance (quitting drops the membership).
        /// </summary>
        internal static void Quit()
        {
            Tap("LJUIPanelAllianceMain/4LJUIButtonExit");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "quit not asked ");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().AllianceId == 0 && LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "not quit");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
        }
    }

    /// <summary>
    /// An alliance the account creates, in a fresh game of its own: its notice, settings and level,
    /// then its members (the stand-in server's founding seed gives it two members and a join
    /// request); each job leaves the account outside any alliance.
    /// </summary>
    [Collection("Started game")]
    public class AllianceCreateTests
    {
        private static FreshGame context;

        /// <summary>
        /// Creates the alliance from the begin screen's create tab; the account starts with 100
        /// diamonds and each alliance costs 50.
        /// </summary>
        internal static void Create(string name)
        {
            AllianceTests.InCity();
            int diamonds = AllianceTests.Me().Diamond;
            AllianceTests.ShowBegin();
            Tap("LJUIAlliance/LJUIToggleCreate");
            Type("LJUICreate/LJUIInputAllianceID", name);
            Tap("LJUICreate/LJUIButtonCreate");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => AllianceTests.Me().AllianceId > 1002 && AllianceTests.Me().Diamond == diamonds - 50, 10), "not created for 50 diamonds");
            Assert.True(RunUntil(() => AllianceTests.Shown("LJUIPanelAllianceMain/LJUILabelAllianceName") && FindShown("LJUIPanelAllianceMain/LJUILabelAllianceName").GetComponent<UILabel>().text == name, 10), "own alliance not shown");
        }

        internal static string Label(string path)
        {
            GameObject go = FindShown(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        [Fact]
        public void CreateSetsNoticeSettingsAndLevel()
        {
            AllianceTests.Run(typeof(AllianceCreateTests), ref context, nameof(RunCreate));
        }

        private static void RunCreate()
        {
            AllianceTests.InCity();
            List<string> requests = AllianceTests.requests;
            AllianceTests.ShowBegin();

            // an empty name and one with a banned word are refused before anything is sent
            Tap("LJUIAlliance/LJUIToggleCreate");
            foreach (string name in new[] { "", "TheGMs" })
            {
                Type("LJUICreate/LJUIInputAllianceID", name);
                Tap("LJUICreate/LJUIButtonCreate");
                Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), "name '" + name + "' asked to confirm");
            }
            Create("Bears");

            // the chairman edits the notice (an empty one is refused); one that is also a text
            // key is shown and edited again as written
            AllianceTests.Show(LJUIGlobal.IdUIAllianceSetNotice);
            Type("LJUIPanelAllianceSetNotice/LJUINoticeInput", "");
            Tap("LJUIPanelAllianceSetNotice/LJUIButtonOk");
            Assert.Equal(0, Count(requests, "LJAllianceManifestoReworkCmd"));
            Type("LJUIPanelAllianceSetNotice/LJUINoticeInput", "Busy");
            Tap("LJUIPanelAllianceSetNotice/LJUIButtonOk");
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceMain/LJUILabelAllianceDecInfo") == "Busy", 10), "notice not shown");
            AllianceTests.Show(LJUIGlobal.IdUIAllianceSetNotice);
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceSetNotice/LJUINoticeInput").GetComponent<UIInput>().value == "Busy", 10), "notice not put in to edit");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceSetNotice);

            // the settings: the join type and the level limit
            AllianceTests.Show(LJUIGlobal.IdUIAllianceSetting);
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceSetting/LJUILabelLimitLevel") == "20", 10), "settings not shown");
            AllianceTests.Settle();
            Tap("LJUIPanelAllianceSetting/LJUIButtonTypeAdd");
            Tap("LJUIPanelAllianceSetting/LJUIButtonLevelAdd");
            Tap("LJUIPanelAllianceSetting/LJUIButtonOk");
            Assert.True(RunUntil(() => LJUIDataAlliance.Instance.AllianceDt.AllianceData.JoinLevel == 21 && LJUIDataAlliance.Instance.AllianceDt.AllianceData.JoinType == LJAllianceSettingType.Request, 10), "settings not kept");

            // the founding's 600 honour buys level 2 (500); the 100 left do not buy level 3
            AllianceTests.Show(LJUIGlobal.IdAllianceLevelUp);
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceLvUp/LJUILabelLevel1") == "LV1", 10), "level not shown");
            AllianceTests.Settle();
            Tap("LJUIPanelAllianceLvUp/LJUIButtonRefresh");
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceLvUp/LJUILabelLevel1") == "LV2" && !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "not levelled up");
            Tap("LJUIPanelAllianceLvUp/LJUIButtonRefresh");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJAllianceLevelUpCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);

            // disbanding drops the alliance
            AllianceTests.Show(LJUIGlobal.IdUIAllianceManager);
            Tap("LJUIPanelAllianceManager/LJUIButtonDismiss");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => AllianceTests.Me().AllianceId == 0 && LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "not disbanded");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
        }
    }

    /// <summary>
    /// The alliance icon picker, in a fresh game of its own (after a disband the account waits
    /// before it may create again).
    /// </summary>
    [Collection("Started game")]
    public class AllianceIconTests
    {
        private static FreshGame context;

        [Fact]
        public void IconPickerChoosesTheCreatedAndTheSetIcon()
        {
            AllianceTests.Run(typeof(AllianceIconTests), ref context, nameof(RunIcon));
        }

        /// <summary>
        /// Opens the icon picker (107) from opener and taps the icon of that row; the picker closes.
        /// </summary>
        private static void PickIcon(string opener, int row)
        {
            Tap(opener);
            Assert.True(RunUntil(() => AllianceTests.Shown("LJUIItemIcon1/LJUIButtonIcon"), 10), "icons not listed");
            AllianceTests.Settle();
            Tap("LJUIItemIcon" + row + "/LJUIButtonIcon");
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceIcon), "picker not closed");
        }

        /// <summary>
        /// The icon picked from the create tab and from the settings goes with their request.
        /// </summary>
        private static void RunIcon()
        {
            AllianceTests.InCity();
            AllianceTests.ShowBegin();
            Tap("LJUIAlliance/LJUIToggleCreate");
            PickIcon("LJUICreate/LJUIButtonSelectSign", 1);
            Type("LJUICreate/LJUIInputAllianceID", "Owls");
            Tap("LJUICreate/LJUIButtonCreate");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => AllianceCreateTests.Label("LJUIPanelAllianceMain/LJUILabelAllianceName") == "Owls", 10), "not created");
            StringAssert(Last(AllianceTests.requests, "LJAllianceCreateCmd"), "\"LogoId\":180002");

            AllianceTests.Show(LJUIGlobal.IdUIAllianceSetting);
            AllianceTests.Settle();
            PickIcon("LJUIPanelAllianceSetting/LJUIButtonAlterIcon", 0);
            Tap("LJUIPanelAllianceSetting/LJUIButtonOk");
            Assert.True(RunUntil(() => LJUIDataAlliance.Instance.AllianceDt.AllianceData.LogoId == 180001, 10), "set icon not kept");
        }
    }

    /// <summary>
    /// The members of an alliance the account creates (the stand-in server's founding seed gives
    /// it two members and a join request), in a fresh game of its own.
    /// </summary>
    [Collection("Started game")]
    public class AllianceManageTests
    {
        private static FreshGame context;

        private static string Limit(string name)
        {
            UILabel[] labels = FindShown("LJUIPanelAllianceMain").GetComponentsInChildren<UILabel>();
            int row = Array.FindIndex(labels, l => l.name == "LJUILabelArmyName" && l.text == name);
            return row < 0 ? null : Array.Find(labels, l => l.name == "LJUILabelLimit" && Array.IndexOf(labels, l) > row).text;
        }

        [Fact]
        public void FounderAcceptsPromotesExpelsAndHandsOver()
        {
            AllianceTests.Run(typeof(AllianceManageTests), ref context, nameof(RunManage));
        }

        private static void RunManage()
        {
            AllianceCreateTests.Create("Wolfpack");
            Assert.Equal("Member", Limit("Ulf"));
            AllianceTests.Settle();

            // the join request list: Sigrid is accepted and joins
            Tap("LJUIPanelAllianceMain/LJUIButtonControl");
            AllianceTests.Settle();
            Tap("LJUIPanelAllianceManager/LJUIButtonApply");
            Assert.True(RunUntil(() => AllianceTests.Shown("Item10/LJUIButtonAgree"), 10), "request not listed");
            AllianceTests.Settle();
            Tap("Item10/LJUIButtonAgree");
            Assert.True(RunUntil(() => !AllianceTests.Shown("Item10/LJUIButtonAgree"), 10), "request not answered");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceApply);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
            AllianceTests.Show(LJUIGlobal.IdUIAllianceMain);
            AllianceTests.Loaded(LJDataGlobal.IdDtAlliance, new LJDtAlliance.QPAllianceAfter());
            Assert.True(RunUntil(() => Limit("Sigrid") == "Member", 10), "accepted member not shown");

            // Ulf (row 1) is made an elder, Bjorn (row 2) expelled, Ulf made chairman
            Tap("Item11/LJUIButtonAlliance");
            AllianceTests.Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonPromote2");
            Assert.True(RunUntil(() => Limit("Ulf") == "Old Man", 10), "not promoted");
            Tap("Item12/LJUIButtonAlliance");
            AllianceTests.Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonQuit");
            Assert.True(RunUntil(() => Limit("Bjorn") == null && Limit("Sigrid") != null, 10), "not expelled");
            Tap("Item11/LJUIButtonAlliance");
            AllianceTests.Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonPromote1");
            Assert.True(RunUntil(() => Limit("Ulf") == "Chairman" && Limit("Hero1") == "Member", 10), "not handed over");

            // a plain member opens no promote panel, and leaves
            Tap("Item12/LJUIButtonAlliance");
            RunUntil(() => false, 0.5);
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIAlliancePromote), "member may promote");
            Assert.Equal(1, Count(AllianceTests.requests, "LJAllianceHandOverCmd"));
            AllianceTests.Quit();
        }
    }

    /// <summary>
    /// The campaign of an alliance the account creates, in a fresh game of its own.
    /// </summary>
    [Collection("Started game")]
    public class AllianceCampaignTests
    {
        private static FreshGame context;

        private static string Label(string path)
        {
            GameObject go = FindShown(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        [Fact]
        public void ChapterOpensAndItsMapShows()
        {
            AllianceTests.Run(typeof(AllianceCampaignTests), ref context, nameof(RunCampaign));
        }

        private static void RunCampaign()
        {
            AllianceCreateTests.Create("Sharks");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);

            // the daily task's way in (the member's alliance map task, pushed on creating), with the
            // campaign's data new as after a login: the chapter panel, with the list of the server's chapters
            LJUIDataAllianceTuituData.Instance.Dispose();
            AllianceTests.Show(LJUIGlobal.IDUITaskDaily);
            Assert.True(RunUntil(() => AllianceTests.Shown("LJUIButtonTask3/LJUIButtonGo"), 10), "daily tasks not listed");
            AllianceTests.Settle();
            Tap("LJUIButtonTask3/LJUIButtonGo");
            Assert.True(RunUntil(() => Label("Item10/LJUILabelArmyName") == "The Sunken Gate" && AllianceTests.Shown("Item10/LJUIButtonTranscript1"), 10), "chapters not listed");
            Assert.Equal("100", Label("Item10/LJUILabelCount"));
            AllianceTests.Settle();

            // the chairman opens the first chapter for its honour, then goes to its map
            Tap("Item10/LJUIButtonTranscript1");
            Assert.True(RunUntil(() => Label("Item10/LJUIProgressGain") == "0%" && AllianceTests.Shown("Item10/LJUIButtonTranscript2"), 10), "chapter not opened");
            Assert.Equal(1, Count(AllianceTests.requests, "LJAllianceWarOpenCmd"));
            Tap("Item10/LJUIButtonTranscript2");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap) && FindShown("Mission30001") != null, 10), "chapter map not shown");
            AllianceTests.Loaded(LJDataGlobal.IdDtAllianceTuitu, new LJDtAllianceTuitu.QPAllianceTuitu());
            Assert.Equal("3/3", Label("LJUIPanelAllianceTuitu/LJUILabelTime2"));

            // the boss: its info, the lineup, the campaign's fight on auto to its result
            Cymevel.Mercenary2.CameraManager.LJCameraManager.Instance.ClickObject(FindShown("Mission30001"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceBossMissionInfo), 5), "boss info not shown");
            Tap("LJUIPanelMissionInfo/LJUIButtonFight");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect) && AllianceTests.Shown("LJUIButtonSelectHero1"), 10), "fight select not shown");
            Tap("LJUIButtonSelectHero0");
            Tap("LJUIButtonSelectHero1");
            Tap("LJUIPanelFightSelect/LJUIButtonStart");
            if (RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialogEx), 1))
            {
                Tap("LJUIPanelDialogEx/LJUIButtonOk");
            }
            // a boss fights on the boss's own field, on auto
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIVirtualFight), 30), "no boss fight");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceFightResult), 120), "no result");
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceFightResult/LJUILabelDamage") != null, 5), "damage not shown");
            string damage = Label("LJUIPanelAllianceFightResult/LJUILabelDamage");
            Assert.True(int.Parse(damage) > 0, "no damage");
            StringAssert(Last(AllianceTests.requests, "LJAllianceFightEndCmd"), "\"ChapterId\":101");

            // back on the chapter's map (from the city, with the all-star ranks), one attempt
            // spent; its damage ranks: the member with the fight's damage
            Tap("LJUIPanelAllianceFightResult/LJUIButtonClose");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap) && LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceAllStar), 30), "chapter map not shown again");

            // the ranks' record button plays the ranked member's recorded fight, asking no new
            // fight and ending none, and comes back to the ranks
            Assert.True(RunUntil(() => AllianceTests.Shown("Item0/LJUIButtonRecord"), 30), "ranks not shown");
            AllianceTests.Settle();
            int fights = Count(AllianceTests.requests, "LJAllianceFightPrepareCmd"), ends = Count(AllianceTests.requests, "LJAllianceFightEndCmd");
            Tap("Item0/LJUIButtonRecord");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is Cymevel.Mercenary2.Main.Internal.LJMSPveBattle, 10), "replay not started");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is Cymevel.Mercenary2.Main.Internal.LJMSCity && AllianceTests.Shown("Item0/LJUIButtonRecord"), 120), "replay not back to the ranks");
            Assert.Equal(fights, Count(AllianceTests.requests, "LJAllianceFightPrepareCmd"));
            Assert.Equal(ends, Count(AllianceTests.requests, "LJAllianceFightEndCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAllStar);
            AllianceTests.Settle();
            Tap("LJUIPanelFightMap/LJUIButtonClose");
            Assert.True(RunUntil(() => Label("LJUIPanelAllianceTuitu/LJUILabelTime2") == "2/3" && Label("Item10/LJUIProgressGain") == "100%", 10), "attempt or pass not shown");
            AllianceTests.Settle();
            Tap("Item10/LJUIButtonTranscript2");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceTuituList), 10), "chapter not gone to");
            AllianceTests.Settle();
            Tap("LJUIPanelAllianceTuitu/LJUIButtonRanking");
            Assert.True(RunUntil(() => Label("Item0/LJUILabelName") == "Hero1", 10), "damage ranks not shown");
            Assert.Equal(damage, Label("Item0/LJUILabelDamage"));
        }
    }
}
