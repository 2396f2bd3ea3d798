/*
 * Request object built on LJChatRemoveBlacklistProtocol; its ProtocolCode is always
 * LJChatRemoveBlacklistCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqChatRemoveBlacklist : LJChatRemoveBlacklistProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatRemoveBlacklistCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
