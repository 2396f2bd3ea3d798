using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Socket.Core.Error;
using NetSocket = System.Net.Sockets.Socket;

namespace Socket.Core
{
    /// <summary>
    /// One connected socket, on either end: SocketClient wraps the socket it connected, a listener
    /// the socket it accepted. StartReceive reads on a pool thread, cuts frames with the
    /// IPackageCommand and hands each to the callback. A remote close, a socket error or a refused
    /// frame releases the session, which raises Released once.
    /// </summary>
    public class Session : ISession
    {
        private const int DefaultBufferSize = 4096;

        private NetSocket socket;
        private readonly IPackageCommand packageCommand;
        private readonly object sendLocker = new object();
        private int released;

        public Session(NetSocket socket, IPackageCommand packageCommand)
        {
            this.socket = socket;
            this.packageCommand = packageCommand;
            SessionId = GetSessionId();
            UserToken = new UserToken();
            IPEndPoint remote = socket.Connected ? socket.RemoteEndPoint as IPEndPoint : null;
            SAEAOrEndPoint = remote;
            RemoteIp = remote != null ? remote.Address.ToString() : string.Empty;
            RemoteEndPoint = remote != null ? remote.ToString() : string.Empty;
            InitReceive();
        }

        public event EventHandler Released;

        public string SessionId { get; private set; }

        public UserToken UserToken { get; private set; }

        /// <summary>
        /// The remote IPEndPoint on both ends (the client receives with tasks, not a SocketAsyncEventArgs).
        /// </summary>
        public object SAEAOrEndPoint { get; private set; }

        public string RemoteIp { get; private set; }

        public string RemoteEndPoint { get; private set; }

        public IReceiveInfo ReceiveData { get; set; }

        public bool IsConnected
        {
            get { return released == 0 && socket.Connected; }
        }

        /// <summary>
        /// Starts reading; received runs on a pool thread for every complete frame (heartbeats
        /// included) and the ReceiveInfo is disposed when it returns.
        /// </summary>
        public void StartReceive(EventHandler<ReceivedArgs> received)
        {
            Task.Run(() => ReceiveLoop(received));
        }

        private async Task ReceiveLoop(EventHandler<ReceivedArgs> received)
        {
            ConfigAbstract config = packageCommand.Config;
            byte[] buffer = new byte[config != null && config.BufferSize > 0 ? config.BufferSize : DefaultBufferSize];
            try
            {
                while (released == 0)
                {
                    int count = await socket.ReceiveAsync(buffer, SocketFlags.None);
                    if (count == 0)
                    {
                        break;
                    }
                    List<IReceiveInfo> infos = packageCommand.PartPackageCommand(this, buffer, 0, count);
                    foreach (IReceiveInfo info in infos)
                    {
                        using (info)
                        {
                            received(this, new ReceivedArgs(this, info));
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (ClientException)
            {
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// Sends the whole frame; false (and the session released) on a socket error.
        /// </summary>
        public bool Send(IMessage command)
        {
            if (!IsConnected)
            {
                return false;
            }
            byte[] bytes = command.GetSendBytes();
            try
            {
                lock (sendLocker)
                {
                    socket.Send(bytes);
                }
                return true;
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            Release();
            return false;
        }

        public void Release()
        {
            if (Interlocked.Exchange(ref released, 1) != 0)
            {
                return;
            }
            try
            {
                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (SocketException)
            {
            }
            socket.Close();
            if (ReceiveData != null)
            {
                ReceiveData.Dispose();
            }
            EventHandler handler = Released;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public string GetSessionId()
        {
            return SessionId ?? Guid.NewGuid().ToString("N");
        }

        public void InitReceive()
        {
            ReceiveData = new ReceiveInfo(packageCommand.MessageHeadLength);
        }

        public void Dispose()
        {
            Release();
        }
    }
}
