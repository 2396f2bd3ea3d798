namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 账号切换
    /// </summary>
    public class LJPlatformSwitchProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Carries the switch code together with the channel and login key that the switch uses.
        /// </summary>
        public LJPlatformSwitchProtocol()
        {

        }

        /// <summary>
        /// 切换码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 渠道ID
        /// </summary>
        public string ChannelId { get; set; }

        /// <summary>
        /// 登录key
        /// </summary>
        public string LoginKey { get; set; }

    }
}
