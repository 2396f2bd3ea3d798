/*
 * Pairs LJAllianceWorldDonateProtocol fields with LJAllianceWorldDonateCmd; ToMessage returns this
 * same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleDonate : LJAllianceWorldDonateProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonateCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
