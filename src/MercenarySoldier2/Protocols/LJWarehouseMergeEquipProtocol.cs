/*
 * Request to merge equipment, naming the equipment by int id.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 合成装备
    /// </summary>
    public class LJWarehouseMergeEquipProtocol : LJClientSendProtocolBase
    {
        public int EquipId { get; set; }
    }
}
