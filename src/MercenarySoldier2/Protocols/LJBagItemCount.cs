/*
 * Pairs an item config id with a count; both are plain ints with no range checks.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    
    /// <summary>
    /// 物品数
    /// </summary>
    public class LJBagItemCount {
        public int ConfigId {
            get;
            set;
        }
  
        public int Number {
            get;
            set;
        }
    }
}
