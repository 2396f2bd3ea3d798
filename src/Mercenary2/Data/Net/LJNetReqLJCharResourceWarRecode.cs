/*
 * Marks an LJCharResourceWarRecodeProtocol payload as an outgoing request under the
 * LJCharResourceWarRecodeCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceWarRecode : LJCharResourceWarRecodeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceWarRecodeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
