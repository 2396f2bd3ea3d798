/*
 * Request object built on LJExpeditionDrawRewardProtocol; its ProtocolCode is always
 * LJExpeditionDrawRewardCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqExpeditionDrawReward : LJExpeditionDrawRewardProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExpeditionDrawRewardCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
