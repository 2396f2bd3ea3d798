/*
 * Marks an LJExclusiveUseStaminaItemProtocol payload as an outgoing request under the
 * LJExclusiveUseStaminaItemCmd code; ToMessage hands back this same instance, not a copy.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqLJExclusiveUseStaminaItem : LJExclusiveUseStaminaItemProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveUseStaminaItemCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
