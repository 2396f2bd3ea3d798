/*
 * Request object built on LJCharBoxAcquireGoodsProtocol; its ProtocolCode is always
 * LJCharBoxAcquireGoodsCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqDrawBoxPickup : LJCharBoxAcquireGoodsProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBoxAcquireGoodsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
