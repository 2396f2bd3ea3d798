/*
 * Lists every box state for a character together with the goods from the last box opened, that
 * box's type, and the indices of those goods that were already claimed.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJCharBoxInfosResultProtocol : LJClientReicveProtocolBase {
        /// <summary>
        /// 玩家宝箱信息（砾石、钻石等）
        /// </summary>
        public List<LJCharBoxInfo> CharBoxInfos;
        
        //上次可翻开的宝箱物品列表
        public List<LJGoodsInfo> GoodsInfos;
        //上次翻开宝箱类型
        public LJBoxTypeEnum DropBoxType;

        /// <summary>
        /// 标记为已领取的物品列表 可领取的物品索引下标，例如[1,3,5]
        /// </summary>
        public List<int> AcquiredGoodsIndex
        {
            get;
            set;
        }
    }
}
