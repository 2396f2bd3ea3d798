/*
 * Marks an LJCharResourceOpenDefendProtocol payload as an outgoing request under the
 * LJCharResourceOpenDefendCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceOpenDefend : LJCharResourceOpenDefendProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceOpenDefendCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
