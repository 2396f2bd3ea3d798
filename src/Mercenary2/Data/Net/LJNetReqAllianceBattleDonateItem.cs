/*
 * Pairs LJAllianceWorldDonateItemProtocol fields with LJAllianceWorldDonateItemCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleDonateItem : LJAllianceWorldDonateItemProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonateItemCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
