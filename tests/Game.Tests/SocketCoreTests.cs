/*
 * Tests the Socket.Core client and its framing. One test runs a login round trip over a loopback
 * TCP connection. Others feed ServerCommand.PartPackageCommand bytes by hand to check frame
 * splitting, the length limit and gzip bodies, and the rest watch client events for heartbeat,
 * gzip and a link that ends. Frame builds the exact bytes a ServerMessage sends, so parsing is
 * checked against what a sender writes. Listen accepts one connection on a port the OS picks,
 * Connect points a SocketClient at it, and each wait on a TaskCompletionSource set by an event
 * handler is bounded by a 10-second Timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Cymevel.MercenarySoldier2.Protocols;
using JsonFx.Json;
using Socket.Core;
using Socket.Core.Error;
using Xunit;
using NetSocket = System.Net.Sockets.Socket;

namespace Game.Tests
{
    public class SocketCoreTests
    {
        /// <summary>
        /// Bounds every await, so a missing event fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private static byte[] Frame(int code, string body, CompressionType compression = CompressionType.No)
        {
            return new ServerMessage(code, Encoding.UTF8.GetBytes(body)) { Compression = compression }.GetSendBytes();
        }

        private static string Body(IReceiveInfo info)
        {
            // Assumes ReceiveStream is a MemoryStream; GzipBodyIsDeliveredDecoded asserts that it
            // is.
            return Encoding.UTF8.GetString(((MemoryStream)info.ReceiveStream).ToArray());
        }

        private static Session UnconnectedSession(ServerCommand command)
        {
            // The socket is never connected, so tests can drive parsing on this session without a
            // network.
            return new Session(new NetSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp), command);
        }

        /// <summary>
        /// Accepts one connection on a loopback listener and hands the socket to onAccepted.
        /// </summary>
        private static (int port, Task served) Listen(Action<NetSocket> onAccepted)
        {
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task served = Task.Run(async () =>
            {
                NetSocket accepted = await listener.AcceptSocketAsync();
                // Listening stops after the first accept, so each test serves exactly one
                // connection.
                listener.Stop();
                onAccepted(accepted);
            });
            return (port, served);
        }

        private static SocketClient Connect(int port, int maxMessageLength = 1024000)
        {
            SocketClient client = new SocketClient(new ServerCommand());
            ClientConfig config = new ClientConfig(new IPEndPoint(IPAddress.Loopback, port), 1024);
            // Defaults to 1024000; ClientRaisesDisConnectedWhenTheLinkEnds passes 16 so that a
            // short frame goes over the limit.
            config.MaxMessageLength = maxMessageLength;
            client.Setup(config);
            return client;
        }

        [Fact]
        public async Task LoginRequestReachesListenerAndResultComesBack()
        {
            var (port, served) = Listen(accepted =>
            {
                Session session = new Session(accepted, new ServerCommand());
                session.StartReceive((s, e) =>
                {
                    // The server decodes the login and echoes parts of it back: UserId becomes the
                    // request's method code, CharId gets a "char-" prefix, and ValidateKey joins
                    // channel and version with "|".
                    LJClientLoginProtocol req = (LJClientLoginProtocol)new JsonReader(Body(e.ReceiveInfo)).Deserialize(typeof(LJClientLoginProtocol));
                    LJClientLoginResultProtocol res = new LJClientLoginResultProtocol
                    {
                        UserId = e.ReceiveInfo.MethodCode,
                        CharId = "char-" + req.LoginKey,
                        ValidateKey = req.ChannelId + "|" + req.Version,
                    };
                    StringBuilder json = new StringBuilder();
                    new JsonWriter(json).Write(res);
                    e.Session.Send(new ServerMessage((int)LJProtocolCode.LJClientLoginResultCmd, Encoding.UTF8.GetBytes(json.ToString())));
                });
            });
            SocketClient client = Connect(port);
            // RunContinuationsAsynchronously keeps the test's continuation off the socket thread
            // that raises the event.
            TaskCompletionSource connected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<(int, string)> received = new TaskCompletionSource<(int, string)>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.Connected += (s, e) => connected.TrySetResult();
            client.Received += (s, e) => received.TrySetResult((e.ReceiveInfo.MethodCode, Body(e.ReceiveInfo)));

            // No session exists before the connect.
            Assert.Null(client.ServerSession);
            Assert.True(client.StartConnect());
            await connected.Task.WaitAsync(Timeout);
            StringBuilder request = new StringBuilder();
            new JsonWriter(request).Write(new LJClientLoginProtocol { LoginKey = "key1", ChannelId = "ch2", Version = "1.0.3" });
            Assert.True(client.ServerSession.Send(new ServerMessage((int)LJProtocolCode.LJClientLoginCmd, Encoding.UTF8.GetBytes(request.ToString()))));

            (int code, string body) = await received.Task.WaitAsync(Timeout);
            LJClientLoginResultProtocol result = (LJClientLoginResultProtocol)new JsonReader(body).Deserialize(typeof(LJClientLoginResultProtocol));
            Assert.Equal((int)LJProtocolCode.LJClientLoginResultCmd, code);
            // UserId equals LJClientLoginCmd, proving the server saw the request under that code.
            Assert.Equal((int)LJProtocolCode.LJClientLoginCmd, result.UserId);
            Assert.Equal("char-key1", result.CharId);
            Assert.Equal("ch2|1.0.3", result.ValidateKey);
            // Disconnecting before awaiting served lets any exception from the server side surface
            // in this test.
            client.DisConnect();
            await served.WaitAsync(Timeout);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(7)]
        [InlineData(11)]
        [InlineData(4096)]
        public void SplitAndJoinedReadsYieldEachFrameOnce(int chunk)
        {
            // Three frames back to back: one short body, one empty body, and one body longer than
            // the head.
            byte[] stream = Frame(5, "first").Concat(Frame(6, "")).Concat(Frame(7, "third, longer than a head")).ToArray();
            ServerCommand command = new ServerCommand();
            List<IReceiveInfo> infos = new List<IReceiveInfo>();
            using (Session session = UnconnectedSession(command))
            {
                // The stream is fed in slices of chunk bytes, the last one shorter. With chunk 1,
                // every head and body arrives a byte at a time; with 4096, the whole stream
                // arrives in one call.
                for (int offset = 0; offset < stream.Length; offset += chunk)
                {
                    infos.AddRange(command.PartPackageCommand(session, stream, offset, Math.Min(chunk, stream.Length - offset)));
                }
                // After the last slice, no partial head may be left pending.
                Assert.Equal(0, session.ReceiveData.ReceiveHeadOffset);
            }
            // Each frame comes out once, in order, whatever the slicing.
            Assert.Equal(new[] { 5, 6, 7 }, infos.Select(i => i.MethodCode));
            Assert.Equal(new[] { "first", "", "third, longer than a head" }, infos.Select(Body));
        }

        [Fact]
        public void FrameOverMaxMessageLengthIsRefused()
        {
            ServerCommand command = new ServerCommand();
            // With a 4-byte limit, the 4-byte body "1234" is accepted and the 5-byte "12345" is
            // refused.
            command.Config = new ClientConfig(new IPEndPoint(IPAddress.Loopback, 1), 1024) { MaxMessageLength = 4 };
            byte[] fits = Frame(4, "1234");
            byte[] frame = Frame(5, "12345");
            using (Session session = UnconnectedSession(command))
            {
                Assert.Single(command.PartPackageCommand(session, fits, 0, fits.Length));
                // Only the head bytes are passed, so the refusal comes from the length in the
                // head, before any body arrives.
                ClientException error = Assert.Throws<ClientException>(() => command.PartPackageCommand(session, frame, 0, command.MessageHeadLength));
                Assert.Equal(ClientExceptionType.MessageLength, error.ExceptionType);
            }
        }

        [Fact]
        public void GzipBodyIsDeliveredDecoded()
        {
            // Fifty copies of a 15-character string make 750 characters; the repetition compresses
            // well.
            string text = string.Concat(Enumerable.Repeat("{\"Name\":\"gzip\"}", 50));
            byte[] frame = Frame(9, text, CompressionType.Gzip);
            ServerCommand command = new ServerCommand();
            using (Session session = UnconnectedSession(command))
            {
                IReceiveInfo info = Assert.Single(command.PartPackageCommand(session, frame, 0, frame.Length));
                // The whole frame, head included, is shorter than the text, so the body was sent
                // compressed.
                Assert.True(frame.Length < text.Length);
                Assert.IsType<MemoryStream>(info.ReceiveStream);
                Assert.Equal(text, Body(info));
            }
        }

        [Fact]
        public async Task HeartbeatAndGzipFramesArriveThroughTheClient()
        {
            var (port, served) = Listen(accepted =>
            {
                Session session = new Session(accepted, new ServerCommand());
                // The heartbeat goes first. Had it come through Received, the first result would
                // be "0:" and the check on the gzip frame would fail.
                session.Send(new ServerMessage(0, new byte[0]) { IsHeartbeat = true });
                session.Send(new ServerMessage(42, Encoding.UTF8.GetBytes("{\"A\":1}")) { Compression = CompressionType.Gzip });
            });
            SocketClient client = Connect(port);
            TaskCompletionSource heartbeat = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<string> received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.HeartbeatReceived += (s, e) => heartbeat.TrySetResult();
            client.Received += (s, e) => received.TrySetResult(e.ReceiveInfo.MethodCode + ":" + Body(e.ReceiveInfo));

            client.StartConnect();
            await heartbeat.Task.WaitAsync(Timeout);
            Assert.Equal("42:{\"A\":1}", await received.Task.WaitAsync(Timeout));
            client.DisConnect();
            await served.WaitAsync(Timeout);
        }

        /// <summary>
        /// Remote close, and an over-long frame, both end the client's session with DisConnected.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ClientRaisesDisConnectedWhenTheLinkEnds(bool overLongFrame)
        {
            var (port, served) = Listen(accepted =>
            {
                if (overLongFrame)
                {
                    // The 38-byte body exceeds the client's 16-byte limit; the socket is left
                    // open, so only the length check can end the session.
                    accepted.Send(Frame(3, "this body is longer than sixteen bytes"));
                    return;
                }
                // Otherwise the server closes cleanly and the client reads end of stream.
                accepted.Shutdown(SocketShutdown.Both);
                accepted.Close();
            });
            SocketClient client = Connect(port, 16);
            TaskCompletionSource disconnected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            client.DisConnected += (s, e) => disconnected.TrySetResult();
            // Any frame delivered fails the test; the link must end without one.
            client.Received += (s, e) => disconnected.TrySetException(new Exception("frame delivered"));

            client.StartConnect();
            await disconnected.Task.WaitAsync(Timeout);
            // After DisConnected, the client reports not connected and has dropped its server
            // session.
            Assert.False(client.IsConnected);
            Assert.Null(client.ServerSession);
            await served.WaitAsync(Timeout);
        }
    }
}
