/*
 * Request built on LJCharExchangeMoneyProtocol; its ProtocolCode is always LJCharExchangeMoneyCmd,
 * and ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqExchangeMoney : LJCharExchangeMoneyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharExchangeMoneyCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
