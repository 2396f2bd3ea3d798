/*
 * Request object built on LJExpeditionFightPrepareProtocol; its ProtocolCode is always
 * LJExpeditionFightPrepareCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqExpeditionPrepare : LJExpeditionFightPrepareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExpeditionFightPrepareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
