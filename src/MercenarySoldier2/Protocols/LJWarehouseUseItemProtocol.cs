/*
 * Request to use an item, with a nested parameter holding a list of targets.
 * LJWarehouseUseItemProtocol names the item and count; its Param wraps a list of LJUseItemTarget
 * records, each an id plus a count, and is null unless assigned.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJUseItemTarget {
        public int Id {
            get;
            set;
        }
        public int Num {
            get;
            set;
        }
    }
    
    public class LJUseItemParam {
        public List<LJUseItemTarget> Target {
            get;
            set;
        }
    }
    
    public class LJWarehouseUseItemProtocol : LJClientSendProtocolBase {
        public int ItemId {
            get;
            set;
        }
        public int Num {
            get;
            set;
        }
        public LJUseItemParam Param {
            get;
            set;
        }
    }
}
