/*
 * Marks an LJExclusiveComposeProtocol payload as an outgoing request under the
 * LJExclusiveComposeCmd code, and ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveCompose : LJExclusiveComposeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveComposeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
