/*
 * Keeps the shared LJUIDataBag filled from the LJDtPlayerMe data. A show queries the base and bag
 * data, and OnDataQuery copies BagItems in. A tab click turns the tab index into a category. A
 * bag-change notice refreshes the item list and the clicked item's count. Every refill sets
 * IsDataChange before SetData. An item click stores the item in curClickItem before the item info
 * panel is shown.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The bag: fills LJUIDataBag with the player's bag on show and on each bag change, turns
    /// the tab into the shown category, and opens the item info panel for a clicked cell.
    /// </summary>
    public class LJUILogicBag : LJUILogic
    {
        /// <summary>
        /// The bag panel's tabs, in order.
        /// </summary>
        private static readonly Category[] TabCategories =
            { Category.All, Category.Equip, Category.Scroll, Category.Stone, Category.Frag, Category.Custom };

        public LJUILogicBag(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // The handler lives for the panel object's lifetime and has no visibility check,
                // so bag changes refill the data even while the bag is hidden.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage message = (LJUIDefine.PanelBaseMessage)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    // The flag is raised before the query so the fill that follows carries it;
                    // OnDataQuery lowers it after SetData.
                    LJUIDataBag.Instance.IsRefreshBagPosition = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                        new LJDtPlayer.QPBase(), new LJDtPlayerMe.QPBag()));
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                }
            }
            else if (obj is string)
            {
                string message = (string)obj;
                if (message == LJUIPanelBag.OnTabClickEvent)
                {
                    int tab = LJUIDataBag.Instance.tabIndex;
                    // An index outside the tabs falls back to All. For example, tab 3 gives Stone,
                    // while tab 6 or -1 gives All.
                    LJUIDataBag.Instance.curCategory = tab >= 0 && tab < TabCategories.Length ? TabCategories[tab] : Category.All;
                    LJUIDataBag.Instance.IsRefreshBagPosition = true;
                    LJUIDataBag.Instance.IsDataChange = true;
                    Panel.SetData(LJUIDataBag.Instance);
                }
                else if (message == LJUIPanelBag.OnItemClickEvent)
                {
                    OnItemClick();
                }
                else if (message == LJUIPanel.CloseBtnClickEvent)
                {
                    // Close is sent as an LJMsgUIHide message for this panel's ID rather than
                    // through LJUIUtils.HidePanel.
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(ID));
                }
            }
        }

        private void OnDataQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            if (playerMe != null)
            {
                LJUIDataBag.Instance.bag = playerMe.BagItems;
                LJUIDataBag.Instance.IsDataChange = true;
                Panel.SetData(LJUIDataBag.Instance);
                // Lowered after SetData, so only this fill sees the position flag. Later change
                // fills keep it off until the next show or tab click.
                LJUIDataBag.Instance.IsRefreshBagPosition = false;
            }
        }

        /// <summary>
        /// A bag change (use, sell, gain) refreshes the cells and the clicked item's count.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            // A batch without an OPBagChangeNotice leaves the bag data and panel untouched.
            if (playerMe == null || !changeParams.Exists(p => p is LJDtPlayerMe.OPBagChangeNotice))
            {
                return;
            }
            LJUIDataBag bagData = LJUIDataBag.Instance;
            bagData.bag = playerMe.BagItems;
            ClickItemInfo clicked = bagData.curClickItem;
            // The clicked item is re-read by ItemId. If it has left the bag, the old object is
            // kept with Number set to 0. For example, selling all 5 of an item makes totalCount 0
            // instead of leaving it at 5.
            if (clicked.curClickItem != null)
            {
                LJDtBagItem now = playerMe.GetBagItem(clicked.curClickItem.ItemId);
                clicked.curClickItem = now ?? clicked.curClickItem;
                if (now == null)
                {
                    clicked.curClickItem.Number = 0;
                }
                clicked.totalCount = clicked.curClickItem.Number;
            }
            bagData.IsDataChange = true;
            Panel.SetData(bagData);
            // The optional callback runs after the panel refill and receives the same shared data.
            if (bagData.OnItemChangeCB != null)
            {
                bagData.OnItemChangeCB(bagData);
            }
        }

        private void OnItemClick()
        {
            LJUIDataBag bagData = LJUIDataBag.Instance;
            // The first bag entry with clickItemId wins; an id not in the bag ignores the click.
            LJDtBagItem item = bagData.bag.Find(b => b.ItemId == bagData.clickItemId);
            if (item == null)
            {
                return;
            }
            // A new ClickItemInfo replaces the old one, so totalCount starts at the item's count
            // at click time.
            ClickItemInfo info = new ClickItemInfo();
            info.curClickItem = item;
            info.totalCount = item.Number;
            bagData.curClickItem = info;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            // IsCloseAuto makes a tap outside the info panel send its logic PanelAutoHide.
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIBagInfo, arg));
        }
    }
}
