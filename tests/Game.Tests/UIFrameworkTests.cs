/*
 * Tests the started game's UI by driving it through xUnit. Each test calls StartUI to start the
 * shared game, load the UI root and hide the dialog and login panels. It then sends UI messages
 * through LJGame and pumps the player loop with Play until the UI manager reports the expected
 * panel state. Panels are found by name under the root's Camera child, and taps are simulated by
 * sending press, release and click messages to button objects. Tests in one xUnit collection run
 * one after another and share the game's static UI state, so each test resets what it relies on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The UI framework of the started game: panels shown and hidden with messages through
    /// LJGame, made from the panel registry with their logic over placeholder prefabs, and taps
    /// sent to their buttons as the host sends them.
    /// </summary>
    [Collection("Started game")]
    public class UIFrameworkTests
    {
        /// <summary>
        /// Wall-clock limit for each Play wait. When it is exceeded, Play throws a TimeoutException
        /// named after the awaited condition.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Starts the one game of the tests unless it already runs, then loads the UI root.
        /// </summary>
        private static void StartUI()
        {
            StartedGame.Start();
            // Ignored once the root is loaded.
            Send(new LJMsgUIRootLoad());
            // The root counts as loaded once it has a Camera child, which is the parent that
            // PanelObject searches for panels.
            Play(() => Child(Root(), "Camera") != null, "UI root");
            // Taps must not meet the input overlay the login may have left up.
            Send(new LJMsgUIDisable(false, false));
            // These are the only panels the tests show. Hiding both first means every test starts
            // with neither shown, whatever the previous test left behind.
            foreach (byte id in new byte[] { LJUIGlobal.IdUIDialog, LJUIGlobal.IdUILoginAccount })
            {
                Send(new LJMsgUIHide(id));
            }
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog) && !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), "panels hidden");
        }

        /// <summary>
        /// Checks done before each frame, so a condition that is already true costs no tick.
        /// Otherwise it advances one 1/30-second frame and sleeps 1 ms, repeating until done holds
        /// or 10 seconds of real time (not game time) have passed.
        /// </summary>
        private static void Play(Func<bool> done, string what)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed > Timeout)
                {
                    throw new TimeoutException(what);
                }
                PlayerLoop.Tick(1f / 30);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Messages go to the UI target with this test class as sender. Callers wait on the
        /// resulting state with Play rather than asserting right after sending.
        /// </summary>
        private static void Send(LJMsgArgs msg)
        {
            LJGame.Instance.SendMessage(typeof(UIFrameworkTests), MsgTarget.UI, msg);
        }

        /// <summary>
        /// IsModel is true for the dialog in these tests, which is what makes it block taps on the
        /// panels below it.
        /// </summary>
        private static void Show(byte id, bool isModel)
        {
            Send(new LJMsgUIShow(id, new LJMsgUIShow.MsgArg { IsModel = isModel }));
            Play(() => LJUIManager.IsPanelShow(id), "show " + id);
        }

        private static Transform Root()
        {
            // Yields null until the root is loaded, and Child passes that null through instead of
            // throwing.
            GameObject root = GameObject.Find("/UI Root");
            return root != null ? root.transform : null;
        }

        /// <summary>
        /// The direct child of that name, without making one under a placeholder.
        /// </summary>
        private static Transform Child(Transform parent, string name)
        {
            // Lets nested lookups such as Child(Child(Root(), "Camera"), name) return null at any
            // missing level.
            if (parent == null)
            {
                return null;
            }
            // Only direct children are searched, and the first child with a matching name wins.
            for (int i = 0; i < parent.childCount; ++i)
            {
                if (parent.GetChild(i).name == name)
                {
                    return parent.GetChild(i);
                }
            }
            return null;
        }

        private static GameObject PanelObject(string panelName)
        {
            // Null before a panel is first shown and after its object is destroyed by disposal.
            Transform tran = Child(Child(Root(), "Camera"), panelName);
            return tran != null ? tran.gameObject : null;
        }

        /// <summary>
        /// A tap as the host makes it: press, release, click on the object.
        /// </summary>
        private static void Tap(GameObject panel, string name)
        {
            Transform button = Child(panel.transform, name);
            // The message names both the button and the panel, so a renamed prefab child is easy
            // to spot.
            Assert.True(button != null, "no button " + name + " in " + panel.name);
            // DontRequireReceiver keeps objects without a handler for one of these messages from
            // logging an error.
            button.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            button.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        private static void PressBack()
        {
            // One tick between key down and key up lets the frame see the key held. Callers assert
            // right after returning, so the close must happen within that single tick.
            PlayerLoop.KeyDown(KeyCode.Escape);
            PlayerLoop.Tick(1f / 30);
            PlayerLoop.KeyUp(KeyCode.Escape);
        }

        [Fact]
        public void ShownPanelComesFromTheRegistryWithItsLogicAndTapsReachTheLogic()
        {
            StartUI();
            // Starts at Close so that the later Ok assertion can only pass if the callback
            // recorded the button choice.
            OperateType chosen = OperateType.Close;
            int calls = 0;
            LJUIDataDialog dialog = LJUIDataDialog.Instance;
            dialog.info = "framework test";
            dialog.Style = DialogStyle.OK_CLOSE;
            // The callback reads the choice from the shared dialog data, not from its argument.
            dialog.callBack = d => { calls++; chosen = LJUIDataDialog.Instance.operate; };

            Show(LJUIGlobal.IdUIDialog, true);

            GameObject panel = PanelObject("LJUIPanelDialog");
            Assert.NotNull(panel);
            Assert.True(panel.activeSelf);
            Assert.Equal(LJUIGlobal.IdUIDialog, LJUIManager.GetTopPanelId());
            // The logic filled the panel's label when it heard the panel show.
            Transform info = Child(panel.transform, "LJUILabelInfo");
            Assert.NotNull(info);
            Assert.Equal("framework test", info.GetComponent<UILabel>().text);

            Tap(panel, "LJUIButtonOk");
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), "dialog hidden by its logic");

            // Exactly one call shows the tap reached the logic once and hiding did not fire the
            // callback again.
            Assert.Equal(1, calls);
            Assert.Equal(OperateType.Ok, chosen);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void HiddenPanelIsKeptAndShownAgain()
        {
            StartUI();
            Show(LJUIGlobal.IdUILoginAccount, false);
            GameObject panel = PanelObject("LJUIPanelLoginAccount");
            Assert.True(panel.activeSelf);

            Send(new LJMsgUIHide(LJUIGlobal.IdUILoginAccount));
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), "hide");
            Assert.False(panel.activeSelf);

            Show(LJUIGlobal.IdUILoginAccount, false);
            // Same proves the hidden object was reactivated, not rebuilt from the registry.
            Assert.Same(panel, PanelObject("LJUIPanelLoginAccount"));
            Assert.True(panel.activeSelf);
        }

        [Fact]
        public void DisposedPanelIsMadeAfreshOnTheNextShow()
        {
            StartUI();
            Show(LJUIGlobal.IdUILoginAccount, false);
            GameObject first = PanelObject("LJUIPanelLoginAccount");

            Send(new LJMsgUIDispose(LJUIGlobal.IdUILoginAccount));
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), "dispose");
            // Unity destroys objects at the end of a frame, so one more tick is needed. Unity's
            // overloaded == then reports the destroyed object as null, which Assert.Null's plain
            // reference check would not.
            PlayerLoop.Tick(1f / 30);
            Assert.True(first == null, "the disposed panel's object is destroyed");

            Show(LJUIGlobal.IdUILoginAccount, false);
            GameObject second = PanelObject("LJUIPanelLoginAccount");
            Assert.NotNull(second);
            // The second object comes from a fresh build, not the destroyed one.
            Assert.NotSame(first, second);
        }

        [Fact]
        public void ModalPanelBlocksTapsOnThePanelsBelow()
        {
            StartUI();
            Show(LJUIGlobal.IdUILoginAccount, false);
            GameObject account = PanelObject("LJUIPanelLoginAccount");
            // Clears the callback an earlier test may have left, so the OK tap here runs no stale
            // code.
            LJUIDataDialog.Instance.Style = DialogStyle.OK;
            LJUIDataDialog.Instance.callBack = null;
            Show(LJUIGlobal.IdUIDialog, true);

            // The account panel's close button is below the modal dialog: nothing happens.
            Tap(account, "LJUIButtonClose");
            // Two ticks give the blocked tap the chance to act if the modal block failed.
            PlayerLoop.Tick(1f / 30);
            PlayerLoop.Tick(1f / 30);
            Assert.True(LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount));

            Tap(PanelObject("LJUIPanelDialog"), "LJUIButtonOk");
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), "dialog closed");

            // With the dialog gone the same tap reaches the account logic, which hides its panel.
            Tap(account, "LJUIButtonClose");
            Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), "account closed by its logic");
        }

        [Fact]
        public void FightFieldSendsGoSkillAndAutoToTheBattle()
        {
            StartUI();
            LJUIDataFight fight = LJUIDataFight.Instance;
            // -1 and null mark "never called", distinct from valid indices like 0 or a false
            // toggle.
            int goes = 0, skill = -1, item = -1;
            bool? auto = null;
            OnGoButtonClick go = () => goes++;
            OnSkillButtonClick cast = i => skill = i;
            OnItemButtonClick use = i => item = i;
            OnAutoToggleClick toggle = on => auto = on;
            // LJUIDataFight.Instance outlives this test, so the handlers are removed in finally.
            fight.OnGoButtonClick += go;
            fight.OnSkillButtonClick += cast;
            fight.OnItemButtonClick += use;
            fight.OnAutoToggleClick += toggle;
            try
            {
                Show(LJUIGlobal.IdUIFightField, false);
                GameObject panel = PanelObject("LJUIPanelFightField");
                Assert.NotNull(panel);

                // Go shows only between waves; a tap starts the next wave and hides it.
                Assert.False(Child(panel.transform, "LJUIButtonGo").gameObject.activeSelf);
                // Ending a wave is what reveals the Go button.
                fight.SetFightEnd();
                Assert.True(Child(panel.transform, "LJUIButtonGo").gameObject.activeSelf);
                Tap(panel, "LJUIButtonGo");
                Assert.Equal(1, goes);
                Assert.False(Child(panel.transform, "LJUIButtonGo").gameObject.activeSelf);

                fight.SetSkillState(2, LJUISkillState.Enable);
                Tap(panel, "LJUIButtonSkill2");
                Assert.Equal(2, skill);

                fight.SetItemState(1, LJUIItemState.Enable);
                Tap(panel, "LJUIButtonItem1");
                Assert.Equal(1, item);

                // 125 seconds is 2 minutes 5 seconds, shown zero-padded as "02 : 05".
                fight.SetFightTime(125);
                Assert.Equal("02 : 05", Child(panel.transform, "LJUILabelFightTime").GetComponent<UILabel>().text);

                Tap(panel, "LJUIToggleAuto");
                Assert.True(auto.HasValue);
                // The value passed to the handler must match what the data reports afterwards.
                Assert.Equal(auto.Value, fight.GetAutoToggleState());
            }
            finally
            {
                fight.OnGoButtonClick -= go;
                fight.OnSkillButtonClick -= cast;
                fight.OnItemButtonClick -= use;
                fight.OnAutoToggleClick -= toggle;
                // Reset and disposal leave the fight data and panel fresh for later tests that
                // share the game.
                fight.Reset();
                Send(new LJMsgUIDispose(LJUIGlobal.IdUIFightField));
                Play(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightField), "fight field disposed");
            }
        }

        [Fact]
        public void BackKeyClosesTheTopPanel()
        {
            StartUI();
            Show(LJUIGlobal.IdUILoginAccount, false);
            // Drops any callback left by another test so back-closing the dialog runs none.
            LJUIDataDialog.Instance.callBack = null;
            Show(LJUIGlobal.IdUIDialog, true);
            Assert.Equal(LJUIGlobal.IdUIDialog, LJUIManager.GetTopPanelId());

            // The dialog is on top, so back closes only it and the account panel becomes the top.
            PressBack();
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog));
            Assert.True(LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount));
            Assert.Equal(LJUIGlobal.IdUILoginAccount, LJUIManager.GetTopPanelId());

            PressBack();
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount));
        }
    }
}
