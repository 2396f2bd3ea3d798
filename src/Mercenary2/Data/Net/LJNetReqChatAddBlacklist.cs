/*
 * Request built on LJChatAddBlacklistProtocol; its ProtocolCode is always LJChatAddBlacklistCmd,
 * and ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqChatAddBlacklist : LJChatAddBlacklistProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJChatAddBlacklistCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
