/*
 * Marks an LJSublimeArenaGetChallengersProtocol payload as an outgoing request under the
 * LJSublimeArenaGetChallengersCmd code; ToMessage hands back this same instance, not a copy.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessChallengers : LJSublimeArenaGetChallengersProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetChallengersCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
