/*
 * Request object built on LJWarehouseMergeEquipProtocol; its ProtocolCode is always
 * LJWarehouseMergeEquipCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqComposeEquip : LJWarehouseMergeEquipProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJWarehouseMergeEquipCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
