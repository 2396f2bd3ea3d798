/*
 * Plain data holders for a shop: LJShopItem describes one entry with its price, currency, display
 * details, VIP requirement, slot and discount, and LJShopStore keys those entries by int alongside
 * the refresh schedule, refresh count and the currency and price charged for a refresh.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
	/// <summary>
	/// 商品
	/// </summary>
	public class LJShopItem
	{
		public LJShopItem ()
		{
		}
		public LJGoodsInfo GoodsInfo { get; set; }

		public LJMoneyTypeEnum MoneyType { get; set; }

		public int Money { get; set; }

		public string ItemName { get; set; }

		public int ItemIconId { get; set; }

		public int ItemQuality { get; set; }

		public LJItemTypeEnum ItemType { get; set; }

		public LJVipRankEnum VipBuyLevel { get; set; }
		/// <summary>
		/// 位置
		/// </summary>
		public int Index;
		public int GoodsId;
		public int Num;
		/// <summary>
		/// 折扣 -10=1折,10=原价,0=原价
		/// </summary>
		public int Rebate;
	}

    /// <summary>
    /// 商品集
    /// </summary>
	public class LJShopStore
	{
	    /// <summary>
	    /// Created with the store, so it is not null unless a caller replaces it.
	    /// </summary>
	    public Dictionary<int, LJShopItem> Items = new Dictionary<int, LJShopItem>();
	    public DateTime NextRefreshTime;
	    public short RefreshTimes;
        /// <summary>
        /// 刷新商品使用货币类型
        /// </summary>
        public LJMoneyTypeEnum MoneyType { get; set; }
	    /// <summary>
	    /// 刷新价格
	    /// </summary>
	    public int RefreshPrice { get; set; }
	    /// <summary>
	    /// 下次刷新将收取之后
	    /// </summary>
	    public int NewRefreshPrice { get; set; }
        public DateTime NextResetTime;

		/// <summary>
		/// Empties only Items; refresh times, refresh count, currency and prices keep their values.
		/// </summary>
		public void Clear()
		{
			Items.Clear();
		}
	}
}
