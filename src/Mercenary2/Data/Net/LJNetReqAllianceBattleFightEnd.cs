/*
 * Pairs LJAllianceWorldFightEndProtocol fields with LJAllianceWorldFightEndCmd; ToMessage returns
 * this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleFightEnd : LJAllianceWorldFightEndProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightEndCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
