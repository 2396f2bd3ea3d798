namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 商品购买
    /// </summary>
    public class LJShopSpecialBuyGoodsProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Selects goods by GoodsId rather than by list position as in LJShopBuyGoodsProtocol.
        /// </summary>
        public LJShopSpecialBuyGoodsProtocol()
        {

        }
        
        
        /// <summary>
        /// 商品ID
        /// </summary>
        public int GoodsId { get; set; }

        /// <summary>
        /// 购买次数
        /// </summary>
        public int Num { get; set; }
        
    }
}
