/*
 * Drives the bag item info panel: it shows config data for the clicked bag item, reacts to bag
 * changes, and routes the detail, sell and use buttons to other panels or to bag operations.
 * Initial hooks panel messages, the bag data's item-change callback and a change handler on the
 * player data. Showing the panel queries player data into _playerMe and requests config for the
 * item in LJUIDataBag.Instance.curClickItem. OnGetItemInfo stores the config row on that entry and
 * then passes the whole bag data to the panel. cacheItemId records which item was last requested,
 * so repeated updates for the same item are skipped.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicItemInfo : LJUILogic
    {
        /// <summary>
        /// Panel is cast to its concrete type once in Initial, so later SetData calls can reach it.
        /// </summary>
        private LJUIPanelItemInfo infoPanel;
        /// <summary>
        /// ItemId of the item whose config was last requested. UpdateBagInfo and OnBagInfoChange
        /// compare against it to tell whether the clicked item changed.
        /// </summary>
        private int cacheItemId;
        /// <summary>
        /// Player data received through OnDataQuery after PanelShow. OnUseBtnClick reads its Level
        /// for the shop goods level check.
        /// </summary>
        private LJDtPlayerMe _playerMe;
        public LJUILogicItemInfo(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                infoPanel = (LJUIPanelItemInfo)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // Item changes reported by the shared bag data rerun UpdateBagInfo through this
                // callback.
                LJUIDataBag.Instance.OnItemChangeCB =
                    OnItemChangeCB;

                // This handler is registered once here and removed only on PanelDestory, so bag
                // and box notices reach OnBagInfoChange even while the panel is hidden.
                LJGame.Instance.SendMessage(this,
                            MsgTarget.Data,
                            new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,
                                OnBagInfoChange));
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                var message = (LJUIDefine.PanelBaseMessage)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    // The reply arrives in OnDataQuery, which stores the player data for the level
                    // check in OnUseBtnClick.
                    LJGame.Instance.SendMessage(this,
                        MsgTarget.Data,
                        new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                        OnDataQuery,
                            new LJDtQueryParam[]
                            {
                                 new LJDtPlayer.QPBase(), // 假如需要Player的所有数据,不发这个参数，则只会查询出Role的数据，而Player数据不会查询
                                 new LJDtPlayerMe.QPBag(), 
                            }));
                    // This runs right after the query is sent, without waiting for its reply, and
                    // it requests item config rather than player data.
                    UpdateBagInfo();
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    OnAutoClose();

                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    // Undoes the registration made in Initial, so the destroyed panel's logic
                    // stops receiving player data changes.
                    LJGame.Instance.SendMessage(this,
                            MsgTarget.Data,
                            new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe,
                                OnBagInfoChange));
                }
            }
            else if (obj is string)
            {
                string message = (string)obj;

                // Strings that match none of these names are ignored, and the create button event
                // leads to using the item.
                if (message.CompareTo("DetailBtnClickEvent") == 0)
                {
                    OnDetailBtnClick();
                }
                else if (message.CompareTo("SellBtnClickEvent") == 0)
                {
                    OnSellBtnClick();
                }
                else if (message.CompareTo("CreateBtnClickEvent") == 0)
                {
                    OnUseBtnClick();
                }
            }
        }

        private void OnAutoClose()
        {
            // An auto-hide is turned into an explicit hide of the bag info UI by its id.
            LJGame.Instance.SendMessage(this,
                        MsgTarget.UI,
                        new LJMsgUIHide(LJUIGlobal.IdUIBagInfo));
        }

        /// <summary>
        /// The argument is ignored, and any item change just re-checks the clicked item.
        /// </summary>
        public void OnItemChangeCB(object obj)
        {
            UpdateBagInfo();
        }

        void UpdateBagInfo()
        {
            var unit = LJUIDataBag.Instance.curClickItem;
            // With no clicked item (a fresh ClickItemInfo holds none) this returns before it is
            // dereferenced.
            if (unit == null || unit.curClickItem == null)
            {
                return;
            }
            // With the same ItemId as last time, nothing is requested or redrawn. Reopening the
            // panel for the same item therefore leaves it showing what OnGetItemInfo last set.
            if (cacheItemId == unit.curClickItem.ItemId)
            {//如果id没变就不修改
                return;
            }
            else
            {
                // The id is cached before the query is sent, so the cache follows the request
                // rather than the reply.
                cacheItemId = unit.curClickItem.ItemId;
                if (unit != null)
                {
                    // Equipment config is queried from a separate data set from other items. The
                    // query id chosen here must match the config type that OnGetItemInfo casts to
                    // for the same ResType.
                    if (unit.curClickItem.ResType == LJItemTypeEnum.Equip)
                    {
                        LJGame.Instance.SendMessage(this,
                                 MsgTarget.Data,
                                 new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment,
                                                  OnGetItemInfo,
                                                  new LJDtQueryParam[]
                                 {
                                  new LJData.QPAll()
                                 })
                        );
                    }
                    else
                    {
                        LJGame.Instance.SendMessage(this,
                               MsgTarget.Data,
                               new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem,
                                                OnGetItemInfo,
                                                new LJDtQueryParam[]
                               {
                                  new LJData.QPAll()
                               })
                      );
                    }
                }
            }
        }

        /// <summary>
        /// The data layer calls this on each change to the player data, passing the operations that
        /// changed it. Bag notices refresh or close this panel, and box draw notices open the box
        /// reward UI.
        /// </summary>
        private void OnBagInfoChange(LJData data,
            List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                int count = changeParams.Count;
                for (int i = 0; i < count; i++)
                {
                    var curParam = changeParams[i];
                    if (curParam is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        // The panel refreshes only when the clicked item is still the one loaded
                        // and its Number is nonzero. For example, a bag change that leaves Number
                        // at 0 hides the info panel instead.
                        if (cacheItemId == LJUIDataBag.Instance.curClickItem.curClickItem.ItemId &&
                            LJUIDataBag.Instance.curClickItem.curClickItem.Number != 0)
                        {
                            infoPanel.SetData(LJUIDataBag.Instance);
                        }
                        else
                        {
                            LJGame.Instance.SendMessage(this,
                        MsgTarget.UI,
                       new LJMsgUIHide(LJUIGlobal.IdUIBagInfo));
                        }
                    }
                    else if (curParam is LJDtPlayerMe.OPBoxActivityDrawNotice)
                    {
                        LJDtPlayerMe.OPBoxActivityDrawNotice left;
                        left = curParam as LJDtPlayerMe.OPBoxActivityDrawNotice;
                        // The draw result is copied into LJUIDataBox so the box reward UI shown
                        // below can read it.
                        LJUIDataBox.Instance.CurDrawBox = left.LastBoxType;
                        LJUIDataBox.Instance.CurDrawCount = (byte)left.Goods.Count;
                        List<LJDtBox.LJGoodsInfo> info = left.Goods;
                        // A new list is made each time, so goods from an earlier draw are dropped
                        // rather than appended.
                        LJUIDataBox.Instance.BoxeItems = new List<BoxItemUIData>();
                        foreach (var goodsInfo in info)
                        {
                            var boxItem = new BoxItemUIData();
                            boxItem.DropType = goodsInfo.TypeEnum;
                            // This is overwritten for each entry, so after the loop it holds the
                            // Id of the last goods entry.
                            LJUIDataBox.Instance.PickUpIndex = goodsInfo.Id;
                            boxItem.Id = goodsInfo.Id;
                            boxItem.Num = goodsInfo.Num;
                            LJUIDataBox.Instance.BoxeItems.Add(boxItem);
                        }
                        // Only a one-item draw sets these flags; with more goods they keep
                        // whatever values they had.
                        if (LJUIDataBox.Instance.CurDrawCount == 1)
                        {
                            LJUIDataBoxUI.Instance.IsPickOne = true;
                            LJUIDataBoxUI.Instance.IsPickUpSuccess = true;
                        }
                        LJUIDataBox.Instance.ActivityBoxID = left.ActivityBoxID;

                        LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                        // The reward UI is shown with IsModel set and IsCloseAuto cleared, unlike
                        // the sell and detail panels, which set both.
                        arg.IsModel = true;
                        arg.IsCloseAuto = false;
                        LJGame.Instance.SendMessage(this,
                           MsgTarget.UI,
                           new LJMsgUIShow(LJUIGlobal.IdUIBoxGet, arg));
                    }
                }
            }


        }

        /// <summary>
        /// Handles the reply to the config query from UpdateBagInfo. It picks the equip or item
        /// table by the clicked item's ResType, looks up the row by ItemId and stores it on the bag
        /// entry. If the data cast fails, tab stays unchanged; if the row cast fails, tab becomes
        /// null. The panel is redrawn in every case.
        /// </summary>
        void OnGetItemInfo(LJData data)
        {
            var unit = LJUIDataBag.Instance.curClickItem;
            if (unit != null)
            {
                if (unit.curClickItem.ResType == LJItemTypeEnum.Equip)
                {
                    var equipCfg = data as LJDtEquipCfg;
                    if (equipCfg != null)
                    {
                        var tab = equipCfg.GetTab(unit.curClickItem.ItemId) as LJDtEquipTab;
                        unit.tab = tab;
                    }
                }
                else
                {
                    var pItemCfg = data as LJDtPItemCfg;
                    if (pItemCfg != null)
                    {
                        var tab = pItemCfg.GetTab(unit.curClickItem.ItemId) as LJDtPItemTab;
                        unit.tab = tab;
                    }
                }
            }
            infoPanel.SetData(LJUIDataBag.Instance);
        }

        /// <summary>
        /// The sale itself is not sent here; this only opens the sell UI.
        /// </summary>
        void OnSellBtnClick()
        {
            //显示出售panel
            LJMsgUIShow.MsgArg showArg = new LJMsgUIShow.MsgArg();
            showArg.IsModel = true;
            showArg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this,
                                    MsgTarget.UI,
                                    new LJMsgUIShow(LJUIGlobal.IdUIBagSell,
                                    showArg));
        }

        void OnDetailBtnClick()
        {
            LJMsgUIShow.MsgArg showArg = new LJMsgUIShow.MsgArg();
            showArg.IsModel = true;
            showArg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this,
              MsgTarget.UI,
              new LJMsgUIShow(LJUIGlobal.IdUIBagItemDetail,
              showArg));
            //弹出详细界面
        }

        /// <summary>
        /// The action depends on the clicked item's ResType, and types not handled below do
        /// nothing.
        /// </summary>
        private void OnUseBtnClick()
        {
            var unit = LJUIDataBag.Instance.curClickItem.curClickItem;
            if (unit.ResType == LJItemTypeEnum.CharExp ||
                unit.ResType == LJItemTypeEnum.HeroExp)
            {
                LJMsgUIShow.MsgArg showArg = new LJMsgUIShow.MsgArg();
                showArg.IsModel = true;
                showArg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this,
              MsgTarget.UI,
              new LJMsgUIShow(LJUIGlobal.IdUIUseBagItem, showArg));
            }
            else if (unit.ResType == LJItemTypeEnum.ShopGoods)
            {
                var tab = LJUIUtils.Instance.GetItemCfg();
                if (tab != null)
                {
                    var shopGoods = tab.GetTab(unit.ItemId) as LJDtPItemTab;
                    // Use is blocked when the player's level is below the row's Level. For
                    // example, level 9 against a required 10 shows the error and sends nothing.
                    // Without a config table or row, the check is skipped and the item is used.
                    if (shopGoods != null && _playerMe.Level < shopGoods.Level)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.Error_MallGoodLevelLimit,
                            string.Empty);
                        return;
                    }
                }

                LJDtPlayerMe.OPUseBagItem use = new LJDtPlayerMe.OPUseBagItem();
                // ItemId is narrowed to ushort for the operation, and one unit is used per click.
                use.ItemId =(ushort) unit.ItemId;
                use.Count = 1;
                LJGame.Instance.SendMessage(this,
                                    MsgTarget.Data,
                                    new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,
                                    use));
            }
            else if (unit.ResType == LJItemTypeEnum.ItemBox)
            {
                LJUIDataBag.Instance.ClickByBag = true;
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBagMallBox,
                true, true, false);
            }
            else if (unit.ResType == LJItemTypeEnum.Other)
            {
                LJMsgUIShow.MsgArg showArg = new LJMsgUIShow.MsgArg();
                showArg.IsModel = true;
                showArg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this,
              MsgTarget.UI,
              new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, showArg));
            }
        }

        /// <summary>
        /// The player data is kept only when the reply is LJDtPlayerMe; other replies leave
        /// _playerMe as it was.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }
        }
    }
}
