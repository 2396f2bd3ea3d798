/*
 * Shows an alliance-battle shop panel with two tabs: an alliance tab listing every unlocked shop
 * item priced in alliance honour, and a personal tab listing the items the player holds a nonzero
 * count of, priced in honour. SetData sends five data queries. OnDataQuery caches each answer by
 * type and calls FillData once all five are present. FillData rebuilds the scroll list as rows of
 * two items each. Tapping an item fills a shared singleton with purchase details and either opens
 * the buy dialog or raises OnClickItem. Destroy removes the player change handler that GetData
 * registered, unless destruction is deferred while the scale animation is unfinished.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Math = System.Math;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 联盟战商店界面
    /// </summary>
    public class LJUIPanelAllianceBattleShop : LJUIPanel
    {
        /// <summary>
        /// Event names raised through SendMessage for whatever listens to this panel.
        /// </summary>
        public const string OnClickAllianceDonate = "OnClickAllianceDonate";
        public const string OnClickPersonalShop = "OnClickPersonalShop";
        public const string OnClickAllianceShop = "OnClickAllianceShop";
        public const string OnClickItem = "OnClickItem";
        /// <summary>
        /// Template name given to the scroll list; each row is then found by appending its index,
        /// giving "Item0", "Item1" and so on.
        /// </summary>
        private const string ItemName = "Item";

        public LJUIPanelAllianceBattleShop(int id) : base(id)
        {
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        public override void IntialValues()
        {
            // Binds widgets by their names in the hierarchy and wires each one's handler. The
            // alliance toggle is switched on here to match IsInAllianceShop, which starts as true.
            Honour = this.FindWidget_Quick<LJUILabel>("LJUILabelJewel1");
            AllianceHonour = this.FindWidget_Quick<LJUILabel>("LJUILabelJewel2");
            CloseBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonClose");
            AllianceShop = this.FindWidget_Quick<LJUIToggleButton>("1LJUIToggleSelect"); AllianceShop.SetToggleState(true);
            PersonalShop = this.FindWidget_Quick <LJUIToggleButton>("2LJUIToggleSelect"); 
            AllianceDonate = this.FindWidget_Quick<LJUIButton>("LJUIButtonRefresh");
            _scrollist = this.FindWidget_Quick<LJUIScrollist>("ScrollPanel");
            GetHonour = this.FindWidget<LJUIButton>("LJUIButtonJewel1");
            GetAllianceHonour = this.FindWidget<LJUIButton>("LJUIButtonJewel2");
            // HowToGet compares against these exact userData strings, spelling included, to choose
            // the tip; both places must change together.
            GetHonour.userData = "HonourDevote";
            GetAllianceHonour.userData = "AllinaceHonourDevote";
            RuleInfo = this.FindWidget<LJUIButton>("LJUIButtonState");
            RuleInfo.AddMsgHandler(this.Rule);
            GetHonour.AddMsgHandler(this.HowToGet);
            GetAllianceHonour.AddMsgHandler(this.HowToGet);
            CloseBtn.AddMsgHandler(this.Close);
            AllianceDonate.AddMsgHandler(this.AllianceDonateOpen);
            AllianceShop.AddMsgHandler(this.AllianceShopOpen);
            PersonalShop.AddMsgHandler(this.PersonalShopOpen);
        }

        public override bool SetData(LJUIData data)
        {
            // Queries are sent before the base call; their results arrive later through
            // OnDataQuery.
            GetData();
            return base.SetData(data);
        }

        private void GetData()
        {
            // The battle query asks for a refresh. Each query answers through OnDataQuery, and no
            // order is assumed because FillData waits for all five caches.
            LJDtAllianceBattle.QPAllianceBattleNum Query = new LJDtAllianceBattle.QPAllianceBattleNum();
            Query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle,
                OnDataQuery, Query));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
         new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                 new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                  new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            // This change handler must be removed again in Destroy through the matching
            // LJMsgDtDelChangeHandler.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                  new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                 new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
        }
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Only honour changes on the player update a label here. The text is read from the
            // cached _playerme, not from the data argument, and the alliance honour label is left
            // untouched.
            LJDtPlayerMe player = data as LJDtPlayerMe;
            if (player != null)
            {
                foreach (var v in changeParams)
                {
                    if (v is LJDtPlayer.OpMoney)
                    {
                        var op = v as LJDtPlayer.OpMoney;
                        if (op.ChangeMoney != null)
                        {
                            foreach (var keypair in op.ChangeMoney)
                            {
                                // Money keys arrive as strings and are parsed before being
                                // compared with the enum value; int.Parse throws on a key that is
                                // not numeric.
                                if (int.Parse(keypair.Key) == (int)LJMoneyTypeEnum.Honour)
                                {
                                    Honour.SetText(_playerme.Honour.ToString());
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each response is cached by its runtime type, and a null response is ignored. Because the
        /// gate below is checked on every response, any response that arrives after all five are
        /// cached also rebuilds the list.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtEquipCfg)
                {
                    _AllianceHonourCfg = data as LJDtEquipCfg;
                }
                if (data is LJDtAllianceBattle)
                {
                    _alliancebattle = data as LJDtAllianceBattle;
                }
                if (data is LJDtPlayerMe)
                {
                    _playerme = data as LJDtPlayerMe;
                }
                else if (data is LJDtPItemCfg)
                {
                    _ItemCfg = data as LJDtPItemCfg;
                }
                if (data is LJDtAlliance)
                {
                    _alliance = data as LJDtAlliance;
                }
                // Rendering waits until the alliance, player, equipment config, battle data and
                // item config are all cached.
                if (_alliance != null && _playerme != null && _AllianceHonourCfg != null && _alliancebattle != null && _ItemCfg != null)
                {
                    FillData();
                }
            }
        }
        public override void SwitchTop()
        {
            // When the panel is back on top, both currency labels are refreshed. Only the personal
            // tab is rebuilt, because its rows are filtered by the purchase counts in
            // PlayerShopItems, which the alliance tab does not display. This needs _alliance and
            // _playerme to be cached already.
            base.SwitchTop();
            AllianceHonour.SetText(_alliance.AllinanceHonour.ToString());
            Honour.SetText(_playerme.Honour.ToString());
            if (!IsInAllianceShop)
            {
                FillData();
            }
        }
        public void FillData()
        {
            // Every call tears down the previous rows and rebuilds the list from the current tab's
            // data.
            Honour.SetText(_playerme.Honour.ToString());
            AllianceHonour.SetText(_alliance.AllinanceHonour.ToString());
            // Old rows are released first so their image widgets are destroyed before the scroll
            // list clears its items.
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].Destory();
                ItemList[i] = null;
            }
            ItemList.Clear();
            _scrollist.ClearItem();
            _scrollist.ResetPosition();
            int count = 0;
            List<LJWorldItemInfo> datalong = new List<LJWorldItemInfo>();
            if (IsInAllianceShop)
            {
                // Alliance tab: every unlocked item, with two items per row. For example, 5 items
                // gives Ceiling(2.5) = 3 rows, and the last row holds one item.
                count = (int)Math.Ceiling(_alliancebattle.ShopUnLockItems.Count / 2f);
                foreach (KeyValuePair<string, LJWorldItemInfo> kvp in _alliancebattle.ShopUnLockItems)
                {
                    datalong.Add(kvp.Value);
                }
            }
            else
            {
                // Personal tab: only entries with a nonzero count are kept, each looked up in
                // ShopUnLockItems under the same key. Every such key must exist there, because the
                // dictionary indexer throws on a missing key.
                if (_alliancebattle.PlayerShopItems != null)
                {
                    count = (int)Math.Ceiling(_alliancebattle.PlayerShopItems.Count / 2f);
                    foreach (KeyValuePair<string, int> kvp in _alliancebattle.PlayerShopItems)
                    {
                        if (kvp.Value != 0)
                        {
                            datalong.Add(_alliancebattle.ShopUnLockItems[kvp.Key]);
                        }
                    }
                }
                // The row count is taken again from the filtered list, replacing the earlier
                // value. For example, 4 entries with one zero count gives 3 items and Ceiling(1.5)
                // = 2 rows.
                count = (int)Math.Ceiling(datalong.Count / 2f);
            }
            _scrollist.CreateItems(count, ItemName);
            for (int i = 0; i < count; i++)
            {
                Item item1 = new Item();
                ItemData idata = new ItemData();
                string name1 = ItemName + i;
                // The row's GameObject is found under the panel's own transform by the row name
                // and is later used for positioning.
                item1.ItemBody = FindChild(name1, cachedTransform).gameObject;
                item1.ItemBtn1 = _scrollist.FindWidget<LJUIButton>(name1, "LJUIButtonSelectGoods1");
                item1.ItemCost1 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelPrice1");
                item1.ItemIcon1 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageEquipIcon1");
                item1.ItemName1 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelEquipName1");
                item1.ItemSum1 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelEquipSum1");
                item1.ItemSide1 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageEquipSide1");
                item1.CoinImage1 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageCoin1");
                item1.ItemBtn2 = _scrollist.FindWidget<LJUIButton>(name1, "LJUIButtonSelectGoods2");
                item1.ItemCost2 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelPrice2");
                item1.ItemIcon2 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageEquipIcon2");
                item1.ItemName2 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelEquipName2");
                item1.ItemSum2 = _scrollist.FindWidget<LJUILabel>(name1, "LJUILabelEquipSum2");
                item1.ItemSide2 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageEquipSide2");
                item1.CoinImage2 = _scrollist.FindWidget<LJUIImage>(name1, "LJUIImageCoin2");
                // Both slot buttons go to BuyItem, which reads the button's userData as a key into
                // ShopUnLockItems and PlayerShopItems. Those dictionaries are therefore expected
                // to be keyed by the item id as a string.
                item1.ItemBtn1.AddMsgHandler(this.BuyItem);
                item1.ItemBtn2.AddMsgHandler(this.BuyItem);
                item1.ItemBtn1.userData = datalong[i * 2].ItemId.ToString();
                idata.ItemData1 = datalong[i * 2];
                // The purchase count and the presence flag come from PlayerShopItems. A missing
                // key leaves the count at 0 and the flag false.
                if (_alliancebattle.PlayerShopItems != null)
                {
                    if (_alliancebattle.PlayerShopItems.ContainsKey(datalong[i * 2].ItemId.ToString()))
                    {
                        idata.item1num = _alliancebattle.PlayerShopItems[datalong[i * 2].ItemId.ToString()];
                        idata.hasitem1 = true;
                    }
                }
                // A second slot exists only when the odd index is in range. For example, with 3
                // items, row 1 gets index 2 and finds no index 3, so NoItem2 hides its right-hand
                // slot.
                if (datalong.Count > i * 2 + 1)
                {
                    item1.ItemBtn2.userData = datalong[i * 2 + 1].ItemId.ToString();
                    idata.ItemData2 = datalong[i * 2 + 1];
                    if (_alliancebattle.PlayerShopItems != null)
                    {
                        if (_alliancebattle.PlayerShopItems.ContainsKey(datalong[i * 2 + 1].ItemId.ToString()))
                        {
                            idata.item2num = _alliancebattle.PlayerShopItems[datalong[i * 2 + 1].ItemId.ToString()];
                            idata.hasitem2 = true;
                        }
                    }
                }
                else
                {
                    item1.NoItem2();
                }
                item1.FillData(idata, IsInAllianceShop);
                ItemList.Add(item1);
                // After each row is added, all rows are placed again in a chain, each one 290
                // units to the right of the one before. The final layout puts row j at row 0's x
                // plus 290 × j.
                for (int j = 1; j < ItemList.Count; j++)
                {
                    Vector3 pos = ItemList[j - 1].ItemBody.transform.localPosition;
                    pos.x = pos.x + 290f;
                    ItemList[j].ItemBody.transform.localPosition = pos;
                }
            }
        }
        public void AllianceShopOpen(object data)
        {
            // Switching tabs sets the mode before rebuilding, because FillData reads
            // IsInAllianceShop.
            IsInAllianceShop = true;
            FillData();
        }
        public void PersonalShopOpen(object data)
        {
            IsInAllianceShop = false;
            FillData();
        }
        public void AllianceDonateOpen(object data)
        {
            // The donate button only raises the event; the listener decides what opens.
            SendMessage(OnClickAllianceDonate);
        }
        /// <summary>
        /// 购买验证
        /// </summary>
        public void BuyItem(object data)
        {
            // The clicked button arrives as data, and its userData holds the item key. The same
            // ItemId is looked up in both the equipment and the item config. The equipment entry
            // wins when it exists; otherwise itemInfo supplies the id, name and description and
            // must be non-null.
            var control = data as LJUIButton;
            string ItemId = control.userData;
            var sItemname = string.Empty;
            var sItemDesc = string.Empty;
            int sItemItemId = 0;
            LJDtEquipTab equipInfo = _AllianceHonourCfg.GetTab(_alliancebattle.ShopUnLockItems[ItemId].ItemId) as LJDtEquipTab;
            LJDtPItemTab itemInfo = _ItemCfg.GetTab(_alliancebattle.ShopUnLockItems[ItemId].ItemId) as LJDtPItemTab;
            if (equipInfo != null)
            {
                sItemItemId = equipInfo.Id;
                sItemname = equipInfo.Name;
                sItemDesc = equipInfo.Desc;
            }
            else
            {
                sItemItemId = itemInfo.Id;
                sItemname = itemInfo.Name;
                sItemDesc = itemInfo.Desc;
            }
            // Personal tab: fills the shop singleton for one unit priced in honour, with no
            // discount or VIP level, and passes the held count from PlayerShopItems. It then opens
            // the buy dialog as modal and auto-closing. The fields must be set before the show
            // message is sent.
            if (!IsInAllianceShop)
            {
                LJUIDataShop.Instance.BuyShopItemId = sItemItemId;
                LJUIDataShop.Instance.Buyitemname = sItemname;
                LJUIDataShop.Instance.BuyShopItemCount = 1;
                LJUIDataShop.Instance.BuyShopItemCostType = (int)LJMoneyTypeEnum.Honour;
                LJUIDataShop.Instance.BuyShopItemCostValue = _alliancebattle.ShopUnLockItems[ItemId].Honour;
                LJUIDataShop.Instance.BuyShopItemDiscount = 0f;
                LJUIDataShop.Instance.BuyShopItemVipBuyLevel = 0;
                LJUIDataShop.Instance.AllianceShop = true;
                LJUIDataShop.Instance.keepAllianceCount = _alliancebattle.PlayerShopItems[ItemId];
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI,
                 new LJMsgUIShow(LJUIGlobal.IdUIShopBuy, arg));
            }
            else
            {
                // Alliance tab: members whose vocation is Leaguer only see the job error. Other
                // vocations fill the mall singleton and raise OnClickItem.
                if (_alliance.GetMyVocation() == LJAllianceJobType.Leaguer)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_BATTLE_SHOP_JOB_ERR);
                }
                else
                {
                    LJUIDataMall.Instance.ItemId = sItemItemId;
                    LJUIDataMall.Instance.ItemType = (int)_alliancebattle.ShopUnLockItems[control.userData].ItemType;
                    LJUIDataMall.Instance.BuyGoodsId = sItemItemId;
                    // The bought count falls back to 0 when PlayerShopItems is null or has no
                    // entry for this key.
                    if (_alliancebattle.PlayerShopItems!=null&& _alliancebattle.PlayerShopItems.ContainsKey(control.userData))
                    {
                        LJUIDataMall.Instance.AlreadyBuyNum = _alliancebattle.PlayerShopItems[control.userData];
                    }
                    else
                    {
                        LJUIDataMall.Instance.AlreadyBuyNum = 0;
                    }
                    // On this path IsInAllianceShop is true, so the alliance-honour cost type and
                    // price are the ones set.
                    if (IsInAllianceShop)
                    {
                        LJUIDataMall.Instance.BuyCostType = (int)LJMoneyTypeEnum.AllianceHonour;
                    }
                    else
                    {
                        LJUIDataMall.Instance.BuyCostType = (int)LJMoneyTypeEnum.Honour;
                    }
                    if (IsInAllianceShop)
                    {
                        LJUIDataMall.Instance.BuyCostValue = _alliancebattle.ShopUnLockItems[control.userData].AllianceHonour;
                    }
                    else
                    {
                        LJUIDataMall.Instance.BuyCostValue = _alliancebattle.ShopUnLockItems[control.userData].Honour;
                    }
                    LJUIDataMall.Instance.BuyIconId = _alliancebattle.ShopUnLockItems[control.userData].ItemIconId;
                    LJUIDataMall.Instance.BuyQuality = _alliancebattle.ShopUnLockItems[control.userData].ItemQuality;
                    LJUIDataMall.Instance.BuyName = sItemname;
                    LJUIDataMall.Instance.BuyDesc = sItemDesc;
                    LJUIDataMall.Instance.BuyAllianceHonour = true;
                    // The alliance's current honour is copied into the battle UI singleton along
                    // with the mall fields.
                    LJUIDataAllianceBattle.Instance.AllianceHonour = _alliance.AllinanceHonour;
                    SendMessage(OnClickItem);
                }
            }



        }
        /// <summary>
        /// 规则
        /// </summary>
        public void Rule(object data)
        {
            // The tip type must be set before the show message so the tips page knows to display
            // the shop rule text; the page opens as modal and auto-closing.
            LJUIDataSign.Instance.wordsTipsType = Data.WordsTipsType.AllianceBattleShopRule;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI,
             new LJMsgUIShow(LJUIGlobal.IdUISignTips, arg));
        }
        public void Close(object data)
        {
            // Raises the close event defined on the base panel; closing itself is left to the
            // listener.
            SendMessage(CloseBtnClickEvent);
        }
        public override void Destroy()
        {
            // Widget and row references are released first.
            Honour = null;
            AllianceHonour = null;
            CloseBtn = null;
            AllianceDonate = null;
            PersonalShop = null;
            AllianceShop = null;
            _allianceBattle = null;
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].Destory();
                ItemList[i] = null;
            }
            ItemList.Clear();
            _scrollist.ClearItem();
            // If the scale animation has not finished, only delayDestroy is set, and the method
            // returns before removing the change handler and before base cleanup. On a repeat call
            // the loops above do nothing, because the list is already empty.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Pairs with the registration in GetData, so the panel stops receiving player changes.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
        new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            base.Destroy();
        }


        public void HowToGet(object data)
        {
            // Toggles the tips page for the tapped currency button. The anchor and key depend on
            // the button's userData, and any other value returns with nothing changed except
            // showAllianceTipKey.
            var control = data as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = control.userData;
            byte eventPageId;
            if (control.userData == "HonourDevote")
            {
                // For honour, the tip is anchored at the world position of the GetAllianceHonour
                // button. For alliance honour it is anchored at the donate button.
                LJUIDataPhysicalTip.Instance.tipsLocation = GetAllianceHonour.cachedTransform.position;
                eventPageId = LJUIGlobal.IdUIPhysicalTips;
            }
            else if (control.userData == "AllinaceHonourDevote")
            {
                LJUIDataPhysicalTip.Instance.tipsLocation = AllianceDonate.cachedTransform.position;
                eventPageId = LJUIGlobal.IdUIPhysicalTips;
            }
            else
            {
                return;
            }
            // Both keys show the alliance coin line and hide the player coin line.
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            // If the shared flag says the tip is shown, the flag is cleared and the page hidden.
            // Otherwise the page is shown as non-modal and not auto-closing, and this code does
            // not set the flag to true.
            if (LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(eventPageId));
            }
            else
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(eventPageId, arg));
            }
        }
        /// <summary>
        /// Display data for one row's two slots. The slot-2 fields keep their defaults when the row
        /// holds one item. The num fields hold the count from PlayerShopItems, and the has flags
        /// record whether that key was present.
        /// </summary>
        public class ItemData
        {
            public LJWorldItemInfo ItemData1;
            public bool hasitem1;
            public int item1num;
            public LJWorldItemInfo ItemData2;
            public bool hasitem2;
            public int item2num;
        }
        /// <summary>
        /// Widget references for one scroll row with two item slots. ItemBody is the row's
        /// GameObject, which the panel moves to lay out rows.
        /// </summary>
        public class Item
        {
            public GameObject ItemBody;


            public LJUIImage ItemIcon1;
            public LJUILabel ItemCost1;
            public LJUILabel ItemName1;
            public LJUILabel ItemSum1;
            public LJUIImage ItemSide1;
            public LJUIImage CoinImage1;

            public LJUIButton ItemBtn1;



            public LJUIImage ItemIcon2;
            public LJUILabel ItemCost2;
            public LJUILabel ItemName2;
            public LJUILabel ItemSum2;


            public LJUIButton ItemBtn2;
            public LJUIImage ItemSide2;
            public LJUIImage CoinImage2;
            public void FillData(ItemData itemdata, bool Isinalliance)
            {
                // Each present slot gets its icon, name and quality frame; slot 2 is skipped when
                // ItemData2 is null.
                ItemIcon1.SetIcon(itemdata.ItemData1.ItemIconId);
                ItemName1.SetTextByKeyWord(itemdata.ItemData1.ItemName);
                // The frame sprite is chosen from the item type together with its quality, which
                // is cast to a byte.
                ItemSide1.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(itemdata.ItemData1.ItemType, (byte)itemdata.ItemData1.ItemQuality));
                if (itemdata.ItemData2 != null)
                {
                    ItemIcon2.SetIcon(itemdata.ItemData2.ItemIconId);
                    ItemName2.SetTextByKeyWord(itemdata.ItemData2.ItemName);
                    ItemSide2.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(itemdata.ItemData2.ItemType, (byte)itemdata.ItemData2.ItemQuality));
                }
                // The personal tab shows the honour coin, the honour price and the held count. The
                // alliance tab shows the alliance-honour coin and price and leaves the count label
                // unchanged.
                if (!Isinalliance)
                {
                    CoinImage1.SetSpriteByName(LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.Honour));
                    ItemCost1.SetText(itemdata.ItemData1.Honour.ToString());
                    ItemSum1.SetText(itemdata.item1num.ToString());
                    if (itemdata.ItemData2 != null)
                    {
                        CoinImage2.SetSpriteByName(LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.Honour));
                        ItemCost2.SetText(itemdata.ItemData2.Honour.ToString());
                        ItemSum2.SetText(itemdata.item2num.ToString());
                    }
                }
                else
                {
                    CoinImage1.SetSpriteByName(LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.AllianceHonour));
                    if (itemdata.hasitem1)
                    {
                        ItemCost1.SetText(itemdata.ItemData1.AllianceHonour.ToString());
                    }
                    else
                    {
                        ItemCost1.SetText(itemdata.ItemData1.AllianceHonour.ToString());
                    }
                    if (itemdata.ItemData2 != null)
                    {
                        CoinImage2.SetSpriteByName(LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.AllianceHonour));
                        if (itemdata.hasitem2)
                        {
                            ItemCost2.SetText(itemdata.ItemData2.AllianceHonour.ToString());
                        }
                        else
                        {
                            ItemCost2.SetText(itemdata.ItemData2.AllianceHonour.ToString());
                        }
                    }
                }
            }
            public void NoItem2()
            {
                // Hides every slot-2 widget, the button included, so an empty slot shows nothing
                // and cannot be tapped.
                ItemIcon2.Visible = false;
                ItemCost2.Visible = false;
                ItemName2.Visible = false;
                ItemSum2.Visible = false;
                ItemBtn2.Visible = false;
                ItemSide2.Visible = false;
                CoinImage2.Visible = false;
            }
            public void Destory()
            {
                // Only the icon and coin images are destroyed; labels and buttons are just
                // dereferenced. ItemBody is left alone, and the panel's _scrollist.ClearItem call
                // follows this cleanup.
                if (ItemIcon1 != null)
                {
                    ItemIcon1.Destroy();
                    ItemIcon1 = null;
                }
                ItemCost1 = null;
                ItemName1 = null;
                ItemSum1 = null;
                if (CoinImage1 != null)
                {
                    CoinImage1.Destroy();
                    CoinImage1 = null;
                }
                ItemBtn2 = null;
                if (ItemIcon2 != null)
                {
                    ItemIcon2.Destroy();
                    ItemIcon2 = null;
                }
                ItemCost2 = null;
                ItemName2 = null;
                ItemSum2 = null;
                ItemBtn2 = null;
                if (CoinImage2 != null)
                {
                    CoinImage2.Destroy();
                    CoinImage2 = null;
                }
            }
        }


        /// <summary>
        /// Cached query results. Each stays null until its OnDataQuery response arrives, and
        /// FillData needs all five.
        /// </summary>
        LJDtAllianceBattle _alliancebattle;
        LJDtAlliance _alliance;
        LJDtPlayerMe _playerme;
        /// <summary>
        /// Holds the equipment config, which BuyItem searches first for an item's name, description
        /// and id.
        /// </summary>
        LJDtEquipCfg _AllianceHonourCfg;
        LJDtPItemCfg _ItemCfg;
        /// <summary>
        /// Rows currently shown; FillData rebuilds this list and Destroy empties it.
        /// </summary>
        List<Item> ItemList = new List<Item>();
        LJUIButton RuleInfo;
        LJUILabel Honour;
        LJUILabel AllianceHonour;
        LJUIButton CloseBtn;
        LJUIButton AllianceDonate;
        LJUIToggleButton PersonalShop;
        LJUIToggleButton AllianceShop;
        LJUIScrollist _scrollist;
        /// <summary>
        /// Current tab. It starts true to match the alliance toggle switched on in IntialValues.
        /// </summary>
        bool IsInAllianceShop = true;
        LJUIButton GetHonour;
        LJUIButton GetAllianceHonour;
        LJUIDataAllianceBattle _allianceBattle;
    }
}
