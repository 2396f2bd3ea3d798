/*
 * Result of opening a box, combining the box's state afterwards, the goods it yielded, and a
 * remaining-count int that LJCharBoxInfo also carries under the same name.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJCharBoxDrawResultProtocol : LJClientReicveProtocolBase {
        /// <summary>
        /// 翻开宝箱后的宝箱信息
        /// </summary>
        public LJCharBoxInfo CharBoxInfo;
        
        /// <summary>
        /// 翻开宝箱成功返回物品信息
        /// </summary>
        public List<LJGoodsInfo> GoodsInfos;
  
        public int RemainNum {
            get;
            set;
        }
    }
}
