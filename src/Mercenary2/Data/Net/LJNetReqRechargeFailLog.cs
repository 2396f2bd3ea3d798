/*
 * Marks an LJRechargeFaildLogProtocol payload as an outgoing request under the
 * LJRechargeFaildLogCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqRechargeFailLog : LJRechargeFaildLogProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJRechargeFaildLogCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
