namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 账号切换查询角色账号
    /// </summary>
    public class LJPlatformSwitchQueryProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Looks up the account by AccountType, Account and ChannelId.
        /// </summary>
        public LJPlatformSwitchQueryProtocol()
        {

        }

        /// <summary>
        /// 绑定账户类型
        /// </summary>
        public LJAccountTypeEnum AccountType { get; set; }

        /// <summary>
        /// 账户名
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 渠道ID
        /// </summary>
        public string ChannelId { get; set; }

    }
}
