/*
 * Marks an LJGetMasterTaskAwardProtocol payload as an outgoing request under the
 * LJGetMasterTaskAwardCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqTaskMainReward : LJGetMasterTaskAwardProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetMasterTaskAwardCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
