/*
 * Answer to subscribing a chat channel, echoing the channel and returning its past messages as
 * full notify-protocol records.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJChatSubscribeChannelResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 频道类型
        /// </summary>
        public LJChatChannelTypeEnum Channel { get; set; }

        /// <summary>
        /// 历史消息列表
        /// </summary>
        public List<LJChatSendMessageNotifyProtocol> HistoryMessage { get; set; }
    }
}
