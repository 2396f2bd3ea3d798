/*
 * Lists the goods of the shop type in LJUIDataShop.CurShopType, querying the shop data on Show, on
 * refresh with the player-refresh flag set, and whenever a change reports a purchase while the
 * panel is visible. OnDataQuery picks that type's store from the answer, sorts its items by Index
 * and builds one row per item; the sorted list is kept so the index a row holds in userData finds
 * its item again. OnItemClick copies the chosen item into the shared LJUIDataShop and opens the
 * buy panel. The change handler registered in IntialValues is removed in Destroy.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The goods of the current shop (LJUIDataShop.CurShopType), asked of the server on show
    /// and after each purchase: one row a good with its name, count and price; a row opens the
    /// buy panel, sold-out rows do nothing. Close and refresh go to the logic.
    /// </summary>
    public class LJUIPanelShop : LJUIPanel
    {
        public const string RefreshBtnClickEvent = "RefreshBtnClickEvent";
        /// <summary>
        /// Prefix of the row names: row 3 is LJUIButtonGoods3, and its button has that same name
        /// inside the row.
        /// </summary>
        private const string RowName = "LJUIButtonGoods";

        private LJUIScrollist list;
        private List<LJShopItem> items = new List<LJShopItem>();

        public LJUIPanelShop(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            // The refresh event goes to the logic, and a query with IsPlayerRefreshShopStore true
            // goes out at once.
            FindWidget<LJUIButton>("LJUIButtonRefresh").AddMsgHandler(delegate(object obj) { SendMessage(RefreshBtnClickEvent); Query(true); });
            list = FindWidget<LJUIScrollist>("LJUIScrollPanelGoods");
            // Registered once at setup and paired with the removal in Destroy; while registered,
            // each change to the shop data calls OnDataChange.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            Query(false);
            return true;
        }

        private void Query(bool refresh)
        {
            LJDtShop.QPShopStore query = new LJDtShop.QPShopStore();
            query.ShopType = LJUIDataShop.Instance.CurShopType;
            query.IsPlayerRefreshShopStore = refresh;
            // One data part holds every shop type's goods: asked afresh, so another type's come too.
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, query));
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Only a buy result causes a requery, and only while the panel is visible, so after a
            // purchase the counts and prices are read again.
            if (changeParams.Exists(p => p is LJDtShop.OPShopBuyRes) && Visible)
            {
                Query(false);
            }
        }

        private void OnDataQuery(LJData data)
        {
            LJDtShop shop = data as LJDtShop;
            LJShopStore store = shop != null ? GetStore(shop, LJUIDataShop.Instance.CurShopType) : null;
            // A shop type that GetStore does not map gives no store, and list is null after
            // Destroy; either way nothing is drawn.
            if (store == null || list == null)
            {
                return;
            }
            // The store's Values are sorted by Index to fix the row order; the list is replaced,
            // so a row index always refers to the latest build.
            items = new List<LJShopItem>(store.Items.Values);
            items.Sort((a, b) => a.Index.CompareTo(b.Index));
            list.CreateItems(items.Count, RowName);
            for (int i = 0; i < items.Count; i++)
            {
                LJShopItem item = items[i];
                string row = RowName + i;
                list.FindWidget<LJUIImage>(row, "LJUIImageIcon").SetIcon(item.ItemIconId);
                list.FindWidget<LJUILabel>(row, "LJUILabelName").SetText(
                    string.Format("{0} x{1}", LJUIUtils.Instance.GetString(item.ItemName), item.Num));
                // A count of 0 or less shows the SoldOut string in place of the price.
                list.FindWidget<LJUILabel>(row, "LJUILabelPrice").SetText(item.Num > 0
                    ? string.Format("{0} {1}", item.Money, item.MoneyType) : LJUIUtils.Instance.GetString("SoldOut"));
                LJUIButton btn = list.FindWidget<LJUIButton>(row, row);
                btn.userData = i.ToString();
                btn.AddMsgHandler(OnItemClick);
            }
        }

        /// <summary>
        /// Maps each shop type to its store in the shared shop data; any type not listed gives
        /// null.
        /// </summary>
        private static LJShopStore GetStore(LJDtShop shop, LJShopType type)
        {
            switch (type)
            {
                case LJShopType.ShopGoods: return shop.GeneralShopStore;
                case LJShopType.ShopExpedition: return shop.ExpeditionShopStore;
                case LJShopType.ShopMatch: return shop.MatchShopStore;
                case LJShopType.ShopMaze: return shop.MazeShopStore;
                case LJShopType.ShopSublime: return shop.PeakShopStore;
                case LJShopType.ShopAlliance: return shop.AllianceShopStore;
                case LJShopType.ShopResource: return shop.ResourceFightShopStore;
            }
            return null;
        }

        private void OnItemClick(object obj)
        {
            LJShopItem item = items[int.Parse(((LJUIButton)obj).userData)];
            // Sold-out rows stay clickable but open nothing.
            if (item.Num <= 0)
            {
                return;
            }
            LJUIDataShop shopData = LJUIDataShop.Instance;
            shopData.Buyitemname = item.ItemName;
            // Prefers the config id of the goods info when it is present, and uses the goods id
            // otherwise.
            shopData.BuyShopItemId = item.GoodsInfo != null ? item.GoodsInfo.ConfigId : item.GoodsId;
            shopData.BuyShopItemIndex = item.Index;
            shopData.BuyShopItemCount = item.Num;
            shopData.BuyShopItemCostType = (int)item.MoneyType;
            shopData.BuyShopItemCostValue = item.Money;
            shopData.BuyShopItemDiscount = item.Rebate;
            shopData.BuyShopItemVipBuyLevel = (int)item.VipBuyLevel;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIShopBuy, true, false, false);
        }

        public override void Destroy()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));
            list = null;
            base.Destroy();
        }
    }
}
