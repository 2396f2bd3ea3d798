namespace Cymevel.MercenarySoldier2.Protocols {
    
    /// <summary>
    /// PCtoS
    /// </summary>
    public class LJBagDeleteItemProtocol {
        /// <summary>
        /// 背包位置
        /// </summary>
        public int Pos {
            get;
            set;
        }
    }
}
