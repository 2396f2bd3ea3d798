/*
 * Marks an LJCharResourceRobEndProtocol payload as an outgoing request under the
 * LJCharResourceRobEndCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJCharResourceRobEnd : LJCharResourceRobEndProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceRobEndCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
