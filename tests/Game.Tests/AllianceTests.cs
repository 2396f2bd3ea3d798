using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json.Nodes;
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
        private static Type fresh;
        internal static List<string> requests;

        /// <summary>
        /// Runs a job of this class inside the fresh game (loaded and logged in by the first job).
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                Assembly self = typeof(AllianceTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(AllianceTests).FullName);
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

        /// <summary>
        /// In the city with the activity board (shown once after login) closed; seed, when given,
        /// changes the account the server starts from (account.json).
        /// </summary>
        internal static void InCity(Func<JsonNode, JsonNode> seed = null)
        {
            if (requests != null)
            {
                return;
            }
            requests = new List<string>();
            AccountSeed = seed == null ? null : account => seed(JsonNode.Parse(account)).ToJsonString();
            StartServer(Path.Combine(Path.GetTempPath(), "AllianceTests-" + Guid.NewGuid().ToString("N")), requests);
            PlayerLoop.PlaceholderScenes = true;
            GameObject starter = new GameObject("Starter");
            new GameObject("Root").transform.parent = starter.transform;
            new GameObject("GameLogo");
            starter.AddComponent<LJStarter>();
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain), 60), "login screen not reached");
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10);
            Type("LJUIPanelLoginAccount/LJUIInputAccount", "player");
            Type("LJUIPanelLoginAccount/LJUIInputPassword", "123456");
            Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
            RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10);
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 60), "city not reached");
            RunUntil(() => false, 1);
            Type("LJUIPanelName/LJUIInputSignName", "Hero1");
            Tap("LJUIPanelName/LJUIButtonOk");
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
        /// Shows a tab's part of the begin screen (the tab row's toggles are prefab parts).
        /// </summary>
        private static void BeginTab(string part)
        {
            FindShown("LJUIPanelAllianceBegin").transform.Find(part).gameObject.SetActive(true);
        }

        [Fact]
        public void BeginListsSearchesJoinsLevelsUpAndQuits()
        {
            Run(nameof(RunJoin));
        }

        private static void RunJoin()
        {
            InCity();
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            LJUIDataAlliance.Instance.OpenFromChat = false;
            Show(LJUIGlobal.IdUIAllianceBegin);
            Assert.True(RunUntil(() => Shown("Item1/LJUILabelArmyName"), 10), "two alliances not listed");
            Assert.Equal("Silver Hawks", FindShown("Item1/LJUILabelArmyName").GetComponent<UILabel>().text);

            // an unknown id is refused by the server; a known one is shown and joined
            BeginTab("LJUIFind");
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

            // the alliance's 800 honour buys level 2 (500); the 300 left do not buy level 3
            Show(LJUIGlobal.IdAllianceLevelUp);
            Assert.True(RunUntil(() => Shown("LJUIPanelAllianceLvUp/LJUILabelLevel1") && FindShown("LJUIPanelAllianceLvUp/LJUILabelLevel1").GetComponent<UILabel>().text == "LV1", 10), "level not shown");
            Tap("LJUIPanelAllianceLvUp/LJUIButtonRefresh");
            Assert.True(RunUntil(() => FindShown("LJUIPanelAllianceLvUp/LJUILabelLevel1").GetComponent<UILabel>().text == "LV2" && !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "not levelled up");
            Tap("LJUIPanelAllianceLvUp/LJUIButtonRefresh");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJAllianceLevelUpCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);
            RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdAllianceLevelUp), 10);

            // quitting drops the membership
            Tap("LJUIPanelAllianceMain/4LJUIButtonExit");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "quit not asked ");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().AllianceId == 0 && LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "not quit");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
        }
    }

    /// <summary>
    /// Creating an alliance, its notice and disbanding it, in a fresh game of its own (the begin
    /// screen's find part is played by AllianceTests).
    /// </summary>
    [Collection("Started game")]
    public class AllianceCreateTests
    {
        private static FreshGame context;
        private static Type fresh;
        private static List<string> requests;

    
        /// Runs a job of this class inside the fresh game (loaded and logged in by the first job).
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                Assembly self = typeof(AllianceCreateTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(AllianceCreateTests).FullName);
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

        /// <summary>
        /// In the city with the activity board (shown once after login) closed.
        /// </summary>
        private static void InCity()
        {
            if (requests != null)
            {
                return;
            }
            requests = new List<string>();
            StartServer(Path.Combine(Path.GetTempPath(), "AllianceCreateTests-" + Guid.NewGuid().ToString("N")), requests);
            PlayerLoop.PlaceholderScenes = true;
            GameObject starter = new GameObject("Starter");
            new GameObject("Root").transform.parent = starter.transform;
            new GameObject("GameLogo");
            starter.AddComponent<LJStarter>();
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain), 60), "login screen not reached");
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10);
            Type("LJUIPanelLoginAccount/LJUIInputAccount", "player");
            Type("LJUIPanelLoginAccount/LJUIInputPassword", "123456");
            Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
            RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10);
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 60), "city not reached");
            RunUntil(() => false, 1);
            Type("LJUIPanelName/LJUIInputSignName", "Hero1");
            Tap("LJUIPanelName/LJUIButtonOk");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
            RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 3);
        }

        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            RunUntil(() => me != null, 10);
            return me;
        }

        private static void Show(int panel)
        {
            LJUIUtils.Instance.ShowPanel(panel, true);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(panel), 10), "panel " + panel + " not shown");
        }

        private static bool Shown(string path)
        {
            return FindShown(path) != null;
        }

        /// <summary>
        /// Shows a tab's part of the begin screen (the tab row's toggles are prefab parts).
        /// </summary>
        private static void BeginTab(string part)
        {
            FindShown("LJUIPanelAllianceBegin").transform.Find(part).gameObject.SetActive(true);
        }

        [Fact]
        public void CreateSpendsDiamondsNoticeAndDisband()
        {
            Run(nameof(RunCreate));
        }

        private static void RunCreate()
        {
            InCity();
            int diamonds = Me().Diamond;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            LJUIDataAlliance.Instance.OpenFromChat = false;
            Show(LJUIGlobal.IdUIAllianceBegin);
            Assert.True(RunUntil(() => Shown("Item1/LJUILabelArmyName"), 10), "begin screen not filled");
            BeginTab("LJUICreate");

            // an empty name is refused before anything is sent
            Type("LJUICreate/LJUIInputAllianceID", "");
            Tap("LJUICreate/LJUIButtonCreate");
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), "empty name asked to confirm");
            Type("LJUICreate/LJUIInputAllianceID", "Bears");
            Tap("LJUICreate/LJUIButtonCreate");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().AllianceId > 1002 && Me().Diamond == diamonds - 50, 10), "not created for 50 diamonds");
            Assert.True(RunUntil(() => Shown("LJUIPanelAllianceMain/LJUILabelAllianceName") && FindShown("LJUIPanelAllianceMain/LJUILabelAllianceName").GetComponent<UILabel>().text == "Bears", 10), "own alliance not shown");

            // the chairman edits the notice (an empty one is refused) and disbands
            Show(LJUIGlobal.IdUIAllianceSetNotice);
            Type("LJUIPanelAllianceSetNotice/LJUINoticeInput", "");
            Tap("LJUIPanelAllianceSetNotice/LJUIButtonOk");
            Assert.Equal(0, Count(requests, "LJAllianceManifestoReworkCmd"));
            Type("LJUIPanelAllianceSetNotice/LJUINoticeInput", "Bears meet at dawn");
            Tap("LJUIPanelAllianceSetNotice/LJUIButtonOk");
            Assert.True(RunUntil(() => Count(requests, "LJAllianceManifestoReworkCmd") == 1, 10), "notice not sent");
            Assert.True(RunUntil(() => LJUIDataAlliance.Instance.AllianceDt != null && LJUIDataAlliance.Instance.AllianceDt.AllianceData.Notice == "Bears meet at dawn", 10), "notice not kept");
            Show(LJUIGlobal.IdUIAllianceManager);
            Tap("LJUIPanelAllianceManager/LJUIButtonDismiss");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Me().AllianceId == 0 && LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "not disbanded");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
        }
    }

    /// <summary>
    /// Managing members as the chairman of Iron Wolves (the account is seeded so, with its members
    /// and Fenrir's join request), in a fresh game of its own.
    /// </summary>
    [Collection("Started game")]
    public class AllianceManageTests
    {
        private static FreshGame context;
        private static Type fresh;

        [Fact]
        public void ChairmanAcceptsPromotesExpelsAndHandsOver()
        {
            if (context == null)
            {
                Assembly self = typeof(AllianceManageTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(AllianceManageTests).FullName);
            }
            try
            {
                fresh.GetMethod(nameof(RunManage), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static string Limit(string name)
        {
            UILabel[] labels = FindShown("LJUIPanelAllianceMain").GetComponentsInChildren<UILabel>();
            int row = Array.FindIndex(labels, l => l.name == "LJUILabelArmyName" && l.text == name);
            return row < 0 ? null : Array.Find(labels, l => l.name == "LJUILabelLimit" && Array.IndexOf(labels, l) > row).text;
        }

        /// <summary>
        /// Taps are taken again once an opening panel's animation is over.
        /// </summary>
        private static void Settle()
        {
            RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10);
        }

        private static void RunManage()
        {
            AllianceTests.InCity(account =>
            {
                JsonNode results = account["Results"];
                results["LJCharInfoResultProtocol"]["AllianceId"] = 1001;
                JsonArray members = results["Alliances"]["1001"]["Members"].AsArray();
                members[0]["JobType"] = (int)LJAllianceJobType.Leaguer;
                JsonNode me = members[0].DeepClone();
                me["CharId"] = results["LJCharInfoResultProtocol"]["CharId"].DeepClone();
                me["JobType"] = (int)LJAllianceJobType.Chairman;
                me["Name"] = "Hero1";
                members.Insert(0, me);
                return account;
            });
            List<string> requests = AllianceTests.requests;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIActivityPanelMain);
            AllianceTests.Show(LJUIGlobal.IdUIAllianceMain);
            Assert.True(RunUntil(() => AllianceTests.Shown("LJUIPanelAllianceMain/LJUILabelAllianceNumValue") && Limit("Garm") == "Member", 10), "own alliance not shown");

            // the join request list: Fenrir is accepted and joins
            Tap("LJUIPanelAllianceMain/LJUIButtonControl");
            Settle();
            Tap("LJUIPanelAllianceManager/LJUIButtonApply");
            Assert.True(RunUntil(() => AllianceTests.Shown("Item10/LJUIButtonAgree"), 10), "request not listed");
            Settle();
            Tap("Item10/LJUIButtonAgree");
            Assert.True(RunUntil(() => !AllianceTests.Shown("Item10/LJUIButtonAgree"), 10), "request not answered");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceApply);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
            AllianceTests.Show(LJUIGlobal.IdUIAllianceMain);
            Assert.True(RunUntil(() => Limit("Fenrir") == "Member", 10), "accepted member not shown");

            // Garm (row 1) is made an elder, Hati (row 3) expelled, Skoll (row 2) made chairman
            Tap("Item11/LJUIButtonAlliance");
            Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonPromote2");
            Assert.True(RunUntil(() => Limit("Garm") == "Old Man", 10), "not promoted");
            Tap("Item13/LJUIButtonAlliance");
            Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonQuit");
            Assert.True(RunUntil(() => Limit("Hati") == null && Limit("Fenrir") != null, 10), "not expelled");
            Tap("Item12/LJUIButtonAlliance");
            Settle();
            Tap("LJUIPanelAlliancePromote/LJUIButtonPromote1");
            Assert.True(RunUntil(() => Limit("Skoll") == "Chairman" && Limit("Hero1") == "Member", 10), "not handed over");

            // a plain member opens no promote panel
            Tap("Item11/LJUIButtonAlliance");
            RunUntil(() => false, 0.5);
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIAlliancePromote), "member may promote");
            Assert.Equal(1, Count(requests, "LJAllianceHandOverCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
        }
    }
}
