/*
 * Request built on LJArenaChangeLineupProtocol; its ProtocolCode is always LJArenaChangeLineupCmd,
 * and ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqArenaLineup : LJArenaChangeLineupProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChangeLineupCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
