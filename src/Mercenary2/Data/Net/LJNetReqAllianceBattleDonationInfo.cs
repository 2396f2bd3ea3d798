/*
 * Declares no fields of its own over LJEmptyProtocol; LJAllianceWorldDonationInfoCmd names the
 * request, and ToMessage returns this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleDonationInfo : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonationInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
