/*
 * Marks an LJHeroPutOnEquipmentProtocol payload as an outgoing request under the
 * LJHeroPutOnEquipmentCmd code; ToMessage hands back this same instance.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqPutOnEquip : LJHeroPutOnEquipmentProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroPutOnEquipmentCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
