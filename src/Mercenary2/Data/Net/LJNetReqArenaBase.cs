/*
 * Request built on LJArenaCharInfoProtocol; its ProtocolCode is always LJArenaCharInfoCmd, and
 * ToMessage returns the same instance, typed as LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqArenaBase : LJArenaCharInfoProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaCharInfoCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
