/*
 * Builds the mall list from two queries sent on every Show, the special-shop config and the shop's
 * mall info, whose answers may arrive in either order. OnDataQuery stores whichever arrives and
 * builds the rows only once it holds both. Each row's button carries its index in userData;
 * OnItemClick uses that index to find the goods again, copies its config row and price into the
 * shared LJUIDataMall instance, and opens the mall buy panel as a modal that closes itself. Prices
 * are config strings split on '|' into a money type and an amount.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The mall: the special-shop goods the server lists, one row each with name and price; a
    /// row opens the mall buy panel. Close and the cash button go to the logic.
    /// </summary>
    public class LJUIPanelMall : LJUIPanel
    {
        public const string CashBtnEvent = "CashBtnEvent";
        /// <summary>
        /// Prefix of the row names: row 2 is LJUIButtonGoods2, and its button has that same name
        /// inside the row.
        /// </summary>
        private const string RowName = "LJUIButtonGoods";

        private LJUIScrollist list;
        /// <summary>
        /// Kept between calls because the two answers arrive separately; both stay set after the
        /// first build, so any later answer rebuilds the list at once.
        /// </summary>
        private LJDtShop shop;
        private LJDtShopSpecialCfg cfg;

        public LJUIPanelMall(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            FindWidget<LJUIButton>("LJUIButtonCash").AddMsgHandler(delegate(object obj) { SendMessage(CashBtnEvent); });
            list = FindWidget<LJUIScrollist>("LJUIScrollPanelGoods");
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgShopSpecial, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, new LJDtShop.QPMallInfo()));
            return true;
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtShop)
            {
                shop = (LJDtShop)data;
            }
            else if (data is LJDtShopSpecialCfg)
            {
                cfg = (LJDtShopSpecialCfg)data;
            }
            // Waits for the second answer; list is null after Destroy, so a late answer does
            // nothing.
            if (shop == null || cfg == null || list == null)
            {
                return;
            }
            list.CreateItems(shop.Mall.Goods.Count, RowName);
            for (int i = 0; i < shop.Mall.Goods.Count; i++)
            {
                // Goods with no config row get an empty name and price but still a clickable row;
                // OnItemClick then returns without opening anything.
                LJDtShopSpecialTab tab = cfg.GetTab(shop.Mall.Goods[i].GoodsId) as LJDtShopSpecialTab;
                string row = RowName + i;
                string[] price = tab != null ? tab.BuyMoney.Split('|') : null;
                list.FindWidget<LJUILabel>(row, "LJUILabelName").SetText(tab != null ? LJUIUtils.Instance.GetString(tab.Name) : string.Empty);
                // BuyMoney "2|100" shows 100 followed by the LJMoneyTypeEnum name of type 2.
                list.FindWidget<LJUILabel>(row, "LJUILabelPrice").SetText(tab != null ? string.Format("{0} {1}", price[1], (LJMoneyTypeEnum)Convert.ToInt32(price[0])) : string.Empty);
                LJUIButton btn = list.FindWidget<LJUIButton>(row, row);
                btn.userData = i.ToString();
                btn.AddMsgHandler(OnItemClick);
            }
        }

        /// <summary>
        /// What the mall buy panel reads, from the goods' row ("costType|costValue" prices).
        /// </summary>
        private void OnItemClick(object obj)
        {
            // userData holds the row index as text, so the lookup follows the shop.Mall.Goods
            // order that the rows were built from.
            LJMallItem goods = shop.Mall.Goods[int.Parse(((LJUIButton)obj).userData)];
            LJDtShopSpecialTab tab = cfg.GetTab(goods.GoodsId) as LJDtShopSpecialTab;
            if (tab == null)
            {
                return;
            }
            string[] price = tab.BuyMoney.Split('|');
            LJUIDataMall mall = LJUIDataMall.Instance;
            mall.ItemId = tab.ItemId;
            mall.ItemType = tab.ItemType;
            mall.BuyGoodsId = goods.GoodsId;
            mall.AlreadyBuyNum = goods.AlreadyBuyNum;
            // Same split as the row's price: index 0 is the cost type, index 1 the amount.
            mall.BuyCostType = Convert.ToInt32(price[0]);
            mall.BuyCostValue = Convert.ToInt32(price[1]);
            mall.BuyIconId = tab.IconId;
            mall.BuyQuality = tab.Quality;
            mall.BuyName = tab.Name;
            mall.BuyDesc = tab.Desc;
            mall.ShopTab = tab;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMallBuy, arg));
        }

        public override void Destroy()
        {
            list = null;
            base.Destroy();
        }
    }
}
