/*
 * Marks an LJSublimeArenaChangeLineupProtocol payload as an outgoing request under the
 * LJSublimeArenaChangeLineupCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPeakedNessTeamChange : LJSublimeArenaChangeLineupProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSublimeArenaChangeLineupCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
