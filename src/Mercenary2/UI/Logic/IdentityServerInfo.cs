using System;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// These are the server details carried in an IdentityServerReturn. The DisplayId is kept
    /// separately from the numeric ServerId.
    /// </summary>
    public class IdentityServerInfo
    {
        public IdentityServerInfo()
        { }

        /// <summary>
        /// 服务器Id
        /// </summary>
        public Int32 ServerId { get; set; }

        /// <summary>
        /// 服务器状态
        /// </summary>
        public Int32 ServerState { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string ServerIp { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public Int32 Port { get; set; }

        /// <summary>
        /// 服务器名字
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// 机器显示Id
        /// </summary>
        public string DisplayId { get; set; }
    }
}
