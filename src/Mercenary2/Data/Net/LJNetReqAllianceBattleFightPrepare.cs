/*
 * Pairs LJAllianceWorldPrepareProtocol fields with LJAllianceWorldPrepareCmd; ToMessage returns
 * this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleFightPrepare : LJAllianceWorldPrepareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldPrepareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
