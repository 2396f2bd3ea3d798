/*
 * Marks an LJSublimeArenaGetAwardProtocol payload as an outgoing request under the
 * LJSublimeArenaGetAwardCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessAward : LJSublimeArenaGetAwardProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetAwardCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
