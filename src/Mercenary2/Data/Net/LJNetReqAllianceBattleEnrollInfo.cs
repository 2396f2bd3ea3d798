/*
 * Declares no fields of its own over LJEmptyProtocol; LJAllianceWorldEnrollInfoCmd names the
 * request, and ToMessage returns this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleEnrollInfo : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldEnrollInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
