/*
 * Declares no fields of its own over LJEmptyProtocol; LJAllianceWorldClearCDCmd names the request,
 * and ToMessage returns this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleClearDonateCD : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldClearCDCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
