/*
 * Marks an LJWarehouseSellGoodsProtocol payload as an outgoing request under the
 * LJWarehouseSellGoodsCmd code; ToMessage hands back this same instance, not a copy.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqWareHouseChange : LJWarehouseSellGoodsProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJWarehouseSellGoodsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
