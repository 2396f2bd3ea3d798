/*
 * Runs each city test in a fresh copy of the game, so no static state carries over from an earlier
 * test. InCity loads a second copy of this test assembly into a collectible FreshGame context and
 * calls RunInCity there by reflection. RunInCity starts the server through StartLoginTests, builds
 * the starter objects, logs in, names the role "Hero1" and then calls the job method named by the
 * test, handing it the request list given to StartServer. The jobs drive the game through helpers
 * that call StartLoginTests' private static methods by name (running frames, tapping, typing,
 * finding shown widgets), then check labels, panel ids and the text of the requests. The server
 * handler is removed and the server stopped in RunInCity's finally, and the context is unloaded in
 * InCity's finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Show.PanelManager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The city's jobs, each in a fresh game logged in to the stand-in server (its account as in
    /// stubs/GameServer, the tutorial done), the role named, standing in the city.
    /// </summary>
    [Collection("Started game")]
    public class CityTests
    {
        /// <summary>
        /// Collectible load context (the true passed to the base constructor) that loads the
        /// assemblies named in Fresh anew from the test's own directory and leaves every other
        /// assembly to the default context.
        /// </summary>
        private sealed class FreshGame : AssemblyLoadContext
        {
            /// <summary>
            /// Names loaded anew in each context. This test assembly is among them, so the copy
            /// loaded in InCity binds to the fresh game and server assemblies rather than to the
            /// default context's copies.
            /// </summary>
            private static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", typeof(CityTests).Assembly.GetName().Name };
            private readonly string dir;

            public FreshGame(string dir)
                : base("CityTests", true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                // Returning null makes the runtime resolve the name in the default context, which
                // is what happens for names outside Fresh and for names with no matching dll in
                // the directory.
                return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>
        /// Runs one job in its own context: loads this assembly again from its own path, finds the
        /// matching CityTests type in that copy and invokes its RunInCity with the job's method
        /// name.
        /// </summary>
        private static void InCity(string job)
        {
            Assembly self = typeof(CityTests).Assembly;
            FreshGame context = new FreshGame(Path.GetDirectoryName(self.Location));
            try
            {
                Type fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(CityTests).FullName);
                fresh.GetMethod(nameof(RunInCity), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { job });
            }
            catch (TargetInvocationException e)
            {
                // A failure in the job arrives wrapped twice, once by this Invoke and once by
                // RunInCity's own reflective call of the job, so both layers are peeled.
                // ExceptionDispatchInfo rethrows the inner exception with its original stack, so
                // xunit reports the real assertion message.
                ExceptionDispatchInfo.Capture(e.InnerException is TargetInvocationException ? e.InnerException.InnerException : e.InnerException).Throw();
            }
            finally
            {
                // Unload only starts the unload; the context is collected once nothing refers to
                // its assemblies any more.
                context.Unload();
            }
        }

        /// <summary>
        /// Calls the private static method of StartLoginTests with the given name, passing args
        /// through. Called from inside the fresh context, this resolves to that context's copy of
        /// StartLoginTests.
        /// </summary>
        private static object Login(string name, params object[] args)
        {
            return typeof(StartLoginTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        /// <summary>
        /// Jobs also call this with a condition that is always false and ignore the result, just to
        /// let that many seconds of game frames pass.
        /// </summary>
        private static bool RunUntil(Func<bool> done, double seconds)
        {
            return (bool)Login("RunUntil", done, seconds);
        }

        private static void Tap(string path)
        {
            Login("Tap", path);
        }

        private static void Type(string path, string text)
        {
            Login("Type", path, text);
        }

        private static string Last(List<string> requests, string prefix)
        {
            return (string)Login("Last", requests, prefix);
        }

        private static bool Shown(int id)
        {
            return LJUIManager.IsPanelShow(id);
        }

        /// <summary>
        /// The game counts as in the city only while the main object's run state is an LJMSCity.
        /// </summary>
        private static bool InCityState()
        {
            return LJGame.Instance.GetMain().GetRunState() is Cymevel.Mercenary2.Main.Internal.LJMSCity;
        }

        /// <summary>
        /// Logs in from the login screen. Tapping start either reaches the city directly or shows
        /// the account panel; in the latter case it fills in account "player" and password
        /// "123456", logs in and taps start again. LineupAfterNextLogin calls it a second time
        /// after logging out, so both branches must end at the same check: city state with the HUD
        /// shown, within 30 seconds.
        /// </summary>
        private static void EnterCity()
        {
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUILoginMain) && !InCityState(), 30), "no login screen");
            // Lets 2 seconds of frames pass after the login screen appears, before the start
            // button is tapped.
            RunUntil(() => false, 2);
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            RunUntil(() => Shown(LJUIGlobal.IdUILoginAccount) || InCityState(), 10);
            if (Shown(LJUIGlobal.IdUILoginAccount))
            {
                Type("LJUIPanelLoginAccount/LJUIInputAccount", "player");
                Type("LJUIPanelLoginAccount/LJUIInputPassword", "123456");
                Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
                RunUntil(() => !Shown(LJUIGlobal.IdUILoginAccount), 5);
                Tap("LJUIPanelLoginMain/LJUIButtonStart");
            }
            Assert.True(RunUntil(() => InCityState() && Shown(LJUIGlobal.IdUIHud), 30), "city not reached");
        }

        private static void RunInCity(string job)
        {
            // Unique work directory per run; the "N" format gives 32 hex digits without hyphens.
            string work = Path.Combine(Path.GetTempPath(), "CityTests-" + Guid.NewGuid().ToString("N"));
            List<string> requests = new List<string>();
            // StartServer returns the handler it hooked to GameServer.Program.Received, kept here
            // so the finally block can unhook exactly that handler.
            Action<LJProtocolCode, string> received = (Action<LJProtocolCode, string>)Login("StartServer", work, requests);
            try
            {
                // Set before any game object is created.
                UnityEngine.Internal.PlayerLoop.PlaceholderScenes = true;
                // LJStarter is added only after the Root child and the GameLogo object exist.
                GameObject starter = new GameObject("Starter");
                new GameObject("Root").transform.parent = starter.transform;
                new GameObject("GameLogo");
                starter.AddComponent<LJStarter>();
                EnterCity();
                // The fresh account has no role name yet, so the name panel is expected after the
                // city is reached. The job only runs once the name has been taken and that panel
                // has closed.
                Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIMainName), 10), "no name panel");
                RunUntil(() => false, 1);
                Type("LJUIPanelName/LJUIInputSignName", "Hero1");
                Tap("LJUIPanelName/LJUIButtonOk");
                Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIMainName), 5), "name not taken");
                RunUntil(() => false, 1);
                // The job is looked up by name among this class's private static methods. An
                // exception it throws comes out wrapped here and is unwrapped by InCity.
                typeof(CityTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { requests });
            }
            finally
            {
                // The handler is unhooked before the server stops, so this run's request list gets
                // no more entries.
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }

        /// <summary>
        /// Finds the shown object at path through StartLoginTests' FindShown, fails the test with
        /// the path if none is found, and returns its component of type T.
        /// </summary>
        private static T Widget<T>(string path) where T : Component
        {
            GameObject go = (GameObject)Login("FindShown", path);
            Assert.True(go != null, "no widget " + path);
            return go.GetComponent<T>();
        }

        private static string Label(string path)
        {
            return Widget<UILabel>(path).text;
        }

        /// <summary>
        /// The head-info button on the top bar opens the panel with id IdUIMainInfo, which holds
        /// the settings buttons used by several jobs.
        /// </summary>
        private static void OpenSettings()
        {
            Tap("LJUIPanelHud/LJUIButtonHeadInfo");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIMainInfo), 5), "no settings");
        }

        /// <summary>
        /// The main panel and the top bar show the account's money, stamina, name and level.
        /// </summary>
        [Fact]
        public void CityShowsTheAccountsValues()
        {
            InCity(nameof(CityValues));
        }

        /// <summary>
        /// Reads the expected values from Results.LJCharInfoResultProtocol in
        /// stubs/GameServer/account.json under StartLoginTests' RepoRoot. The energy label only has
        /// to start with the current strength and a slash: with CurStrength 30, "30/…" passes. The
        /// name label is polled for up to 5 seconds; the other labels are read once.
        /// </summary>
        private static void CityValues(List<string> requests)
        {
            string root = (string)typeof(StartLoginTests).GetProperty("RepoRoot", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            System.Text.Json.Nodes.JsonNode info = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(root, "stubs", "GameServer", "account.json")))["Results"]["LJCharInfoResultProtocol"];
            Assert.Equal(info["Gold"].ToString(), Label("LJUIPanelMain/LJUILabelGold"));
            Assert.Equal(info["Diamond"].ToString(), Label("LJUIPanelMain/LJUILabelJewel"));
            Assert.StartsWith(info["CurStrength"] + "/", Label("LJUIPanelMain/LJUILabelEnergy"));
            Assert.True(RunUntil(() => Label("LJUIPanelHud/LJUILabelName") == "Hero1", 5), "no name on the top bar");
            Assert.Equal(info["Level"].ToString(), Label("LJUIPanelHud/LJUILabelLevel"));
            Assert.True(Shown(LJUIGlobal.IdUIAssist), "no assist bar");
        }

        /// <summary>
        /// Each button of the main panel and the top bar opens the screen its event names (those
        /// whose screens are in the registry).
        /// </summary>
        [Fact]
        public void MainPanelButtonsOpenTheirScreens()
        {
            InCity(nameof(MainButtons));
        }

        private static void MainButtons(List<string> requests)
        {
            // Maps each button path to the id of the panel it must open.
            Dictionary<string, int> table = new Dictionary<string, int>
            {
                { "LJUIPanelHud/LJUIButtonHeadInfo", LJUIGlobal.IdUIMainInfo },
                { "LJUIPanelMain/LJUIButtonHero", LJUIGlobal.IdUIHeroList },
                { "LJUIPanelMain/LJUIButtonBag", LJUIGlobal.IdUIBag },
                { "LJUIPanelMain/LJUIButtonTask", LJUIGlobal.IDUITaskMain },
                { "LJUIPanelMain/LJUIButtonDaily", LJUIGlobal.IDUITaskDaily },
                { "LJUIPanelMain/LJUIButtonJewel", LJUIGlobal.IdUIPanRecharge },
                { "LJUIPanelMain/LJUIButtonCoin3", LJUIGlobal.IdUIPhysicalTips },
            };
            foreach (KeyValuePair<string, int> row in table)
            {
                // Ids with no entry in LJUIPanelRegistry are skipped, so their buttons are never
                // tapped.
                if (LJUIPanelRegistry.Get(row.Value) == null)
                {
                    continue;
                }
                Tap(row.Key);
                Assert.True(RunUntil(() => Shown(row.Value), 5), row.Key + " does not open " + row.Value);
                // The panel is hidden, and up to 2 seconds allowed for it to go, before the next
                // button is tapped.
                LJUIUtils.Instance.HidePanel(row.Value);
                RunUntil(() => !Shown(row.Value), 2);
            }
        }

        /// <summary>
        /// Game settings log out to the login screen after the question is answered yes.
        /// </summary>
        [Fact]
        public void GameSettingsGoBackToLogin()
        {
            InCity(nameof(BackToLogin));
        }

        /// <summary>
        /// Goes settings, then game settings (which must replace the info panel), then back. Back
        /// asks a question, and OK on it must return to the login screen outside the city within 15
        /// seconds.
        /// </summary>
        private static void BackToLogin(List<string> requests)
        {
            OpenSettings();
            Tap("LJUIPanelSetting/LJUIButtonSystemSetting");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIGameSetting) && !Shown(LJUIGlobal.IdUIMainInfo), 5), "no game settings");
            Tap("LJUIPanelGameSetting/LJUIButtonBack");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIDialog), 5), "no question");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUILoginMain) && !InCityState(), 15), "not back at login");
        }

        /// <summary>
        /// A PvE line-up saved before going back to login is the line-up again after the next
        /// login.
        /// </summary>
        [Fact]
        public void LineupIsKeptAfterLoggingInAgain()
        {
            InCity(nameof(LineupAfterNextLogin));
        }

        private static void LineupAfterNextLogin(List<string> requests)
        {
            // The fight type is set to PvE both before saving and after the next login, so the
            // save and the read use the PvE line-up. The -1 slots are empty ones; the expected
            // list holds only 101 and 102.
            LJUIHelperFight.Instance.FightType = LJFightType.PveFight;
            LJPlayerSetting.Instance.SaveFightHeroId(101, 102, -1, -1, -1);
            BackToLogin(requests);
            EnterCity();
            LJUIHelperFight.Instance.FightType = LJFightType.PveFight;
            Assert.Equal(new List<int> { 101, 102 }, LJPlayerSetting.Instance.GetFightHeros());
        }

        /// <summary>
        /// Choosing the other language tells the server and goes back to login with the other text
        /// table, kept for the next login.
        /// </summary>
        [Fact]
        public void LanguageChangeUsesTheOtherTable()
        {
            InCity(nameof(ChangeLanguage));
        }

        /// <summary>
        /// Expects language 1, shown as "English", at the start. Choosing flag 0 and confirming
        /// must log out, store language 0, send an LJCharChangeLanguageCmd request containing
        /// "Language":0, and switch the text table. The switch is checked by polling the string for
        /// the "Yes" key.
        /// </summary>
        private static void ChangeLanguage(List<string> requests)
        {
            Assert.Equal(1, LJLanguageSetting.Instance.GetLanguage());
            OpenSettings();
            Assert.Equal("English", Label("LJUIPanelSetting/LJUILabelLanguageInfo"));
            Tap("LJUIPanelSetting/LJUIButtonChangeLanguage");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUILanuageSetting), 5), "no language panel");
            // The flag buttons may appear after the panel itself, so the flag is not tapped until
            // FindShown returns it.
            Assert.True(RunUntil(() => Login("FindShown", "LJUIButtonFlag0") != null, 5), "no languages");
            Tap("LJUIButtonFlag0");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIDialog), 5), "no question");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUILoginMain) && !InCityState(), 15), "no new login");
            Assert.Equal(0, LJLanguageSetting.Instance.GetLanguage());
            Assert.Contains("\"Language\":0", Last(requests, "LJCharChangeLanguageCmd"));
            Assert.True(RunUntil(() => LJUIUtils.Instance.GetString("Yes") == "是", 5), "the first table is still used");
        }

        /// <summary>
        /// A hero's picture becomes the avatar: the server answers its icon and the top bar shows it.
        /// </summary>
        [Fact]
        public void AvatarChangeShowsOnTheTopBar()
        {
            InCity(nameof(ChangeAvatar));
        }

        /// <summary>
        /// Picks the hero picture under LJUIHerosIcon1, which must close the head panel. It then
        /// asks the data side for the player through an LJMsgDtQuery whose callback fills me, and
        /// waits for it. The change-icon request must carry the Id of me.Heros[1], and the top
        /// bar's head sprite must end up named after that hero's IconResId.
        /// </summary>
        private static void ChangeAvatar(List<string> requests)
        {
            OpenSettings();
            Tap("LJUIPanelSetting/LJUIButtonChangeIcon");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIMainHead) && (GameObject)Login("FindShown", "LJUIHerosIcon1/LJUIButtonHeros") != null, 5), "no hero pictures");
            Tap("LJUIHerosIcon1/LJUIButtonHeros");
            Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIMainHead), 5), "head panel not closed");
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            Assert.True(RunUntil(() => me != null, 5), "no player data");
            Assert.True(RunUntil(() => Last(requests, "LJCharChangeIconCmd") != null, 5), "avatar not sent");
            Assert.Contains("\"HeroId\":" + me.Heros[1].Id, Last(requests, "LJCharChangeIconCmd"));
            string icon = me.Heros[1].Tab.IconResId.ToString();
            Assert.True(RunUntil(() => Widget<UISprite>("LJUIPanelHud/LJUIImageHeadIcon").spriteName == icon, 5), "top bar keeps the old avatar");
        }

        /// <summary>
        /// A code the server holds gives its gold once; an empty code is not sent, an unknown or
        /// used one is refused with the game's message.
        /// </summary>
        [Fact]
        public void GiftCodeGivesItsRewardOnce()
        {
            InCity(nameof(GiftCode));
        }

        /// <summary>
        /// Submitting an empty code must send no LJCharDrawGiftCmd, which is checked after 1
        /// second. The expected gold is the shown gold plus 500: 1000 shown gives "1500".
        /// </summary>
        private static void GiftCode(List<string> requests)
        {
            OpenSettings();
            Tap("LJUIPanelSetting/LJUIButtonSystemSetting");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIGameSetting), 5), "no game settings");
            Tap("LJUIPanelGameSetting/LJUIButtonActivate");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIMainActive), 5), "no gift code panel");
            Tap("LJUIPanelActive/LJUIButtonOk");
            RunUntil(() => false, 1);
            Assert.Null(Last(requests, "LJCharDrawGiftCmd"));
            string gold = (int.Parse(Label("LJUIPanelMain/LJUILabelGold")) + 500).ToString();
            foreach (string code in new[] { "NOPE", "GOLD500", "GOLD500" })
            {
                // Decided before the code is sent. "NOPE" is always refused; "GOLD500" is refused
                // only once the gold already shows the raised amount. So in order: refused,
                // accepted (gold 1000 becomes 1500), refused.
                bool refused = code == "NOPE" || Label("LJUIPanelMain/LJUILabelGold") == gold;
                if (!Shown(LJUIGlobal.IdUIMainActive))
                {
                    // After an accepted code the gift panel is gone, so the reward panel is hidden
                    // and the gift panel shown again before the next code.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryGainMulti);
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMainActive);
                    Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIMainActive), 5), "no gift code panel again");
                }
                Type("LJUIPanelActive/LJUIInputSignNumber", code);
                Tap("LJUIPanelActive/LJUIButtonOk");
                // A refused code must bring up the dialog; an accepted one must raise the gold
                // label to the expected amount.
                Assert.True(RunUntil(() => refused ? Shown(LJUIGlobal.IdUIDialog) : Label("LJUIPanelMain/LJUILabelGold") == gold, 5), code + " not answered");
                Assert.Contains("\"GiftCode\":\"" + code + "\"", Last(requests, "LJCharDrawGiftCmd"));
                if (refused)
                {
                    Assert.Equal("This code is not valid", Label("LJUIPanelDialog/LJUILabelInfo"));
                    Tap("LJUIPanelDialog/LJUIButtonOk");
                    RunUntil(() => !Shown(LJUIGlobal.IdUIDialog), 2);
                }
            }
            // Gold is raised by exactly one reward, not two.
            Assert.Equal(gold, Label("LJUIPanelMain/LJUILabelGold"));
        }

        /// <summary>
        /// The game notice loads the stand-in server's page; help opens its pages.
        /// </summary>
        [Fact]
        public void NoticeAndHelpOpen()
        {
            InCity(nameof(NoticeAndHelp));
        }

        /// <summary>
        /// The notice panel's web view URL must contain "/Notice?". The loading label is checked at
        /// once, without waiting, and must no longer be shown. Help is opened directly through
        /// ShowPanel rather than from a button.
        /// </summary>
        private static void NoticeAndHelp(List<string> requests)
        {
            OpenSettings();
            Tap("LJUIPanelSetting/LJUIButtonNotice");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIGameNotice), 5), "no notice");
            UniWebView web = UnityEngine.Object.FindObjectOfType(typeof(UniWebView)) as UniWebView;
            Assert.Contains("/Notice?", web.url);
            Assert.True(Login("FindShown", "LJUIPanelGameNotice/LJUILabelLoading") == null, "the page did not load");
            Tap("LJUIPanelGameNotice/LJUIButtonNotice");
            Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIGameNotice), 5), "notice not closed");
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdHelp, true, true, true);
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdHelp), 5), "no help");
        }

        /// <summary>
        /// After the tutorial the shop guide points at the shop; other taps leave it, the tap on
        /// the shop ends it and the server keeps it finished.
        /// </summary>
        [Fact]
        public void FirstCityGuideEndsOnItsBuilding()
        {
            InCity(nameof(CityGuide));
        }

        /// <summary>
        /// The guide must point at the object named "Shop" with the shop text. A click on the
        /// MagicBox object, followed by 1 second of frames, must leave the guide shown. A click on
        /// the guide's target must close it, and the last LJCharGuideFinishCmd request must contain
        /// "10001".
        /// </summary>
        private static void CityGuide(List<string> requests)
        {
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIGuide) && LJGlobal.guiderTargetObj != null, 10), "no guide");
            Assert.Equal("Shop", LJGlobal.guiderTargetObj.name);
            Assert.Equal("The shop is open: tap the shop", Label("LJUIPanelGuide/LJUILabelContent"));
            LJCameraManager.Instance.ClickObject(GameObject.Find("MagicBox"));
            RunUntil(() => false, 1);
            Assert.True(Shown(LJUIGlobal.IdUIGuide), "another building ended the guide");
            LJCameraManager.Instance.ClickObject(LJGlobal.guiderTargetObj);
            Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIGuide), 5), "the guide stays");
            Assert.True(RunUntil(() => Last(requests, "LJCharGuideFinishCmd") != null && Last(requests, "LJCharGuideFinishCmd").Contains("10001"), 5), "guide not kept as finished");
        }

        /// <summary>
        /// Achievements open from the assist bar and hand on to the sign-in service; the rating
        /// prompt hands on to the rating service.
        /// </summary>
        [Fact]
        public void AchievementsAndRatingOpen()
        {
            InCity(nameof(AchievementsAndRating));
        }

        /// <summary>
        /// The assist bar's success button opens the achievement dialog, and its BuyNew button must
        /// close it. The rating panel is shown directly, and its OK button must close it.
        /// </summary>
        private static void AchievementsAndRating(List<string> requests)
        {
            Tap("LJUIPanelAssist/LJUIButtonSuccess");
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIGoogleAchevementDialog), 5), "no achievements");
            Tap("LJUIPanelAchievementMain/LJUIButtonBuyNew");
            Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIGoogleAchevementDialog), 5), "achievements not handed on");
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIEvaluate, true);
            Assert.True(RunUntil(() => Shown(LJUIGlobal.IdUIEvaluate), 5), "no rating");
            Tap("LJUIPanelEvaluate/LJUIButtonOk");
            Assert.True(RunUntil(() => !Shown(LJUIGlobal.IdUIEvaluate), 5), "rating not handed on");
        }

        /// <summary>
        /// The strength and stamina timer starts when the config gives no recovery rate.
        /// </summary>
        [Fact]
        public void RecoveryTimerStartsWithoutARate()
        {
            InCity(nameof(RecoveryWithoutRate));
        }

        /// <summary>
        /// Empties PhysicalRecovery, sets StaminaRecoveryTime to 0 on the master table through
        /// reflection, and zeroes both recover times. The test then passes if constructing
        /// LJUICDPhysicalTime throws nothing; no assertion follows.
        /// </summary>
        private static void RecoveryWithoutRate(List<string> requests)
        {
            LJDtGameMasterTab master = LJUIUtils.Instance.GetGameMasterTab();
            typeof(LJDtGameMasterTab).GetProperty("PhysicalRecovery").SetValue(master, "");
            typeof(LJDtGameMasterTab).GetProperty("StaminaRecoveryTime").SetValue(master, 0);
            Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.physicalRecoverTime = 0;
            Cymevel.Mercenary2.UI.Data.LJUIDataMain.Instance.staminaPointRecoverTime = 0;
            new LJUICDPhysicalTime();
        }
    }
}
