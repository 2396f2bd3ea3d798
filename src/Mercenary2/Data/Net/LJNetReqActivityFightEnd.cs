/*
 * Carries LJActivityFightEndProtocol fields under LJActivityFightEndCmd; ToMessage returns this
 * instance itself, so no separate message object is made.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqActivityFightEnd : LJActivityFightEndProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivityFightEndCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
