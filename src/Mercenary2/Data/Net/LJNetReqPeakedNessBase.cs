/*
 * Marks an LJSublimeArenaGetInfoProtocol payload as an outgoing request under the
 * LJSublimeArenaGetInfoCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessBase : LJSublimeArenaGetInfoProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
