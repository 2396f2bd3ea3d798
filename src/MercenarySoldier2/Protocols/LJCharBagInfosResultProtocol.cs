/*
 * Carries the whole bag as a list of slot records, each an LJBagItemDetailResult, on the
 * receive-protocol base.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJCharBagInfosResultProtocol : LJClientReicveProtocolBase {
        /// <summary>
        /// 背包的物品列表
        /// </summary>
        public List<LJBagItemDetailResult> Items {
            get;
            set;
        }
    }
}
