/*
 * Marks an LJShopSpecialBuyGoodsProtocol payload as an outgoing request under the
 * LJShopSpecialBuyGoodsCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqMallBuy : LJShopSpecialBuyGoodsProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShopSpecialBuyGoodsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
