/*
 * Pairs LJAllianceWorldFightReplayProtocol fields with LJAllianceWorldFightReplayCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleFightReplay : LJAllianceWorldFightReplayProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightReplayCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
