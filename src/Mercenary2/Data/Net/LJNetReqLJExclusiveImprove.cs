/*
 * Marks an LJExclusiveImproveProtocol payload as an outgoing request under the
 * LJExclusiveImproveCmd code, and ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveImprove : LJExclusiveImproveProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveImproveCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
