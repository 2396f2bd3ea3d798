/*
 * Plays the game's mail, chat, daily and main tasks and sign-in through their UI panels, then
 * checks the panels, the player data and the requests the client sent. Each public fact passes the
 * name of a private static job to Run, which invokes that job on a second copy of this class
 * loaded into a FreshGame context, so the game's statics belong to that copy. The first job's call
 * to InCity starts the server with a request log, logs in and names the new player; later jobs
 * reuse that session and the city left by earlier ones. Jobs read player data with Me, open panels
 * with Show and poll with RunUntil, because the game answers asynchronously.
 */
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
    /// Mail, chat, daily and main tasks and sign-in, each played from the city as the player does
    /// (the screen opened as the city opens it) in one fresh game logged in to the stand-in server
    /// once for the class; then the rules they rest on.
    /// </summary>
    [Collection("Started game")]
    public class SocialTests
    {
        /// <summary>
        /// Created on the first Run and kept, so every job of the class runs in the same loaded
        /// copy of the game.
        /// </summary>
        private static FreshGame context;
        private static Type fresh;
        /// <summary>
        /// Set inside the loaded copy; the list is handed to StartServer and StartAndLogIn, and the
        /// asserts search it by command name with Count and Last. Once it is non-null, InCity has
        /// already run.
        /// </summary>
        private static List<string> requests;

        /// <summary>
        /// Runs a job of this class inside the fresh game (loaded and logged in by the first job).
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                // The test assembly is loaded a second time, from the test output folder; jobs use
                // this class's type from that copy, not the copy xUnit loaded.
                Assembly self = typeof(SocialTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(SocialTests).FullName);
            }
            try
            {
                // Jobs are private and static, hence NonPublic | Static, and are invoked with no
                // instance and no arguments; every caller passes the name through nameof, so it
                // matches a method.
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps a job's exception in TargetInvocationException; rethrowing the
                // inner exception with its own stack lets xUnit report the real failed assert.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static void InCity()
        {
            if (requests != null)
            {
                // The session is already up, so the job starts in the city as the previous job
                // left it, with no second login.
                return;
            }
            requests = new List<string>();
            // Each class run gets its own temp folder, named with a fresh GUID in "N" form (32 hex
            // digits, no dashes).
            StartServer(Path.Combine(Path.GetTempPath(), "SocialTests-" + Guid.NewGuid().ToString("N")), requests);
            StartAndLogIn(requests);
            NameNewPlayer();
            // Naming counts as done once the name panel has closed, within 10 seconds.
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
        }

        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            // The query's answer comes through the callback. The method polls for up to 10 seconds
            // and returns whatever the callback set, null if no answer came.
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

        [Fact]
        public void MailListReadAndTakeReward()
        {
            Run(nameof(RunMail));
        }

        private static void RunMail()
        {
            InCity();
            // Gold is read before the panel opens so the reward can be checked as exactly gold +
            // 500.
            int gold = Me().Gold;
            Show(LJUIGlobal.IdUIMail);
            LJUIDataMail mail = LJUIDataMail.Instance;
            // Row 1 holds the info mail (its read request carries MailId 1001) and row 0 holds the
            // reward mail.
            Assert.True(RunUntil(() => mail.mailList.Count == 2 && Shown("LJUIItem1/LJUIButtonMailMessage"), 10), "two mails not listed");

            // an info mail opens its text; a reward mail its reward, and taking it gives the gold once
            Tap("LJUIItem1/LJUIButtonMailMessage");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMailInfo), 10), "info mail not opened");
            Assert.True(RunUntil(() => Count(requests, "LJMailReadCmd") == 1, 10), "read not sent");
            StringAssert(Last(requests, "LJMailReadCmd"), "\"MailId\":\"1001\"");
            Tap("LJUIItem0/LJUIButtonMailMessage");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMailReward) && !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMailInfo), 10), "reward mail not opened in place of the info");
            Assert.True(RunUntil(() => Shown("LJUIPanelMailReward/LJUIButtonMailControl") && FindShown("LJUIAward0/LJUILabelAward") != null, 10), "reward not shown");
            Assert.Equal("x500", FindShown("LJUIAward0/LJUILabelAward").GetComponent<UILabel>().text);
            Tap("LJUIPanelMailReward/LJUIButtonMailControl");
            // Taking the reward adds the 500 shown as "x500" and drops that mail from the list, so
            // the count goes from 2 to 1.
            Assert.True(RunUntil(() => Me().Gold == gold + 500 && mail.mailList.Count == 1, 10), "reward not taken");
            // A second receive for mail 1002 goes straight to the data layer. If the count of
            // LJMailReciveCmd is still one after half a second, no second request went out.
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtPlayerMe.OPMailReceive { Id = "1002" }));
            // Always false, so this only lets the game run for half a second, long enough for any
            // request to be sent.
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Count(requests, "LJMailReciveCmd"));
            // Closing the panel returns to the city, which the next job expects.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMail);
        }

        [Fact]
        public void ChatWorldMessageBadWordAndBlacklist()
        {
            Run(nameof(RunChat));
        }

        private static void RunChat()
        {
            InCity();
            LJUIDataChat chat = LJUIDataChat.Instance;
            Show(LJUIGlobal.IdUIChatMain);
            // The server's world history holds two messages; row 0 and row 1 are their senders.
            Assert.True(RunUntil(() => chat.worldChatList.Count == 2 && Shown("LJUIItemWorld0/LJUIButtonIcon"), 10), "world history not shown");

            // an empty message is not sent; a bad word goes out replaced and comes back in the channel
            Tap("LJUIPanelChatMain/LJUIButtonSell");
            // Send was tapped with an empty input; after half a second no send command may have
            // gone out.
            RunUntil(() => false, 0.5);
            Assert.Equal(0, Count(requests, "LJChatSendMessageCmd"));
            Type("LJUIInputAccountWorld", "hello GM");
            Tap("LJUIPanelChatMain/LJUIButtonSell");
            Assert.True(RunUntil(() => chat.worldChatList.Count == 3, 10), "message not back in the world channel");
            // The message is the third entry (index 2) and comes back with "GM" replaced by two
            // asterisks.
            Assert.Equal("hello **", chat.worldChatList[2].Content);
            // Own messages use the Right row, here at index 2.
            Assert.True(Shown("LJUIItemWorldRight2"), "own message not shown");

            // a private chat started from a player's profile goes to the private channel, not the world's
            Tap("LJUIItemWorld1/LJUIButtonIcon");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUISingleChat), 10), "player profile not shown");
            Tap("LJUIPanelSingleChat/LJUIButtonStartChat");
            // The match string runs through "Channel":3, so only a subscribe naming that channel
            // counts; the private tab is index 2.
            Assert.True(RunUntil(() => chat.tabIndex == 2 && Count(requests, "LJChatSubscribeChannelCmd {\"fReConnect\":4.0,\"Channel\":3") > 0, 10), "private tab not opened");
            Type("LJUIInputAccountPrivate", "hi Scout");
            Tap("LJUIPanelChatMain/LJUIButtonSell");
            Assert.True(RunUntil(() => chat.privateChatList.Count == 1, 10), "private message not back");
            // The world list stays at 3, so the private message did not land in the world channel.
            Assert.Equal(3, chat.worldChatList.Count);
            // The private message is addressed to 20003, the sender in world row 1 whose profile
            // was opened.
            StringAssert(Last(requests, "LJChatSendMessageCmd"), "\"PrivacyCharId\":\"20003\"");

            // a player on the blacklist leaves the channel; taken off the list from the blacklist panel
            Tap("LJUIItemWorld0/LJUIButtonIcon");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUISingleChat), 10), "player profile not shown");
            Tap("LJUIPanelSingleChat/LJUIButtonToBlack");
            // Blacklisting 20002, the sender in row 0, removes that message from the world list (3
            // down to 2).
            Assert.True(RunUntil(() => chat.BlackList.Count == 1 && chat.worldChatList.Count == 2, 10), "player not blacklisted");
            Assert.Equal("20002", chat.BlackList[0].CharId);
            Show(LJUIGlobal.IdUIChatBlackList);
            Tap("LJUIItemBlack0/LJUIButtonRemove");
            // Removing the entry from the blacklist panel empties the list and takes away its row.
            Assert.True(RunUntil(() => chat.BlackList.Count == 0 && !Shown("LJUIItemBlack0"), 10), "player not taken off the blacklist");
            StringAssert(Last(requests, "LJChatRemoveBlacklistCmd"), "\"CharId\":\"20002\"");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIChatBlackList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIChatMain);
        }

        [Fact]
        public void DailyTasksClaimOnlyFinished()
        {
            Run(nameof(RunDailyTasks));
        }

        private static void RunDailyTasks()
        {
            InCity();
            int gold = Me().Gold;
            Show(LJUIGlobal.IDUITaskDaily);
            // Row 2's counter reads "1/2", so that task is unfinished.
            Assert.True(RunUntil(() => Shown("LJUIButtonTask2/LJUILabelTaskNumber"), 10), "daily tasks not listed");
            Assert.Equal("1/2", FindShown("LJUIButtonTask2/LJUILabelTaskNumber").GetComponent<UILabel>().text);

            // the unfinished task sends nothing; the finished one gives its drop bag and leaves the list
            Tap("LJUIButtonTask1");
            Tap("LJUIButtonTask0");
            // Of the two taps, only the finished task pays, adding 100 gold, and one row leaves
            // the list, so no row 2 remains.
            Assert.True(RunUntil(() => Me().Gold == gold + 100 && !Shown("LJUIButtonTask2"), 10), "reward not claimed");
            // Exactly one award request means tapping the unfinished task sent nothing.
            Assert.Equal(1, Count(requests, "LJGetDailyTaskAwardCmd"));
            // The claimed task is the one with TaskId 1.
            StringAssert(Last(requests, "LJGetDailyTaskAwardCmd"), "\"TaskId\":1");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
        }

        [Fact]
        public void MainTasksClaimOnlyFinished()
        {
            Run(nameof(RunMainTasks));
        }

        private static void RunMainTasks()
        {
            InCity();
            int gold = Me().Gold;
            Show(LJUIGlobal.IDUITaskMain);
            Assert.True(RunUntil(() => Shown("LJUIButtonTask2/LJUILabelTaskNumber"), 10), "main tasks not listed");
            Assert.Equal("2/5", FindShown("LJUIButtonTask2/LJUILabelTaskNumber").GetComponent<UILabel>().text);

            // an unfinished task is refused with a tip; the finished one gives its reward
            Tap("LJUIButtonTask1");
            // The refusal shows as the tips panel within 2 seconds.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUITips), 2), "no tip for the unfinished task");
            Tap("LJUIButtonTask0");
            // The finished task pays 300 and leaves the list, so row 2 goes away.
            Assert.True(RunUntil(() => Me().Gold == gold + 300 && !Shown("LJUIButtonTask2"), 10), "reward not claimed");
            // One request only: the refused task sent none.
            Assert.Equal(1, Count(requests, "LJGetMasterTaskAwardCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskMain);
        }

        [Fact]
        public void SignInOnceADay()
        {
            Run(nameof(RunSign));
        }

        private static void RunSign()
        {
            InCity();
            int gold = Me().Gold;
            // the sign-in awards come with the award data, as the city loads them before the panel
            bool awards = false;
            // The callback only raises a flag; the data itself is not read here.
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAward, d => awards = true, new LJDtAward.QPBoxGift()));
            RunUntil(() => awards, 10);
            Show(LJUIGlobal.IdUISign);
            LJUIDataSign sign = LJUIDataSign.Instance;
            // One row per day of the month that server time falls in once moved back five hours,
            // so an hour before 05:00 on a month's first day still lists the previous month.
            Assert.True(RunUntil(() => sign.signList.Count == DateTime.DaysInMonth(LJTime.ServerTime.AddHours(-5).Year, LJTime.ServerTime.AddHours(-5).Month), 10), "month not listed");
            // Row 0 is today and is the only row that can be signed.
            Assert.True(sign.signList[0].canSign && !sign.signList[1].canSign, "today's row is not the first");

            Tap("LJUIItem0/LJUIButtonItem");
            // Signing gives 200 gold and opens the gain panel.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUISignGain) && Me().Gold == gold + 200, 10), "sign-in reward not given");
            Assert.Equal(1, Me().SigninTimes);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUISignGain);

            // signing again today shows the day's award instead; the server refuses it too
            Assert.True(RunUntil(() => !sign.signList[0].canSign, 2), "today still open");
            // A second sign operation goes straight to the data layer, past the closed row. The
            // request goes out (two in the log), but half a second later the sign-in count and
            // gold are unchanged.
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtPlayerMe.OPSign { SignTimes = 2 }));
            Assert.True(RunUntil(() => Count(requests, "LJCharSigninCmd") == 2, 10), "second sign-in not sent");
            RunUntil(() => false, 0.5);
            Assert.Equal(1, Me().SigninTimes);
            Assert.Equal(gold + 200, Me().Gold);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUISign);
        }
    }
}
