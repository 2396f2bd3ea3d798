namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 客户端登录
    /// </summary>
    public class LJClientLoginProtocol : LJClientSendProtocolBase
    {

        public LJClientLoginProtocol()
        {

        }

        /// <summary>
        /// Unlike LJCaldalioClientLoginProtocol, this message also sends a Version.
        /// </summary>
        public string LoginKey { get; set; }

        public string ChannelId { get; set; }

        public string Version { get; set; }

    }
}
