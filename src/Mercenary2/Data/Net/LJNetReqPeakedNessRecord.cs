/*
 * Marks an LJSublimeArenaGetWarRecodeProtocol payload as an outgoing request under the
 * LJSublimeArenaGetWarRecodeCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessRecord : LJSublimeArenaGetWarRecodeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaGetWarRecodeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
