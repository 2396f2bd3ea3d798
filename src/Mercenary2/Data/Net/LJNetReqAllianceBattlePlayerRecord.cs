/*
 * Pairs LJAllianceWorldFightRecordsProtocol fields with LJAllianceWorldFightRecordsCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattlePlayerRecord : LJAllianceWorldFightRecordsProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightRecordsCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
