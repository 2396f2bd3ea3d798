using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Reply to a mission sweep: one result per sweep and the extra items.
    /// </summary>
    public class LJSweepResultProtocol : LJClientReicveProtocolBase
    {
        public List<LJSweepResult> SweepResults { get; set; }

        public List<LJGoodsInfo> AddItemd { get; set; }
    }
}
