/*
 * Marks an LJHeroEquipEnhanceProtocol payload as an outgoing request under the
 * LJHeroEquipEnhanceCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqStrengthEqiup : LJHeroEquipEnhanceProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroEquipEnhanceCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
