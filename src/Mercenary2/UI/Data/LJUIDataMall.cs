using Cymevel.Mercenary2.Data;
using System.Collections.Generic;
namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 商城数据类
    /// </summary>
    public class LJUIDataMall : LJUIData
    {
        /// <summary>
        /// 道具ID
        /// </summary>
        public int ItemId;
        /// <summary>
        /// 道具类型
        /// </summary>
        public int ItemType;

        /// <summary>
        /// 购买Id
        /// </summary>
        public int BuyGoodsId;
        /// <summary>
        /// 已经购买的次数
        /// </summary>
        public int AlreadyBuyNum;
        /// <summary>
        /// 消耗类型
        /// </summary>
        public int  BuyCostType;
        /// <summary>
        /// 消耗价格的数量
        /// </summary>
        public int BuyCostValue;
        /// <summary>
        /// 购买的道具的图标
        /// </summary>
        public int BuyIconId;
        /// <summary>
        /// 购买道具的品质
        /// </summary>
        public int BuyQuality;
        /// <summary>
        /// 购买的道具名字
        /// </summary>
        public string BuyName;
        /// <summary>
        /// 购买的道具描述
        /// </summary>
        public string BuyDesc;
        /// <summary>
        /// 是否联盟荣誉购买
        /// </summary>
        public bool BuyAllianceHonour;
        /// <summary>
        /// 商店的配置文件
        /// </summary>
        public LJDtShopSpecialTab ShopTab;
        /// <summary>
        /// 购买成功的数量
        /// </summary>
        public int SucceedBuyNum;
        // ---------------------------------------------
        private static LJUIDataMall handler = null;
        /// <summary>
        /// Lazily created; a disposed instance is dropped and replaced with a fresh one, so any
        /// state it held is lost.
        /// </summary>
        public static LJUIDataMall Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                    handler = null;
                if (handler == null)
                    handler = new LJUIDataMall();
                return handler;
            }
        }

        /// <summary>
        /// 根据购买的次数，得到购买的价格
        /// </summary>
        /// <param name="times"></param>
        /// <returns></returns>
        public int GetBuyPrice(int times)
        {
            // With no shop row set the price is 0.
            if (ShopTab == null)
                return 0;
            // Each BuyLimit entry is [maximum count, price] in ascending order; the first tier
            // whose limit is at least the purchase count wins. With tiers [5,10],[10,20], purchase
            // 7 costs 20.
            foreach (List<int> temp in ShopTab.BuyLimit)
            {
                if (temp[0] >= times)
                {
                    return temp[1];
                }
            }
            // Counts beyond the last limit use the last tier's price; an empty BuyLimit list would
            // throw here.
            return ShopTab.BuyLimit[ShopTab.BuyLimit.Count - 1][1];
        }
    }
}
