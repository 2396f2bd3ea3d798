namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 订阅频道
    /// 
    /// </summary>
    public class LJChatSubscribeChannelProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// HistoryTime is a long timestamp marking how far back history is requested.
        /// </summary>
        public LJChatSubscribeChannelProtocol()
        {

        }

        /// <summary>
        /// 频道
        /// </summary>
        public LJChatChannelTypeEnum Channel { get; set; }

        /// <summary>
        /// 历史消息截止时间
        /// </summary>
        public long HistoryTime { get; set; }

    }
}
