using System.Net;

namespace Socket.Core
{
    /// <summary>
    /// Client settings. Setup must be called again after EndPoint changes.
    /// </summary>
    public class ClientConfig : ConfigAbstract
    {
        public ClientConfig(IPEndPoint endPoint, int bufferSize) : base(bufferSize)
        {
            EndPoint = endPoint;
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public IPEndPoint EndPoint { get; set; }

        /// <summary>
        /// 链接失败后重试的间隔 (毫秒)
        /// </summary>
        public int RetryInterval { get; set; }

        /// <summary>
        /// 链接失败后的重试次数
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Kept for callers; a SocketClient always holds a single connection.
        /// </summary>
        public int MaxConnection { get; set; }

        /// <summary>
        /// Kept for callers; connecting and receiving are always asynchronous and sending always
        /// blocks until the frame is handed to the socket.
        /// </summary>
        public bool Blocking { get; set; }
    }
}
