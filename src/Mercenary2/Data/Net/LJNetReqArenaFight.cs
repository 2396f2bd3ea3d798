/*
 * Request built on LJArenaChallengeProtocol; its ProtocolCode is always LJArenaChallengeCmd, and
 * ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqArenaFight : LJArenaChallengeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChallengeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
