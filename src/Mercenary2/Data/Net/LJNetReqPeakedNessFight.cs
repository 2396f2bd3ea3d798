/*
 * Marks an LJSublimeArenaChallengeProtocol payload as an outgoing request under the
 * LJSublimeArenaChallengeCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessFight : LJSublimeArenaChallengeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaChallengeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
