namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 打开商店
    /// 
    /// </summary>
    public class LJShopInfoProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// When Refresh is false the shop opens without a manual refresh.
        /// </summary>
        public LJShopInfoProtocol()
        {

        }
        
        /// <summary>
        /// 商店类型
        /// </summary>
        public LJShopTypeEnum ShopType { get; set; }

        /// <summary>
        /// 是否手动刷新
        /// </summary>
        public bool Refresh { get; set; }

    }
}
