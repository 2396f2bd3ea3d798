/*
 * Marks an LJExclusiveOpenDefendProtocol payload as an outgoing request under the
 * LJExclusiveOpenDefendCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveOpenDefend : LJExclusiveOpenDefendProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveOpenDefendCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
