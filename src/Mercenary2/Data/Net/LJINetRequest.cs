using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// 客户端要求服务器做的事都要封装到实现了该接口的类型中
    /// </summary>
    public interface LJINetRequest
    {
        /// <summary>
        /// 客户端发送给服务器的请求协议号
        /// </summary>
        LJProtocolCode ProtocolCode { get; }

        /// <summary>
        /// 转为将要发给服务器的消息
        /// </summary>
        /// <returns></returns>
        LJClientSendProtocolBase ToMessage();
    }
}
