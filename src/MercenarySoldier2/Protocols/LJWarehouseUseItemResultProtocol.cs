using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Reply to using a bag item: its type and what it gave.
    /// </summary>
    public class LJWarehouseUseItemResultProtocol : LJClientReicveProtocolBase
    {
        public LJItemTypeEnum ItemType { get; set; }

        public List<LJGoodsInfo> DrownItems { get; set; }
    }
}
