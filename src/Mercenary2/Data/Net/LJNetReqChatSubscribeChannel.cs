/*
 * Request object built on LJChatSubscribeChannelProtocol; its ProtocolCode is always
 * LJChatSubscribeChannelCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqChatSubscribeChannel : LJChatSubscribeChannelProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatSubscribeChannelCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
