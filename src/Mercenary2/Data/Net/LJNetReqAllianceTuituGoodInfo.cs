/*
 * Request object built on LJAllianceWarGoodsInfoProtocol; its ProtocolCode is always
 * LJAllianceWarGoodsInfoCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceTuituGoodInfo : LJAllianceWarGoodsInfoProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarGoodsInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
