/*
 * Pairs LJAllianceWarGoodsApplyListProtocol fields with LJAllianceWarGoodsApplyListCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceTuituApplyGoodQueue : LJAllianceWarGoodsApplyListProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarGoodsApplyListCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
