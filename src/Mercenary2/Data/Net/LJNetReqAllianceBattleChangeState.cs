/*
 * Pairs LJAllianceWorldChangeStateProtocol fields with LJAllianceWorldChangeStateCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleChangeState : LJAllianceWorldChangeStateProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldChangeStateCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
