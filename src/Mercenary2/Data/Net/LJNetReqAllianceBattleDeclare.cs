/*
 * Pairs LJAllianceWorldDeclareProtocol fields with LJAllianceWorldDeclareCmd; ToMessage returns
 * this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleDeclare : LJAllianceWorldDeclareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDeclareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
