namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 发消息
    /// </summary>
    public class LJChatSendMessageProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// The PrivacyCharId and PrivacyCharName fields give the other party's charId and name.
        /// They are set only as the caller fills them; nothing here ties them to ChannelType.
        /// </summary>
        public LJChatSendMessageProtocol()
        {

        }

        /// <summary>
        /// 发送方的charId
        /// </summary>
        public string SenderCharId { get; set; }

        /// <summary>
        /// 频道
        /// </summary>
        public LJChatChannelTypeEnum ChannelType { get; set; }

        /// <summary>
        /// 对方charId
        /// </summary>
        public string PrivacyCharId { get; set; }

        /// <summary>
        /// 对方char名字
        /// </summary>
        public string PrivacyCharName { get; set; }

        /// <summary>
        /// 附加参数
        /// </summary>
        public string Param { get; set; }

        /// <summary>
        /// 文本 
        /// </summary>
        public string Content { get; set; }

    }
}
