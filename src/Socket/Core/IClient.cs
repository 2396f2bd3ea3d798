using System;

namespace Socket.Core
{
    /// <summary>
    /// 客户端接口
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// 收到命令数据
        /// </summary>
        event EventHandler<ReceivedArgs> Received;

        /// <summary>
        /// 链接成功
        /// </summary>
        event EventHandler<SessionArgs> Connected;

        /// <summary>
        /// 链接关闭
        /// </summary>
        event EventHandler<SessionArgs> DisConnected;

        /// <summary>
        /// 收到心跳包
        /// </summary>
        event EventHandler<HeartbeatReceivedArgs> HeartbeatReceived;

        /// <summary>
        /// 监测是否链接
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// 会话对象
        /// </summary>
        ISession ServerSession { get; }

        /// <summary>
        /// 指令解析类
        /// </summary>
        IPackageCommand PackageCommand { get; }

        /// <summary>
        /// 客户端初始化
        /// </summary>
        /// <param name="config"></param>
        void Setup(ClientConfig config);

        /// <summary>
        /// 开始链接
        /// </summary>
        bool StartConnect();

        /// <summary>
        /// 断开链接
        /// </summary>
       void DisConnect();


    }
}
