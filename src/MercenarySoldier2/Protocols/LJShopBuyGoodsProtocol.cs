namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 商品购买
    /// </summary>
    public class LJShopBuyGoodsProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Index is a position in the shop's goods list, and Num is the purchase count.
        /// </summary>
        public LJShopBuyGoodsProtocol()
        {

        }

        /// <summary>
        /// 商店类型
        /// </summary>
        public LJShopTypeEnum ShopType { get; set; }
        
        /// <summary>
        /// 商品下标
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 购买次数
        /// </summary>
        public int Num { get; set; }
        
    }
}
