/*
 * Marks an LJExclusiveGetRobRecodeProtocol payload as an outgoing request under the
 * LJExclusiveGetRobRecodeCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveGetRobRecode : LJExclusiveGetRobRecodeProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveGetRobRecodeCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
