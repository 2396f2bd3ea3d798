/*
 * Drives the started game's data layer against TCP servers on loopback and checks what reaches the
 * callers' handlers. Each Server accepts sockets on a free port, counts every request by protocol
 * code and answers login, server time and bind requests with values built from those counts. Login
 * sends a disconnect, a connect and then a login query through LJGame.Instance, and Play ticks the
 * player loop until the connect or login handler has stored its data. The tests never block on a
 * reply: every wait ticks frames through Play or PlayerLoop.Tick until a handler's effect shows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.Manager;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using JsonFx.Json;
using Socket.Core;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of this collection run one at a time, since they all send through the one
    /// LJGame.Instance and tick its player loop.
    /// </summary>
    [CollectionDefinition("Started game", DisableParallelization = true)]
    public class StartedGameCollection
    {
    }

    /// <summary>
    /// The data layer of the started game: messages through LJGame to LJDataManager, requests
    /// through LJNetManager to a game server on loopback, replies back to the callers' handlers.
    /// Each test logs in to its own server the way the login panel does.
    /// </summary>
    [Collection("Started game")]
    public class DataLayerTests
    {
        /// <summary>
        /// Upper bound of each Play wait; past it Play throws a TimeoutException carrying the
        /// wait's name.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// A game server on loopback for one client, which may connect again: answers login,
        /// server time and bind requests and counts the requests of each code.
        /// </summary>
        private sealed class Server : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, read back into Port after Start, so two
            /// servers in one test never clash.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Incremented before the reply is built, so the n-th request of a code sees n; the
            /// replies and the tests' expected values are derived from it.
            /// </summary>
            private readonly ConcurrentDictionary<LJProtocolCode, int> counts = new ConcurrentDictionary<LJProtocolCode, int>();
            /// <summary>
            /// Every accepted session is kept and none is removed, so Drop also releases those of
            /// earlier connections.
            /// </summary>
            private readonly ConcurrentQueue<Session> sessions = new ConcurrentQueue<Session>();

            public Server()
            {
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // The accept loop runs on the thread pool; each socket becomes a Session that
                // feeds OnReceived.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        Session session = new Session(await listener.AcceptSocketAsync(), new ServerCommand());
                        sessions.Enqueue(session);
                        // The session is queued before receiving starts, so Drop finds it even if
                        // a request arrives at once.
                        session.StartReceive(OnReceived);
                    }
                });
            }

            public int Port { get; private set; }

            /// <summary>
            /// Closes the connections made so far, as a server dropping its clients.
            /// </summary>
            public void Drop()
            {
                // Only the sessions are released; the listener stays open, so the client can
                // connect again.
                foreach (Session session in sessions)
                {
                    session.Release();
                }
            }

            /// <summary>
            /// Returns 0 for a code never received.
            /// </summary>
            public int Count(LJProtocolCode code)
            {
                int n;
                return counts.TryGetValue(code, out n) ? n : 0;
            }

            /// <summary>
            /// The n-th server time is 2030-01-n; the login's character id is "char-" + the account
            /// taken from the login key ("1|account|password|...").
            /// </summary>
            private void OnReceived(object sender, ReceivedArgs e)
            {
                LJProtocolCode code = (LJProtocolCode)e.ReceiveInfo.MethodCode;
                // AddOrUpdate returns the new count: the first login gets n = 1, so UserId 7001
                // and ValidateKey "key-1", as the first test expects.
                int n = counts.AddOrUpdate(code, 1, (k, v) => v + 1);
                // The body is UTF-8 JSON; the cast takes ReceiveStream to be a MemoryStream.
                string body = Encoding.UTF8.GetString(((MemoryStream)e.ReceiveInfo.ReceiveStream).ToArray());
                if (code == LJProtocolCode.LJClientLoginCmd)
                {
                    LJClientLoginProtocol req = new JsonReader(body).Deserialize<LJClientLoginProtocol>();
                    // For a login key "1|acc|pw|..." item 1 of the split is "acc", giving CharId
                    // "char-acc".
                    Reply(e.Session, LJProtocolCode.LJClientLoginResultCmd, new LJClientLoginResultProtocol
                    {
                        UserId = 7000 + n,
                        CharId = "char-" + req.LoginKey.Split('|')[1],
                        ValidateKey = "key-" + n,
                        FastKey = "fast",
                    });
                }
                else if (code == LJProtocolCode.LJServerTimeQueryCmd)
                {
                    LJServerTimeQueryProtocol req = new JsonReader(body).Deserialize<LJServerTimeQueryProtocol>();
                    // The client time is echoed and the server time follows the count: a second
                    // query with ClientTime 6 gets back 6 and ServerTime(2).
                    Reply(e.Session, LJProtocolCode.LJServerTimeQueryResultCmd, new LJServerTimeQueryResultProtocol
                    {
                        ClientTime = req.ClientTime,
                        ServerTime = ServerTime(n),
                        UtcOffset = 8,
                    });
                }
                else if (code == LJProtocolCode.LJCharBindCmd)
                {
                    LJCharBindProtocol req = new JsonReader(body).Deserialize<LJCharBindProtocol>();
                    // Error code 3 and level 12 are fixed and the account is the requested one, so
                    // a bind of "bound" yields "3 bound 12" in BindWatcher.
                    Reply(e.Session, LJProtocolCode.LJCharBindResultCmd, new LJCharBindResultProtocol
                    {
                        ErrorCode = 3,
                        NewInfo = new LJCaldalioCharInfo { Account = req.Account, Level = 12 },
                    });
                }
            }

            /// <summary>
            /// The result is written as JSON, encoded as UTF-8 and sent under the result code.
            /// </summary>
            private static void Reply(ISession session, LJProtocolCode code, object result)
            {
                StringBuilder json = new StringBuilder();
                new JsonWriter(json).Write(result);
                session.Send(new ServerMessage((int)code, Encoding.UTF8.GetBytes(json.ToString())));
            }

            public void Dispose()
            {
                // Stopping the listener ends accepting; sessions already accepted are closed only
                // by Drop.
                listener.Stop();
            }
        }

        private static long ServerTime(int n)
        {
            // n becomes the day of the month, so it must stay within that month's days or the
            // DateTime constructor throws; ToBinary packs the value into a long.
            return new DateTime(2030, 1, n).ToBinary();
        }

        /// <summary>
        /// Plays frames of 1/30 s until done holds.
        /// </summary>
        private static void Play(Func<bool> done, string what)
        {
            // done is checked before each frame, so a condition already true returns without
            // ticking.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed > Timeout)
                {
                    throw new TimeoutException(what);
                }
                // Each pass plays one frame of 1/30 s; the short sleep gives the socket threads
                // time to deliver replies.
                PlayerLoop.Tick(1f / 30);
                Thread.Sleep(1);
            }
        }

        private static void Send(LJMsgArgs msg)
        {
            // The test class is the sender and MsgTarget.Data routes the message to the data
            // layer.
            LJGame.Instance.SendMessage(typeof(DataLayerTests), MsgTarget.Data, msg);
        }

        /// <summary>
        /// Connects to the server and logs in with account "acc" as the login panel does; returns
        /// the login data.
        /// </summary>
        private static LJDtLogin Login(Server server)
        {
            // Queries go in order: disconnect with no handler, connect to this server's port, and
            // the login only after the connect handler has run.
            StartedGame.Start();
            LJDtLogin connected = null;
            Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, new LJDtLogin.QPDisConnect { Refresh = true }));
            Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => connected = (LJDtLogin)d,
                new LJDtLogin.QPConnectState { ServerIp = "127.0.0.1", ServerPort = server.Port, ServerId = 1, Refresh = true }));
            Play(() => connected != null, "connect");
            // The login is sent only over a link the connect reply reports as Connected.
            Assert.Equal(ConnectStateEnum.Connected, connected.ConnectState);

            LJDtLogin logined = null;
            Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => logined = (LJDtLogin)d,
                new LJDtLogin.QPLoginResult { Account = "acc", Password = "pw", Refresh = true }));
            Play(() => logined != null, "login");
            return logined;
        }

        [Fact]
        public void LoginQueryGoesToTheServerAndItsReplyReachesTheHandler()
        {
            using (Server server = new Server())
            {
                LJDtLogin login = Login(server);

                // Counts start at zero for each Server, so exactly one login request reached this
                // one.
                Assert.Equal(1, server.Count(LJProtocolCode.LJClientLoginCmd));
                Assert.Equal(LoginResultEnum.Logined, login.LoginResult);
                Assert.Equal(7001, login.UserId);
                Assert.Equal("char-acc", login.CharId);
                Assert.Equal("key-1", login.ValidateKey);
                Assert.Equal("acc", login.Account);
            }
        }

        [Fact]
        public void ConfigQueryBeforeTheIndexLoadsIsQueuedAndReplayed()
        {
            // The game is started although this test talks to no server; the LJDataManager below
            // is separate from the one LJGame sends to.
            StartedGame.Start();
            // A data manager of its own, whose config index is not loaded yet: the query waits
            // for the index and is then answered by the real table.
            LJDataManager data = new LJDataManager();
            Assert.True(data.Initialize());
            List<LJData> replies = new List<LJData>();
            // No frame is played between HandleMsg and the checks, so the test expects the queued
            // query to be answered within these calls.
            data.HandleMsg(typeof(DataLayerTests), new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, replies.Add, new LJData.QPAll()));

            LJDtHeroCfg heroes = Assert.IsAssignableFrom<LJDtHeroCfg>(Assert.Single(replies));
            Assert.NotNull(heroes.GetTab(101));
        }

        [Fact]
        public void QueriedPartAnswersFromCacheUnlessRefresh()
        {
            using (Server server = new Server())
            {
                // Login has already caused one server time request.
                Login(server);
                // The login itself queries the server time once.
                LJDtLogin cached = null;
                // Without Refresh the reply must come from the cache: the count stays 1 and the
                // time is that of the first request.
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => cached = (LJDtLogin)d, new LJDtLogin.QPCheckServerTime { ClientTime = 5 }));
                Play(() => cached != null, "cached server time");
                Assert.Equal(ServerTime(1), cached.ServerTime);
                Assert.Equal(1, server.Count(LJProtocolCode.LJServerTimeQueryCmd));

                LJDtLogin refreshed = null;
                // Refresh forces a second request, so the count becomes 2 and the reply carries
                // ServerTime(2) and the echoed ClientTime 6.
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => refreshed = (LJDtLogin)d, new LJDtLogin.QPCheckServerTime { ClientTime = 6, Refresh = true }));
                Play(() => refreshed != null, "refreshed server time");
                Assert.Equal(2, server.Count(LJProtocolCode.LJServerTimeQueryCmd));
                Assert.Equal(ServerTime(2), refreshed.ServerTime);
                Assert.Equal(6, refreshed.ClientTime);
            }
        }

        [Fact]
        public void ChangeResultReachesEveryRegisteredHandlerButNotARemovedOne()
        {
            using (Server server = new Server())
            {
                Login(server);
                List<string> calls = new List<string>();
                BindWatcher first = new BindWatcher("first", calls);
                BindWatcher second = new BindWatcher("second", calls);
                BindWatcher removed = new BindWatcher("removed", calls);
                // The removed watcher is registered between the other two and deleted before the
                // bind, so only first and second may record it, in that order.
                Send(new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLogin, first.OnChange));
                Send(new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLogin, removed.OnChange));
                Send(new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLogin, second.OnChange));
                Send(new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLogin, removed.OnChange));

                Send(new LJMsgDtOperation(LJDataGlobal.IdDtLogin, new LJDtLogin.OPBindAccount { Account = "bound", AccountType = LJAccountTypeEnum.Google }));
                try
                {
                    // Two calls means both kept watchers ran; the extra frames give a wrongly kept
                    // third handler time to show up.
                    Play(() => calls.Count >= 2, "bind result");
                    // A few more frames: a removed handler would have been called by now.
                    for (int i = 0; i < 5; i++)
                    {
                        PlayerLoop.Tick(1f / 30);
                    }
                }
                finally
                {
                    // Unregistering in finally keeps these watchers out of later tests, even when
                    // a wait times out; one frame follows the deletes.
                    Send(new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLogin, first.OnChange));
                    Send(new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLogin, second.OnChange));
                    PlayerLoop.Tick(1f / 30);
                }

                // Both entries carry the server's error code 3, the bound account and level 12; a
                // "removed" entry or a second bind request fails the test.
                Assert.Equal(new[] { "first: 3 bound 12", "second: 3 bound 12" }, calls);
                Assert.Equal(1, server.Count(LJProtocolCode.LJCharBindCmd));
            }
        }

        [Fact]
        public void ReloginAfterAChatConnectGoesToTheGameServer()
        {
            using (Server server = new Server())
            using (Server chat = new Server())
            {
                // The chat connect goes to a second server so its login count can be told apart
                // from the game server's.
                Login(server);
                LJDtLogin chatConnected = null;
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => chatConnected = (LJDtLogin)d,
                    new LJDtLogin.QPConnectChatState { ServerIp = "127.0.0.1", ServerPort = chat.Port, Refresh = true }));
                Play(() => chatConnected != null, "chat connect");

                // What the reconnect dialog sends: disconnect, then log in again and resend the request.
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, new LJDtLogin.QPDisConnect { Refresh = true }));
                // The relogin carries a server time request; waiting for a second login on the
                // game server shows where it went.
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, new LJDtLogin.QPReLogin { Res = new LJNetReqCheckServerTime { ClientTime = 9 }, Refresh = true }));
                Play(() => server.Count(LJProtocolCode.LJClientLoginCmd) == 2, "relogin at the game server");
                // A login at the chat server would mean the relogin followed the most recent
                // connection.
                Assert.Equal(0, chat.Count(LJProtocolCode.LJClientLoginCmd));
            }
        }

        [Fact]
        public void DroppedLinksReachTheLoginChangeHandlers()
        {
            using (Server server = new Server())
            using (Server chat = new Server())
            {
                LJDtLogin login = Login(server);
                // The server time the login asks for is answered first.
                LJDtLogin timed = null;
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => timed = (LJDtLogin)d, new LJDtLogin.QPCheckServerTime { ClientTime = 5 }));
                Play(() => timed != null, "server time");
                LJDtLogin chatConnected = null;
                Send(new LJMsgDtQuery(LJDataGlobal.IdDtLogin, d => chatConnected = (LJDtLogin)d,
                    new LJDtLogin.QPConnectChatState { ServerIp = "127.0.0.1", ServerPort = chat.Port, Refresh = true }));
                Play(() => chatConnected != null, "chat connect");
                int notices = 0;
                // Counts every change notice of the login data, whatever its parameters.
                DataChangeHandler onChange = (d, changeParams) => notices++;
                Send(new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLogin, onChange));
                try
                {
                    // The chat link is dropped first: its notice must be the first, with ChatState
                    // Disconnected, before the game link is dropped for the second.
                    chat.Drop();
                    Play(() => notices == 1, "chat disconnect notice");
                    Assert.Equal(LJNetManager.StateEnum.Disconnected, login.netMgr.ChatState);
                    server.Drop();
                    Play(() => notices == 2, "disconnect notice");
                    Assert.Equal(LJNetManager.StateEnum.Disconnected, login.netMgr.state);
                }
                finally
                {
                    // Removing the handler in finally keeps notices from reaching a counter of a
                    // finished test.
                    Send(new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLogin, onChange));
                }
            }
        }

        /// <summary>
        /// A change handler that notes each bind result it gets: error code, account and level.
        /// </summary>
        private class BindWatcher
        {
            private readonly string name;
            private readonly List<string> calls;

            public BindWatcher(string name, List<string> calls)
            {
                this.name = name;
                this.calls = calls;
            }

            /// <summary>
            /// Any parameter that is not a bind result is skipped; each bind result adds one line,
            /// so one change with two results would be counted twice.
            /// </summary>
            public void OnChange(LJData data, List<LJDtOperationParam> changeParams)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    LJDtLogin.OPBindAccountRes res = param as LJDtLogin.OPBindAccountRes;
                    if (res != null)
                    {
                        calls.Add(name + ": " + res.Res.ErrorCode + " " + res.Res.NewInfo.Account + " " + res.Res.NewInfo.Level);
                    }
                }
            }
        }
    }
}
