using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// 服务器发给客户端的消息都要封装到实现了该接口的类型中
    /// </summary>
    public interface LJINetResponse
    {
        /// <summary>
        /// 服务器发送给此协议的响应者的协议号
        /// </summary>
        LJProtocolCode ProtocolCode { get; }

        /// <summary>
        /// 处理服务器响应
        /// </summary>
        void ProcessMessage();
    }
}
