using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 商店信息
    /// </summary>
    public class LJItemInfo
    {
        /// <summary>
        /// 位置
        /// </summary>
        public int Index { set; get; }

        /// <summary>
        /// 物品标识
        /// </summary>
        public int GoodsId { set; get; }

        /// <summary>
        /// 购买数量
        /// </summary>
        public int Num { set; get; }

        /// <summary>
        /// 购物物品信息
        /// </summary>
        public LJGoodsInfo GoodsInfo { set; get; }

        /// <summary>
        /// 货币类型
        /// </summary>
        public LJMoneyTypeEnum MoneyType { set; get; }

        /// <summary>
        /// 价格
        /// </summary>
        public int Money { set; get; }


        /// <summary>
        /// 物品名字
        /// </summary>
        public string ItemName { set; get; }

        /// <summary>
        /// 物品头像
        /// </summary>
        public int ItemIconId { set; get; }

        /// <summary>
        /// 物品品质
        /// </summary>
        public int ItemQuality { set; get; }

        /// <summary>
        /// 物品类型
        /// </summary>
        public LJItemTypeEnum ItemType { set; get; }

        /// <summary>
        /// 购买限制的VIP等级
        /// </summary>
        public LJVipRankEnum VipBuyLevel { set; get; }

        /// <summary>
        /// 回购的折扣
        /// </summary>
        public int Rebate { set; get; }
    }

    /// <summary>
    /// 商店
    /// </summary>
    public class LJShopInfo
    {
        /// <summary>
        /// 位置id，商品信息
        /// </summary>
        public Dictionary<string, LJItemInfo> Items;

        /// <summary>
        /// 商店类型,小喽啰和英雄临时使用的
        /// </summary>
        public LJShopTypeEnum ShopType { set; get; }

        /// <summary>
        /// 下次刷新时间
        /// </summary>
        public DateTime NextRefreshTime { set; get; }

        /// <summary>
        /// 刷新次数
        /// </summary>
        public short RefreshTimes { set; get; }

        /// <summary>
        /// 下次重置时间
        /// </summary>
        public DateTime NextResetTime { set; get; }

        /// <summary>
        /// 刷新货币类型
        /// </summary>
        public LJMoneyTypeEnum MoneyType { set; get; }

        /// <summary>
        /// 刷新价格
        /// </summary>
        public int RefreshPrice { set; get; }

        /// <summary>
        /// 新刷新次数价格
        /// </summary>
        public int NewRefreshPrice { set; get; }
    }

    /// <summary>
    /// 返回商店信息
    /// </summary>
    public class LJShopInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 商店
        /// </summary>
        public LJShopInfo ShopInfo { set; get; }
    }


    /// <summary>
    /// 购买物品
    /// </summary>
    public class LJShopBuyGoodsResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public LJShopTypeEnum ShopType { set; get; }

        /// <summary>
        /// 位置
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 购买数量
        /// </summary>
        public int Num { set; get; }
    }

    /// <summary>
    /// 返回商店信息
    /// </summary>
    public class LJShopSpecialInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 位置，购物信息
        /// </summary>
        public Dictionary<string, LJShopSpecialInfo> Items { set; get; }
    }

    /// <summary>
    /// 商店特别信息
    /// </summary>
    public class LJShopSpecialInfo
    {
        /// <summary>
        /// 今天已经购买次数
        /// </summary>
        public int AlreadyNum { set; get; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { set; get; }
    }


    /// <summary>
    /// 购买商店特殊物品
    /// </summary>
    public class LJShopSpecialBuyGoodsResultProtocol : LJClientReicveProtocolBase
    {

        /// <summary>
        /// 物品编号
        /// </summary>
        public int GoodId { get; set; }

        /// <summary>
        /// 购买数量
        /// </summary>
        public int BuyNums { get; set; }
    }
}
