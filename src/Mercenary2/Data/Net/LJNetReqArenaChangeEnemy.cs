/*
 * Request built on LJEmptyProtocol; its ProtocolCode is always LJArenaChangeDefenderCmd, and
 * ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqArenaChangeEnemy : LJEmptyProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaChangeDefenderCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
