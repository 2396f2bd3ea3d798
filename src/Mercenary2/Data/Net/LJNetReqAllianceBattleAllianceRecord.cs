/*
 * Declares no fields of its own over LJEmptyProtocol; LJAllianceWorldRecordsCmd names the request,
 * and ToMessage returns this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleAllianceRecord : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldRecordsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
