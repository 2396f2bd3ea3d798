/*
 * Marks an LJPlatformSwitchQueryProtocol payload as an outgoing request under the
 * LJPlatformSwitchQueryCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqSwitchPlatformQuery : LJPlatformSwitchQueryProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPlatformSwitchQueryCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
