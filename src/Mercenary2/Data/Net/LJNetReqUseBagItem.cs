/*
 * Marks an LJWarehouseUseItemProtocol payload as an outgoing request under the
 * LJWarehouseUseItemCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqUseBagItem : LJWarehouseUseItemProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJWarehouseUseItemCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
