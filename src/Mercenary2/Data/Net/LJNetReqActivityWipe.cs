/*
 * Carries LJActivitySweepProtocol fields under LJActivitySweepCmd; ToMessage returns this instance
 * itself, so no separate message object is made.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqActivityWipe : LJActivitySweepProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivitySweepCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
