/*
 * Connects a TCP socket to the configured endpoint on a pool task, retrying as the config asks. It
 * wraps the socket in a Session and forwards that session's frames as Received or
 * HeartbeatReceived. connectVersion, connectingSocket and session are shared under locker.
 * StartConnect and DisConnect bump the version, and an attempt that finds its version moved drops
 * its socket or session without raising anything. Setup must run before StartConnect. When a
 * session's Released fires, the field is cleared and DisConnected is raised.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using NetSocket = System.Net.Sockets.Socket;

namespace Socket.Core
{
    /// <summary>
    /// TCP client over one Session. All events are raised on pool threads: Connected once a
    /// StartConnect succeeds, Received / HeartbeatReceived per frame, DisConnected when the
    /// connect fails after its retries, the session ends (remote close, socket error, refused
    /// frame) or DisConnect closes it.
    /// </summary>
    public class SocketClient : IClient
    {
        private readonly object locker = new object();
        private ClientConfig config;
        private Session session;
        /// <summary>
        /// The socket of the attempt in progress, kept so DisConnect can dispose it and make the
        /// pending ConnectAsync fail. It is null between attempts and once a session takes over.
        /// </summary>
        private NetSocket connectingSocket;
        /// <summary>
        /// Bumped by StartConnect and DisConnect, so a connect attempt that finishes late is dropped.
        /// </summary>
        private int connectVersion;

        public SocketClient(IPackageCommand packageCommand)
        {
            PackageCommand = packageCommand;
        }

        public event EventHandler<ReceivedArgs> Received;

        public event EventHandler<SessionArgs> Connected;

        public event EventHandler<SessionArgs> DisConnected;

        public event EventHandler<HeartbeatReceivedArgs> HeartbeatReceived;

        public bool IsConnected
        {
            get
            {
                Session current = session;
                // The field is read once into a local because another thread may set it to null
                // between the check and the use.
                return current != null && current.IsConnected;
            }
        }

        /// <summary>
        /// Null while not connected.
        /// </summary>
        public ISession ServerSession
        {
            get
            {
                Session current = session;
                return current != null && current.IsConnected ? current : null;
            }
        }

        public IPackageCommand PackageCommand { get; private set; }

        public void Setup(ClientConfig config)
        {
            this.config = config;
            // The package command gets the same config, and Session reads its buffer size from
            // there.
            PackageCommand.Config = config;
        }

        /// <summary>
        /// Closes any present link, then connects in the background. False when Setup has not
        /// given an endpoint.
        /// </summary>
        public bool StartConnect()
        {
            ClientConfig current = config;
            if (current == null || current.EndPoint == null)
            {
                return false;
            }
            // This releases any current session first, which raises DisConnected for it
            // synchronously before the new attempt starts.
            DisConnect();
            int version;
            lock (locker)
            {
                // DisConnect has just bumped the version too. For example, 3 becomes 4 there and 5
                // here, so an attempt still holding 3 or 4 gives up.
                version = ++connectVersion;
            }
            // The config is captured, so a later Setup with another config does not change this
            // attempt's endpoint or retry settings.
            Task.Run(() => Connect(current, version));
            return true;
        }

        private async Task Connect(ClientConfig current, int version)
        {
            for (int attempt = 0; ; attempt++)
            {
                NetSocket socket = new NetSocket(current.EndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.NoDelay = true;
                socket.ReceiveTimeout = current.ReceiveTimeout;
                socket.SendTimeout = current.SendTimeout;
                lock (locker)
                {
                    // This is checked before the socket is published, so a DisConnect that ran
                    // before this point stops the attempt without connecting.
                    if (version != connectVersion)
                    {
                        socket.Dispose();
                        return;
                    }
                    connectingSocket = socket;
                }
                try
                {
                    await socket.ConnectAsync(current.EndPoint);
                }
                catch (Exception)
                {
                    socket.Dispose();
                    lock (locker)
                    {
                        // A changed version means DisConnect disposed this socket on purpose, so
                        // the attempt ends quietly and raises no DisConnected.
                        if (version != connectVersion)
                        {
                            return;
                        }
                        connectingSocket = null;
                    }
                    // Attempt counts from 0, so RetryCount 2 gives three tries in all, with
                    // RetryInterval waited after each of the first two failures.
                    if (attempt < current.RetryCount)
                    {
                        // A negative interval is treated as no wait.
                        await Task.Delay(Math.Max(current.RetryInterval, 0));
                        continue;
                    }
                    // The session argument is null because no session was made.
                    RaiseDisConnected(null);
                    return;
                }

                Session connected = new Session(socket, PackageCommand);
                lock (locker)
                {
                    if (version != connectVersion)
                    {
                        // A connect that finished after it was cancelled is closed at once.
                        // Released is not subscribed yet, so no DisConnected is raised.
                        connected.Release();
                        return;
                    }
                    connectingSocket = null;
                    session = connected;
                    connected.Released += OnSessionReleased;
                }
                EventHandler<SessionArgs> handler = Connected;
                if (handler != null)
                {
                    handler(this, new SessionArgs(connected));
                }
                // Connected is raised before reading starts, so its handlers run before any
                // Received for this session.
                connected.StartReceive(OnSessionReceived);
                return;
            }
        }

        /// <summary>
        /// Stops a pending connect silently; closes a connected session, which raises DisConnected.
        /// </summary>
        public void DisConnect()
        {
            Session current;
            lock (locker)
            {
                // The version is bumped even with nothing pending, so an attempt already between
                // its checks still drops out.
                connectVersion++;
                if (connectingSocket != null)
                {
                    connectingSocket.Dispose();
                    connectingSocket = null;
                }
                current = session;
            }
            if (current != null)
            {
                // Session.Release works only once, so a session already ended by the remote side
                // raises nothing more here.
                current.Release();
            }
        }

        private void OnSessionReceived(object sender, ReceivedArgs e)
        {
            // Heartbeat frames go only to HeartbeatReceived, never to Received.
            if (e.ReceiveInfo.IsHeartbeat)
            {
                EventHandler<HeartbeatReceivedArgs> heartbeat = HeartbeatReceived;
                if (heartbeat != null)
                {
                    heartbeat(this, new HeartbeatReceivedArgs(e.Session));
                }
                return;
            }
            EventHandler<ReceivedArgs> handler = Received;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnSessionReleased(object sender, EventArgs e)
        {
            Session released = (Session)sender;
            lock (locker)
            {
                // The field is cleared only while it still holds this session, so a late release
                // of an older session cannot clear a newer one.
                if (session == released)
                {
                    session = null;
                }
            }
            RaiseDisConnected(released);
        }

        private void RaiseDisConnected(ISession released)
        {
            EventHandler<SessionArgs> handler = DisConnected;
            if (handler != null)
            {
                handler(this, new SessionArgs(released));
            }
        }
    }
}
