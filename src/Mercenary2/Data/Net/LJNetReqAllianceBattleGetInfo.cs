/*
 * Declares no fields of its own over LJEmptyProtocol; LJAllianceWorldInfoCmd names the request,
 * and ToMessage returns this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleGetInfo : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
