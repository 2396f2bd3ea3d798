using System;
using System.IO;

namespace Socket.Core
{
    /// <summary>
    /// Disposable because it can hold a Stream.
    /// </summary>
    public interface IReceiveInfo : IDisposable
    {
        /// <summary>
        /// 接收内容流
        /// </summary>
        Stream ReceiveStream { get; set; }

        /// <summary>
        /// 接收长度
        /// </summary>
        int ReceiveLength { get; set; }

        /// <summary>
        /// 接收的消息头
        /// </summary>
        byte[] ReceiveHead { get; set; }

        /// <summary>
        /// 接收的消息头读取偏移量
        /// </summary>
        int ReceiveHeadOffset { get; set; }


        /// <summary>
        /// 接收时间
        /// </summary>
        DateTime ReceiveTime { get; set; }


        /// <summary>
        /// 如果是一个心跳服务，检查是否心跳
        /// </summary>
        bool IsHeartbeat { get; set; }

        /// <summary>
        /// 方法Code
        /// </summary>
        int MethodCode { get; set; }
    }
}
