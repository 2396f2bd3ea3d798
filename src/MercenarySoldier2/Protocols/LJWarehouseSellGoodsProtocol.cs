/*
 * Client-sent request to sell goods, giving the item config id and how many to sell.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    
    /// <summary>
    /// Client -> Server
    /// </summary>
    public class LJWarehouseSellGoodsProtocol : LJClientSendProtocolBase {
        public int ConfigId {
            get;
            set;
        }
        public int Num {
            get;
            set;
        }
    }
}
