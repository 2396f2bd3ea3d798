using System;

namespace Socket.Core
{
    /// <summary>
    /// Implementers raise Released when the session is released. Disposing also ends the session.
    /// </summary>
    public interface ISession : IDisposable
    {
        /// <summary>
        /// Raised when the session is released. A handler should not count on the data still being
        /// there.
        /// </summary>
        event EventHandler Released;
        /// <summary>
        /// 链接唯一识别ID
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// 用户资料
        /// </summary>
        UserToken UserToken { get; }

        /// <summary>
        /// 如果是用户端为通用的SocketAsyncEventArgs，如果是服务器端为该用户的Ip和端口对象
        /// </summary>
        object SAEAOrEndPoint { get; }

        /// <summary>
        /// 客户端连接Ip
        /// </summary>
        string RemoteIp { get; }

        /// <summary>
        /// 客户端连接EndPoint
        /// </summary>
        string RemoteEndPoint { get; }

        /// <summary>
        /// 接收到的数据
        /// </summary>
        IReceiveInfo ReceiveData { get; set; }

        /// <summary>
        /// 监测是否链接
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="command">发送指令</param>
        bool Send(IMessage command);

        /// <summary>
        /// 释放会话信息
        /// </summary>
        void Release();

        /// <summary>
        /// 获取会话ID
        /// </summary>
        /// <returns></returns>
        string GetSessionId();

        /// <summary>
        /// 初始化会话流
        /// </summary>
        void InitReceive();
    }
}
