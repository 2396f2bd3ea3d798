using System.Collections.Generic;

namespace Socket.Core
{
    /// <summary>
    /// PartPackageCommand takes a received byte segment and returns a list of complete messages.
    /// The list may be empty if the bytes do not yet hold a complete message.
    /// </summary>
    public interface IPackageCommand
    {
        /// <summary>
        /// 消息头长度
        /// </summary>
        int MessageHeadLength { get; }

        /// <summary>
        /// 当前使用的协议配置
        /// </summary>
        ConfigAbstract Config { get; set; }

        /// <summary>
        /// 部分包处理
        /// </summary>
        /// <param name="session"></param>
        /// <param name="bytes"></param>
        /// <param name="Offset"></param>
        /// <param name="Length"></param>
        List<IReceiveInfo> PartPackageCommand(ISession session, byte[] bytes, int Offset, int Length);
    }
}
