/*
 * Request object built on LJAllianceWarDamageListProtocol; its ProtocolCode is always
 * LJAllianceWarDamageListCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceWarDamage : LJAllianceWarDamageListProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarDamageListCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
