using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Main.Manager;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start and login path: the game started through LJStarter under the engine stand-in
    /// against the stand-in server (in this process), then the rules those jobs rest on. The
    /// engine is one per process, so the class runs in the started-game collection.
    /// </summary>
    [Collection("Started game")]
    public class StartLoginTests
    {
        /// <summary>
        /// The repository: above the test's output folder, or above this source file.
        /// </summary>
        private static string RepoRoot
        {
            get { return FindRoot(); }
        }

        private static string FindRoot([CallerFilePath] string source = "")
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            {
                for (DirectoryInfo d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "stubs", "GameServer", "settings.json")))
                    {
                        return d.FullName;
                    }
                }
            }
            throw new DirectoryNotFoundException("repository root (stubs/GameServer) not found");
        }

        /// <summary>
        /// Runs frames (real time passes, so HTTP and TCP replies arrive) until done or timeout.
        /// </summary>
        internal static bool RunUntil(Func<bool> done, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                PlayerLoop.Tick(1f / 30f);
                if (done())
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        private static LJMainState RunState
        {
            get { return LJGame.Instance.GetMain() != null ? LJGame.Instance.GetMain().GetRunState() : null; }
        }

        /// <summary>
        /// The stand-in server on free ports, its account as in stubs/GameServer except that the
        /// tutorial battle is done (guide 10000), and a copy of the game's resources whose game
        /// URL points at it.
        /// </summary>
        internal static Action<LJProtocolCode, string> StartServer(string work, List<string> requests)
        {
            string root = RepoRoot;
            string serverDir = Path.Combine(work, "server");
            Directory.CreateDirectory(serverDir);
            int http = FreePort(), game = FreePort(), chat = FreePort();
            string settings = File.ReadAllText(Path.Combine(root, "stubs", "GameServer", "settings.json"));
            settings = Regex.Replace(settings, "\"HttpPort\":\\s*\\d+", "\"HttpPort\": " + http);
            settings = Regex.Replace(settings, "\"GamePort\":\\s*\\d+", "\"GamePort\": " + game);
            settings = Regex.Replace(settings, "\"ChatPort\":\\s*\\d+", "\"ChatPort\": " + chat);
            File.WriteAllText(Path.Combine(serverDir, "settings.json"), settings);
            string account = File.ReadAllText(Path.Combine(root, "stubs", "GameServer", "account.json"));
            account = Regex.Replace(account, "\"GuideFinishList\":\\s*\"[^\"]*\"", "\"GuideFinishList\": \"10000\"");
            File.WriteAllText(Path.Combine(serverDir, "account.json"), account);

            string resources = Path.Combine(work, "Resources");
            CopyTree(Path.Combine(root, "Assets", "Resources"), resources);
            string gameUrl = File.ReadAllText(Path.Combine(resources, "GameUrl.txt"));
            File.WriteAllText(Path.Combine(resources, "GameUrl.txt"), Regex.Replace(gameUrl, "127\\.0\\.0\\.1:\\d+", "127.0.0.1:" + http));
            PlayerLoop.ResourcesRoot = resources;
            PlayerLoop.PersistentDataPath = Path.Combine(work, "PersistentData");

            GameServer.Program.Quiet = true;
            Action<LJProtocolCode, string> received = (code, json) =>
            {
                lock (requests)
                {
                    requests.Add(code + " " + json);
                }
            };
            GameServer.Program.Received += received;
            GameServer.Program.Start(serverDir);
            return received;
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// An active object already there (no blank placeholder made up for a missing one).
        /// </summary>
        internal static GameObject FindShown(string path)
        {
            PlayerLoop.PlaceholderScenes = false;
            try
            {
                return GameObject.Find(path);
            }
            finally
            {
                PlayerLoop.PlaceholderScenes = true;
            }
        }

        /// <summary>
        /// Starts the game as the player does and logs the server's account (or a new one of that
        /// name) in from the login screen (Start, account and password, Start again), until the
        /// city or the tutorial battle is entered.
        /// </summary>
        internal static void StartAndLogIn(List<string> requests, string account = "player")
        {
            PlayerLoop.PlaceholderScenes = true;
            GameObject starter = new GameObject("Starter");
            new GameObject("Root").transform.parent = starter.transform;
            new GameObject("GameLogo");
            starter.AddComponent<LJStarter>();
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain), 60), "login screen not reached; state "
                + (RunState != null ? RunState.GetType().Name : "none") + ", game info " + LJGame.Instance.GetInformationState);
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10), "no account panel");
            Type("LJUIPanelLoginAccount/LJUIInputAccount", account);
            Type("LJUIPanelLoginAccount/LJUIInputPassword", "123456");
            Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10), "account panel not closed");
            Tap("LJUIPanelLoginMain/LJUIButtonStart");
            // A start the game passed over while still busy (seen on a loaded machine) is tapped again, as a player would.
            if (!RunUntil(() => Count(requests, "LJClientLoginCmd") > 0, 20) && LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain))
            {
                Tap("LJUIPanelLoginMain/LJUIButtonStart");
            }
            Assert.True(RunUntil(() => RunState is LJMSCity || RunState is LJMSVirtaulBattle, 60), "city not reached; state " + (RunState != null ? RunState.GetType().Name : "none")
                + ", login screen shown " + LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain) + ", logins sent " + Count(requests, "LJClientLoginCmd"));
        }

        /// <summary>
        /// Names the new player Hero1 when the city asks for a name.
        /// </summary>
        internal static void NameNewPlayer()
        {
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 60), "no name panel; top panel " + LJUIManager.GetTopPanelId()
                + ", guide " + Cymevel.Mercenary2.Logic.Guide.LJGuideEventManager.GetSingleton.IsInGuideState() + ", state " + (RunState != null ? RunState.GetType().Name : "none"));
            RunUntil(() => false, 1);
            Type("LJUIPanelName/LJUIInputSignName", "Hero1");
            Tap("LJUIPanelName/LJUIButtonOk");
        }

        /// <summary>
        /// A tap as the host makes it: press, release and click on a shown widget.
        /// </summary>
        internal static void Tap(string path)
        {
            GameObject go = FindShown(path);
            Assert.True(go != null, "no button " + path);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            PlayerLoop.Tick(1f / 30f);
        }

        internal static void Type(string path, string text)
        {
            GameObject go = FindShown(path);
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            Assert.True(input != null, "no input " + path);
            input.value = text;
        }

        internal static int Count(List<string> requests, string prefix)
        {
            lock (requests)
            {
                return requests.FindAll(r => r.StartsWith(prefix)).Count;
            }
        }

        internal static string Last(List<string> requests, string prefix)
        {
            lock (requests)
            {
                return requests.FindLast(r => r.StartsWith(prefix));
            }
        }

        /// <summary>
        /// Loads the game, the engine and plug-in stand-ins, the server and these tests afresh, so
        /// the game starts from nothing whatever other test classes did with theirs.
        /// </summary>
        internal sealed class FreshGame : AssemblyLoadContext
        {
            private static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", typeof(StartLoginTests).Assembly.GetName().Name };
            private readonly string dir;

            public FreshGame(string dir)
                : base("StartLoginTests", true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>
        /// The start and login jobs in one run of a fresh game: loading, game info, version and
        /// resource check up to the login screen; account login into the city; the name checks of
        /// a role without a name; a dropped connection logging in again.
        /// </summary>
        [Fact]
        public void StartLogInNameAndReconnect()
        {
            Fresh(nameof(RunStartLogin));
        }

        /// <summary>
        /// An account name the server does not hold is a new role at level 1: its login plays the
        /// tutorial battle.
        /// </summary>
        [Fact]
        public void NewAccountPlaysTheTutorial()
        {
            Fresh(nameof(RunNewAccount));
        }

        private static void RunNewAccount()
        {
            List<string> requests = new List<string>();
            Action<LJProtocolCode, string> received = StartServer(Path.Combine(Path.GetTempPath(), "StartLoginTests-" + Guid.NewGuid().ToString("N")), requests);
            try
            {
                StartAndLogIn(requests, "newbie");
                Assert.IsType<LJMSVirtaulBattle>(RunState);
            }
            finally
            {
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }

        private static void Fresh(string job)
        {
            Assembly self = typeof(StartLoginTests).Assembly;
            FreshGame context = new FreshGame(Path.GetDirectoryName(self.Location));
            try
            {
                Type fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(StartLoginTests).FullName);
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        private static void RunStartLogin()
        {
            string work = Path.Combine(Path.GetTempPath(), "StartLoginTests-" + Guid.NewGuid().ToString("N"));
            List<string> requests = new List<string>();
            Action<LJProtocolCode, string> received = StartServer(work, requests);
            try
            {
                PlayerLoop.PlaceholderScenes = true;
                GameObject starter = new GameObject("Starter");
                new GameObject("Root").transform.parent = starter.transform;
                new GameObject("GameLogo");
                starter.AddComponent<LJStarter>();

                // 1. loading (logo fade) -> game info -> version and resource check -> login screen
                bool shown = RunUntil(() => RunState is LJMSLogin && LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginMain), 30);
                Assert.True(shown, "login screen not reached; state " + (RunState != null ? RunState.GetType().Name : "none"));
                Assert.Equal(EGetInformation.Success, LJGame.Instance.GetInformationState);
                Assert.Equal(MainStateEnum.DownLoadRes, LJGame.Instance.GetMain().GetLastStateType());

                // 2. with no account saved Start asks for one; with one, Start logs in and enters the city
                Tap("LJUIPanelLoginMain/LJUIButtonStart");
                RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount) || RunState is LJMSCity, 10);
                if (LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount))
                {
                    // a wrong password is refused with the game's dialog; logged out, Start asks again
                    Type("LJUIPanelLoginAccount/LJUIInputAccount", "player");
                    Type("LJUIPanelLoginAccount/LJUIInputPassword", "999999");
                    Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
                    Tap("LJUIPanelLoginMain/LJUIButtonStart");
                    Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 10), "wrong password not refused; state " + RunState.GetType().Name);
                    Tap("LJUIPanelDialog/LJUIButtonOk");
                    Assert.True(RunUntil(() => FindShown("LJUIPanelLoginMain/LJUIButtonLoginControl") != null, 10), "login screen not shown again");
                    Tap("LJUIPanelLoginMain/LJUIButtonLoginControl");
                    Tap("LJUIPanelLoginMain/LJUIButtonStart");
                    Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 10), "account not asked again");
                    Type("LJUIPanelLoginAccount/LJUIInputAccount", "player");
                    Type("LJUIPanelLoginAccount/LJUIInputPassword", "123456");
                    Tap("LJUIPanelLoginAccount/LJUIButtonLogin");
                    Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUILoginAccount), 5), "account panel not closed");
                    Assert.Equal(1, Count(requests, "LJClientLoginCmd"));
                    Tap("LJUIPanelLoginMain/LJUIButtonStart");
                }
                Assert.True(RunUntil(() => RunState is LJMSCity, 30), "city not reached; state " + RunState.GetType().Name);
                StringAssert(Last(requests, "LJClientLoginCmd"), "\"LoginKey\":\"1|player|123456|");

                // 4. a role without a name is asked for one; empty, too long, spaced and banned names are refused
                Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name panel not shown");
                RunUntil(() => false, 1);
                foreach (string bad in new[] { string.Empty, "NameFarTooLongForTheRule", "two words", "GMHero" })
                {
                    Type("LJUIPanelName/LJUIInputSignName", bad);
                    Tap("LJUIPanelName/LJUIButtonOk");
                    RunUntil(() => false, 0.5);
                    Assert.True(LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), "name '" + bad + "' closed the panel");
                }
                Assert.Equal(0, Count(requests, "LJCharRenameCmd"));
                Type("LJUIPanelName/LJUIInputSignName", "Hero1");
                Tap("LJUIPanelName/LJUIButtonOk");
                Assert.True(RunUntil(() => Count(requests, "LJCharRenameCmd") == 1 && !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 5), "good name not sent");
                StringAssert(Last(requests, "LJCharRenameCmd"), "\"Name\":\"Hero1\"");

                // a finished guide joins the finished list the server keeps for the next login (as the tutorial's 10000 did)
                LJGame.Instance.SendMessage(null, MsgTarget.Guide, new LJMsgGuideFinish(10001));
                Assert.True(RunUntil(() => Count(requests, "LJCharGuideFinishCmd") == 1, 5), "finished guide not sent");
                StringAssert(Last(requests, "LJCharGuideFinishCmd"), "\"GuideIds\":\"10000|10001\"");

                // 5. a dropped connection logs in again with the session's keys ("2|UserId|ValidateKey")
                int logins = Count(requests, "LJClientLoginCmd");
                GameServer.Program.DropConnections();
                // the client finds the drop when it next sends (nothing is re-asked on its own once the reset times settle)
                RunUntil(() => false, 1);
                LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(Cymevel.Mercenary2.Data.LJDataGlobal.IdDtPlayerMe, null, new Cymevel.Mercenary2.Data.LJDtPlayer.QPBase() { Refresh = true }));
                Assert.True(RunUntil(() => Count(requests, "LJClientLoginCmd") > logins, 30), "no login after the drop");
                StringAssert(Last(requests, "LJClientLoginCmd"), "\"LoginKey\":\"2|10001|");
                Assert.IsType<LJMSCity>(RunState);
            }
            finally
            {
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }

        internal static void StringAssert(string actual, string part)
        {
            Assert.True(actual != null && actual.Contains(part), "'" + part + "' not in " + actual);
        }

        private static LJMain StartedMain()
        {
            LJMain main = new LJMain();
            main.Initialize();
            // With no state running any request is taken: that is how the first state is entered.
            Change(main, MainStateEnum.StartLoading);
            Assert.Equal("LJMSLoading", main.GetRunState().GetType().Name);
            return main;
        }

        private static void Change(LJMain main, MainStateEnum next)
        {
            main.HandleMsg(null, new LJMsgMainChangeState() { NextState = next });
            main.Update();
        }

        [Fact]
        public void StateTableRefusesSkippingTheStartSteps()
        {
            LJMain main = StartedMain();

            Change(main, MainStateEnum.Login);
            Change(main, MainStateEnum.City);
            Change(main, MainStateEnum.VirtualBattle);

            Assert.Equal("LJMSLoading", main.GetRunState().GetType().Name);
            Assert.Equal(MainStateEnum.None, main.GetLastStateType());
        }

        [Fact]
        public void StateTableIsCheckedBeforeInitialize()
        {
            LJMain main = new LJMain();
            main.HandleMsg(null, new LJMsgMainChangeState() { NextState = MainStateEnum.StartLoading });
            main.Update();
            Assert.Null(main.GetRunState());

            Assert.True(main.Initialize());
            Assert.False(main.Initialize());
        }

        private class Table : LJMain
        {
            public Table()
            {
                Initialize();
            }

            public bool Allows(MainStateEnum from, MainStateEnum to)
            {
                return statesMap[from].Contains(to);
            }
        }

        [Fact]
        public void StateTableTransitions()
        {
            Table table = new Table();
            // the start chain, one step at a time
            Assert.True(table.Allows(MainStateEnum.StartLoading, MainStateEnum.GetInfomation));
            Assert.True(table.Allows(MainStateEnum.GetInfomation, MainStateEnum.CheckVersion));
            Assert.True(table.Allows(MainStateEnum.CheckVersion, MainStateEnum.CheckResource));
            Assert.True(table.Allows(MainStateEnum.CheckVersion, MainStateEnum.Login));
            Assert.True(table.Allows(MainStateEnum.CheckResource, MainStateEnum.DownLoadRes));
            Assert.True(table.Allows(MainStateEnum.DownLoadRes, MainStateEnum.Login));
            Assert.False(table.Allows(MainStateEnum.GetInfomation, MainStateEnum.Login));
            Assert.False(table.Allows(MainStateEnum.CheckResource, MainStateEnum.Login));

            // login: the tutorial battle, the city, and a fresh login (changing server, relogin)
            Assert.True(table.Allows(MainStateEnum.Login, MainStateEnum.VirtualBattle));
            Assert.True(table.Allows(MainStateEnum.Login, MainStateEnum.City));
            Assert.True(table.Allows(MainStateEnum.Login, MainStateEnum.Login));
            Assert.True(table.Allows(MainStateEnum.VirtualBattle, MainStateEnum.City));
            Assert.False(table.Allows(MainStateEnum.Login, MainStateEnum.PveBattle));

            // back to login from the city and from every battle; no battle from the login screen
            Assert.True(table.Allows(MainStateEnum.City, MainStateEnum.Login));
            foreach (MainStateEnum battle in new[] { MainStateEnum.PveBattle, MainStateEnum.PvpBattle, MainStateEnum.ExpeditionBattle,
                MainStateEnum.VirtualBattle, MainStateEnum.DungeonsBattle, MainStateEnum.PlunderBattle, MainStateEnum.ResourceBattle })
            {
                Assert.True(table.Allows(battle, MainStateEnum.Login), battle + " -> Login");
                Assert.True(table.Allows(battle, MainStateEnum.City), battle + " -> City");
                Assert.False(table.Allows(battle, battle), battle + " -> itself");
            }
            Assert.False(table.Allows(MainStateEnum.City, MainStateEnum.StartLoading));
            Assert.False(table.Allows(MainStateEnum.City, MainStateEnum.City));
        }
    }
}
