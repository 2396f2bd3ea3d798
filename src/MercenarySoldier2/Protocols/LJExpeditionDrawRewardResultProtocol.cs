/*
 * Returns the goods granted when an expedition reward is drawn, as a list of LJGoodsInfo records.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJExpeditionDrawRewardResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 领取的物品信息
        /// </summary>
        public List<LJGoodsInfo> DrownItems
        {
            get;
            set;

        }
    }
}
