/*
 * Marks an LJAllianceWarOpenProtocol payload as an outgoing request under the LJAllianceWarOpenCmd
 * code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqOpenAllianceTuitu : LJAllianceWarOpenProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarOpenCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
