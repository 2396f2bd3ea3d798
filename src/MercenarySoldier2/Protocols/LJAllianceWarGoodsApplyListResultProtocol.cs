/*
 * Applicant list for one goods item: GoodsId names the item and GoodsApplyList holds the fighters
 * who applied.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJAllianceWarGoodsApplyListResultProtocol : LJClientReicveProtocolBase
    {
        public int GoodsId { get; set; }
        public List<LJFighterInfoBase> GoodsApplyList { get; set; }
    }

}
