/*
 * Pairs LJAlliancePresbyterOptProtocol fields with LJAlliancePresbyterOptCmd; ToMessage returns
 * this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAlliancePresbyter : LJAlliancePresbyterOptProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAlliancePresbyterOptCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
