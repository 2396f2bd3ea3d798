/*
 * Pairs LJAllianceWorldChangeLineupProtocol fields with LJAllianceWorldChangeLineupCmd; ToMessage
 * returns this same instance, so the fields set on it are the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqAllianceBattleChangeLineup : LJAllianceWorldChangeLineupProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldChangeLineupCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
