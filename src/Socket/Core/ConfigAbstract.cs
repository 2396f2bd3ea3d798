namespace Socket.Core
{
    /// <summary>
    /// Settings shared by both ends of a link; ServerCommand reads MaxMessageLength from here.
    /// </summary>
    public abstract class ConfigAbstract
    {
        protected ConfigAbstract(int bufferSize)
        {
            BufferSize = bufferSize;
            MaxMessageLength = int.MaxValue;
        }

        /// <summary>
        /// 接收缓冲区大小
        /// </summary>
        public int BufferSize { get; set; }

        /// <summary>
        /// 单个消息体的最大长度；声明长度更大的消息被拒绝 (ClientExceptionType.MessageLength)
        /// </summary>
        public int MaxMessageLength { get; set; }

        /// <summary>
        /// 接收超时 (毫秒)
        /// </summary>
        public int ReceiveTimeout { get; set; }

        /// <summary>
        /// 发送超时 (毫秒)
        /// </summary>
        public int SendTimeout { get; set; }
    }
}
