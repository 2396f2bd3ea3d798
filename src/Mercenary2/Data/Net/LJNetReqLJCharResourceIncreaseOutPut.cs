/*
 * Marks an LJCharResourceIncreaseOutPutProtocol payload as an outgoing request under the
 * LJCharResourceIncreaseOutPutCmd code; ToMessage hands back the same instance, not a copy.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceIncreaseOutPut : LJCharResourceIncreaseOutPutProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceIncreaseOutPutCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
