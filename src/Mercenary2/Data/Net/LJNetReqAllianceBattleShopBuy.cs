/*
 * Pairs LJAllianceWorldShopBuyProtocol fields with LJAllianceWorldShopBuyCmd; ToMessage returns
 * this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleShopBuy : LJAllianceWorldShopBuyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldShopBuyCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
