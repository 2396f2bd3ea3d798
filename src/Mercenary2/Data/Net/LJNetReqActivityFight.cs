/*
 * Request tagged with LJActivityFightPrepareCmd; its fields come from
 * LJActivityFightPrepareProtocol and ToMessage hands back this same instance as the message.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqActivityFight : LJActivityFightPrepareProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivityFightPrepareCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
