/*
 * Marks an LJMailReadProtocol payload as an outgoing request under the LJMailReadCmd code;
 * ToMessage hands back this instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqMailRead : LJMailReadProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJMailReadCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
