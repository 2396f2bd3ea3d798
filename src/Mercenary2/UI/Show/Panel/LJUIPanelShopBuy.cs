/*
 * Shows the details of one shop purchase and sends the buy request when the buy button is pressed.
 * The item, count, price, currency, discount and VIP requirement are read from the LJUIDataShop
 * singleton, so they must be set before the panel is shown. IntialValues binds the widgets and
 * asks for two configuration data sets, and Show asks for player data. Each reply goes to
 * OnDataQuery, which caches it and calls FillData once the item config, equipment config and
 * player data are all present, so the replies can arrive in any order. While the alliance-shop
 * flag is set, change handlers added in Show and removed in Destroy report purchase results and
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Data = Cymevel.Mercenary2.Data;

    public class LJUIPanelShopBuy: LJUIPanel
    {
        #region 常量

        /// <summary>
        /// Event name this panel raises through SendMessage. OnClickBuyBtn raises it after a normal
        /// shop request and also after the not-enough-money messages. It does not raise it after a
        /// VIP rejection or an alliance-shop request, because both return early. For the alliance
        /// shop it is raised later, from OnDataChange or OnCloseRefresh.
        /// </summary>
        public const string BuyBtnEvent = "BuyBtnEvent";

        #endregion

        #region 属性
        private LJUILabel _labelItemName;
        private LJUILabel _labelItemKeepCount;
        private LJUILabel _labelItemInfo1;
        private LJUILabel _labelItemInfo2;
        private LJUILabel _labelItemPrice;

        private LJUIImage _imgItemIcon;
        private LJUIImage _imgItemQuality;
        private LJUIImage _imgCost;
        private LJUIImage _imgFrag1;
        private LJUIImage _imgFrag2;

        private LJUIButton _btnBuy;
        private LJUISound _buySound;
        /// <summary>
        /// Container for the six drop-preview slots. FillData shows it only for ShopGoods items
        /// whose Params hold a drop list, and then hides Item1, the normal single-item layout.
        /// </summary>
        private UnityEngine.GameObject objRandom = null;
        private LJUILabel labelMayBuy = null;
        private UnityEngine.GameObject Item1 = null;

        #endregion

        #region 构造
        public LJUIPanelShopBuy(int id):base(id)
        {
        }

        /// <summary>
        /// Six preview slots: array index 0 to 5 matches widget name suffix 1 to 6. FillData fills
        /// them from the front and skips nothing in between.
        /// </summary>
        private ItemInfo[] itemInfo = new ItemInfo[6];//掉落预览图
        public class ItemInfo
        {
            public LJUIButton itemBtn;
            public LJUIImage itemIcon;
            public LJUIImage itemQuality;
            public LJUIImage itemFrag;
            public LJUILabel itemCount;
        }
        #endregion

        #region 界面初始化

        /// <summary>
        /// Binds the widgets by name, hooks up the buy button and starts the configuration queries.
        /// It must run before Show or FillData, since every later step uses these fields without a
        /// null check.
        /// </summary>
        public override void IntialValues()
        {
            _labelItemName = FindWidget<LJUILabel>("LJUILabelEquipName");
            _labelItemKeepCount = FindWidget<LJUILabel>("LJUILabelEquipNumber");
            _labelItemInfo1 = FindWidget<LJUILabel>("LJUILabelEquipInfo");
            _labelItemInfo2 = FindWidget<LJUILabel>("LJUILabelIntroduce");
            _labelItemPrice = FindWidget<LJUILabel>("LJUILabelBuyNumber");

            _imgItemIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            _imgItemQuality = FindWidget<LJUIImage>("LJUIImageEquipSide");
            _imgCost = FindWidget<LJUIImage>("LJUIImageCoin");
            _imgFrag1 = FindWidget<LJUIImage>("LJUIImageSoulIcon1");
            _imgFrag2 = FindWidget<LJUIImage>("LJUIImageChipIcon");
            
            _btnBuy = FindWidget<LJUIButton>("LJUIButtonBuy");
            _buySound = FindWidget<LJUISound>("LJUIBuySound");
            for (int i = 0; i < 6; i++)
            {
                itemInfo[i] = new ItemInfo();
                itemInfo[i].itemBtn = FindWidget<LJUIButton>("LJUIButtonSelectEquip" + (i + 1));
                itemInfo[i].itemIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon" + (i + 1));
                itemInfo[i].itemQuality = FindWidget<LJUIImage>("LJUIImageEquipSide" + (i + 1));
                // The fragment icon is searched only under its own slot button's transform, so the
                // button for that index has to be found first.
                itemInfo[i].itemFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + (i + 1), itemInfo[i].itemBtn.cachedTransform);
                itemInfo[i].itemCount = FindWidget<LJUILabel>("LJUILabelEquipSum" + (i + 1));
            }
            //随机宝箱订制，姑且就算它合理吧……
            objRandom = FindChild("LJUIRandom", cachedTransform).gameObject;
            labelMayBuy = FindWidget<LJUILabel>("LJUILabelMayBuy");
            Item1 = FindChild("LJUIItem1", cachedTransform).gameObject;
            _btnBuy.AddMsgHandler(OnClickBuyBtn);
            // The hero group starts hidden, and UpdateEquipHeros shows it only when at least one
            // hero can use the equipment.
            equipHeros = FindChild("LJUIImageHeroGroup", cachedTransform);
            if (equipHeros != null)
                equipHeros.gameObject.SetActive(false);

            // Both replies come back through OnDataQuery, which tells them apart by the runtime
            // type of the data object.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(16, OnDataQuery, new Data.LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(12, OnDataQuery, new Data.LJData.QPAll()));
        }
        /// <summary>
        /// Registered only while the alliance-shop flag is set. Each purchase-result operation in
        /// the batch shows a success dialog with count "1", which matches the fixed ItemNum sent by
        /// OnClickBuyBtn, and the item name stored in LJUIDataShop. It then raises BuyBtnEvent.
        /// </summary>
        private void OnDataChange(Data.LJData data, List<Data.LJDtOperationParam> changeParams)
        {
            if (data is Data.LJDtAllianceBattle)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    Data.LJDtOperationParam param = changeParams[i];
                    if (param is Data.LJDtAllianceBattle.OPAllianceBattleShopBuyRes)
                    {
                        string content = LJUIUtils.Instance.GetString("BuySucceed", new string[] { "1", LJUIUtils.Instance.GetString(LJUIDataShop.Instance.Buyitemname) });
                        string sureBtnText = LJUIUtils.Instance.GetString("Yes");
                        LJUIUtils.Instance.ShowUIDialog(content, sureBtnText, string.Empty, DialogStyle.OK, null);
                        SendMessage(BuyBtnEvent);
                    }
                }
            }
        }
        /// <summary>
        /// If base.Show refuses, nothing is queried or registered. The player query carries both a
        /// base and a bag parameter, and the reply reaches OnDataQuery as the LJDtPlayerMe object.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(184, OnDataQuery,
    new Data.LJDtQueryParam[] { new Data.LJDtPlayer.QPBase(), new Data.LJDtPlayerMe.QPBag() }));
            // The same flag check in Destroy removes these handlers. The flag must therefore not
            // change while the panel is open, or the handlers stay registered.
            if (LJUIDataShop.Instance.AllianceShop)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(196, OnDataChange));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(186, OnErrorChange));
            }
            return true;
        }

        /// <summary>
        /// Reacts to every error notice in the batch, not only those caused by a purchase. Each
        /// notice sends one refresh query with Refresh set, and that reply goes to OnCloseRefresh.
        /// </summary>
        void OnErrorChange(Data.LJData data, List<Data.LJDtOperationParam> changeParams)
        {
            if (data is Data.LJDtError)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    Data.LJDtOperationParam param = changeParams[i];
                    if (param is Data.LJDtError.OPErrorNotice)
                    {
                        Data.LJDtError.OPErrorNotice notice = (param as Data.LJDtError.OPErrorNotice);
                        Data.LJDtAllianceBattle.QPAllianceBattleNum p = new Data.LJDtAllianceBattle.QPAllianceBattleNum();
                        p.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(196, OnCloseRefresh, p));
                    }
                }
            }
        }
        /// <summary>
        /// Only raises BuyBtnEvent. The refreshed data passed in is ignored.
        /// </summary>
        public void OnCloseRefresh(Data.LJData data)
        {
            SendMessage(BuyBtnEvent);
        }

        /// <summary>
        /// Until the scale animation has finished, Destroy only sets delayDestroy and returns,
        /// releasing nothing.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // The handlers are removed before the flag is cleared on the next line. Without that
            // order, the check would fail and the handlers would stay registered.
            if (LJUIDataShop.Instance.AllianceShop)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(196, OnDataChange));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(186, OnErrorChange));
            }
            LJUIDataShop.Instance.AllianceShop = false;
            _labelItemName = null;
            _labelItemKeepCount = null;
            _labelItemInfo1 = null;
            _labelItemInfo2 = null;
            _labelItemPrice = null;
            // Only these three images and the hero wrappers are destroyed. Labels, the button, the
            // sound and the fragment and slot widgets are just dropped.
            if (_imgItemIcon != null)
            {
                _imgItemIcon.Destroy();
                _imgItemIcon = null;
            }
            if (_imgItemQuality != null)
            {
                _imgItemQuality.Destroy();
                _imgItemQuality = null;
            }
            if (_imgCost != null)
            {
                _imgCost.Destroy();
                _imgCost = null;
            }
            _btnBuy = null;
            _buySound = null;
            objRandom = null;
            Item1 = null;
            labelMayBuy = null;
            _itemCfg = null;
            _equipCfg = null;
            _playerMe = null;
            moreLabel = null;
            equipHeros = null;
            // This list exists only if UpdateEquipHeros found at least one hero, so it may still
            // be null here.
            if (heroWrapperList != null)
            {
                foreach (MemberWrapper wrapper in heroWrapperList)
                    wrapper.Release();
                heroWrapperList = null;
            }
            base.Destroy();
        }

        #endregion

        #region 界面响应BTN

        private Data.LJDtPItemCfg _itemCfg;
        private Data.LJDtEquipCfg _equipCfg;
        private Data.LJDtPlayerMe _playerMe;
        /// <summary>
        /// Caches each reply by type. Once all three caches are filled, every later reply runs
        /// FillData again, so a refreshed player object updates the owned count.
        /// </summary>
        void OnDataQuery(Data.LJData data)
        {
            if (data is Data.LJDtPItemCfg)
                _itemCfg = data as Data.LJDtPItemCfg;
            if (data is Data.LJDtEquipCfg)
                _equipCfg = data as Data.LJDtEquipCfg;
            if (data is Data.LJDtPlayerMe)
                _playerMe = data as Data.LJDtPlayerMe;

            if (_itemCfg != null && _equipCfg != null && _playerMe != null)
                FillData();
        }

        /// <summary>
        /// 填充购买界面物品信息
        /// </summary>
        UnityEngine.Transform equipHeros;
        private List<Data.LJDtHero> equipHeroList;
        /// <summary>
        /// Three wrappers for the hero icons, created by UpdateEquipHeros and released in Destroy.
        /// </summary>
        public MemberWrapper[] heroWrapperList;
        private LJUILabel moreLabel;
        /// <summary>
        /// Looks the shop item id up as equipment first and then as an item. If both exist, the
        /// item values overwrite name, description, icon, quality and type, while gInfo keeps the
        /// equipment attributes. If neither exists, it returns before touching any widget, so the
        /// previous contents stay on screen.
        /// </summary>
        private void FillData()
        {
            int shopItemId = LJUIDataShop.Instance.BuyShopItemId;
            int itemCount = LJUIDataShop.Instance.BuyShopItemCount;
            int itemCostType = LJUIDataShop.Instance.BuyShopItemCostType;
            int itemCostValue = LJUIDataShop.Instance.BuyShopItemCostValue;
            float discount = LJUIDataShop.Instance.BuyShopItemDiscount;
            int vipLevel = LJUIDataShop.Instance.BuyShopItemVipBuyLevel;

            #region
            string gName = string.Empty;
            string gDesc = string.Empty;
            string gInfo = string.Empty;
            int gIconID = 0;
            int gQuality = 0;
            LJItemTypeEnum gItemType = LJItemTypeEnum.None;
            string gParams = string.Empty ;
            #endregion

            // A level of 0 means no VIP requirement, and the hint is hidden.
            if (vipLevel != 0)
            {
                labelMayBuy.Visible = true;
                labelMayBuy.SetText(LJUIUtils.Instance.GetString("VIPCanBuy", new string[] { vipLevel.ToString() }));
            }
            else
            {
                labelMayBuy.Visible = false;
            }
            Data.LJDtEquipTab equipTab = _equipCfg.GetTab(shopItemId) as Data.LJDtEquipTab;
            if (equipTab != null)
            {
                // Fills the hero group from the heroes that can use this equipment. The false
                // argument is passed through unchanged.
                equipHeroList = LJUIDataHeroList.Instance.getCanEquipEquipment(equipTab.Id, false);
                UpdateEquipHeros();
                gName = equipTab.Name;
                gDesc = equipTab.Desc;
                gIconID = equipTab.IconResId;
                gQuality = equipTab.Quality;
                gItemType = LJItemTypeEnum.Equip;
                string propertyStr = string.Empty;
                // Builds one line per attribute: its localized name, " +" and the value, with
                // newlines between lines but none after the last. For example, two attributes with
                // values 10 and 5.5 give "NameA +10\nNameB +5.5". The enum value is the byte key
                // plus 2000, so key 3 reads as AttrEnum 2003.
                int count = equipTab.AttrTypes.Count;
                int index = 0;
                foreach (KeyValuePair<byte, float> pair in equipTab.AttrTypes)
                {
                    index++;
                    #region
                    Data.AttrEnum atty = (Data.AttrEnum)(pair.Key + 2000);
                    if (index == count)
                    {
                        propertyStr += string.Format("{0}{1}{2}{3}", LJUIUtils.Instance.GetString(atty.ToString()), " +", pair.Value, string.Empty);
                    }
                    else
                    {
                        propertyStr += string.Format("{0}{1}{2}{3}", LJUIUtils.Instance.GetString(atty.ToString()), " +", pair.Value, "\n");
                    }
                    #endregion
                }
                gInfo = propertyStr;
            }

            Data.LJDtPItemTab itemTab = _itemCfg.GetTab(shopItemId) as Data.LJDtPItemTab;
            if (itemTab != null)
            {
                gName = itemTab.Name;
                gDesc = itemTab.Desc;
                gIconID = itemTab.IconResId;
                gQuality = itemTab.Quality;
                gItemType = (LJItemTypeEnum)itemTab.Type;
                //随机宝箱需求
                gParams = itemTab.Params;

            }

            if (equipTab == null && itemTab == null)
                return;
            #region
            UnityEngine.Transform labelItemName = FindChild("LJUIItem1",cachedTransform);
            if (labelItemName!=null)
            {
                // Re-aligns the children of the normal item layout, since the name label's width
                // changes with the text.
                UIUtils.LayoutChild(labelItemName.gameObject);//对齐排列
            }
            #endregion
            int keepItemCount = GetKeepItemCount(shopItemId);
            _labelItemName.SetTextByKeyWord(gName, string.Format(" x {0}", itemCount));
            _labelItemKeepCount.SetText(keepItemCount.ToString());
            float oldPrice = 0f;
            // Shows the paid price followed by the undiscounted price in full-width brackets. For
            // example, cost 80 with discount 0.8 gives 80/0.8 = 100, shown as "80（100）". A
            // discount of 0 or 1 shows only the price, which also avoids dividing by zero.
            if (discount!=1f&&discount!=0f)
            {
                oldPrice = itemCostValue/discount;
                _labelItemPrice.SetText(string.Format("{0}（{1}）", itemCostValue.ToString(), UnityEngine.Mathf.Round(oldPrice).ToString()));
            }
            else
            {
                _labelItemPrice.SetText(itemCostValue.ToString());
            }
            // Both blocks can run. The item block comes second, so when both tables matched, the
            // description goes in the first label and the second label is emptied.
            if (equipTab != null)
            {
                _labelItemInfo1.SetTextByKeyWord(gInfo, string.Empty);
                _labelItemInfo2.SetTextByKeyWord(gDesc, string.Empty);
            }
            if (itemTab != null)
            {
                _labelItemInfo1.SetTextByKeyWord(gDesc, string.Empty);
                _labelItemInfo2.SetText(string.Empty);
            }

            _imgItemIcon.SetIcon(gIconID);
            string qualitySpriteName = LJUIUtils.Instance.GetItemBIconByQuality(gItemType, (byte)gQuality);
            _imgItemQuality.SetSpriteByName(qualitySpriteName);

            string costSpriteName = LJUIUtils.Instance.GetMoneySpriteName((LJMoneyTypeEnum)itemCostType);
            _imgCost.SetSpriteByName(costSpriteName);
            _imgFrag1.Visible = false;
            // The fragment marker shows only for Frag and HeroFrag types. The first fragment image
            // always stays hidden.
            _imgFrag2.Visible = (gItemType == LJItemTypeEnum.Frag || gItemType == LJItemTypeEnum.HeroFrag);

            // All slots and the random-box container are reset and the normal layout shown. This
            // stops a drop list from a previous fill from staying visible.
            for (int i = 0; i < 6; i++)
            {
                itemInfo[i].itemBtn.Visible = false;
            }
            if (objRandom != null)
            {
                objRandom.SetActive(false);
            }
            if (Item1 != null)
            {
                Item1.SetActive(true);
            }
            // Params is expected as comma-separated entries, each "id|type|count". A list with a
            // single entry and no comma fails this test, so it gets no preview.
            if ((gItemType == LJItemTypeEnum.ShopGoods) && ((!string.IsNullOrEmpty(gParams) && gParams.IndexOf(",") != -1)))
            {
                string[] dropitem = gParams.Split(',');
                if (dropitem.Length > 0)
                {
                    int btnIndex = 0;
                    if (dropitem.Length > 0)
                    {
                        if (objRandom != null)
                        {
                            objRandom.SetActive(true);
                            if (Item1 != null)
                            {
                                Item1.SetActive(false);
                            }
                        }
                    }
                    for (int i = 0; i < dropitem.Length; i++)
                    {
                        // Entries without '|' or without exactly three parts are skipped and use
                        // no slot. int.Parse and byte.Parse throw FormatException on non-numeric
                        // fields.
                        if (dropitem[i].IndexOf("|") != -1)
                        {
                            string[] info = dropitem[i].Split('|');
                            if (info.Length == 3)
                            {
                                int dateId = int.Parse(info[0]);
                                Data.DropGoodTypeEnum dataType = (Data.DropGoodTypeEnum)(byte.Parse(info[1]));
                                int itemIcon = 0;
                                int quality = 0;
                                string itemName = string.Empty;
                                // The type defaults to Equip. It changes only for an Item entry
                                // whose tab is found, so an unknown id shows icon 0 in an Equip
                                // quality frame.
                                LJItemTypeEnum itemType = LJItemTypeEnum.Equip;
                                if (dataType == Data.DropGoodTypeEnum.Equipment)
                                {
                                    equipTab = _equipCfg.GetTab(dateId) as Data.LJDtEquipTab;
                                    if (equipTab != null)
                                    {
                                        itemIcon = equipTab.IconResId;
                                        quality = equipTab.Quality;
                                        itemName = equipTab.Name;
                                    }
                                }
                                else if (dataType == Data.DropGoodTypeEnum.Item)
                                {
                                    Data.LJDtPItemTab tab = _itemCfg.GetTab(dateId) as Data.LJDtPItemTab;
                                    if (tab != null)
                                    {
                                        itemIcon = tab.IconResId;
                                        quality = tab.Quality;
                                        itemName = tab.Name;
                                        itemType = (LJItemTypeEnum)tab.Type;
                                    }
                                }

                                int number = int.Parse(info[2]);
                                itemInfo[btnIndex].itemBtn.Visible = true;
                                itemInfo[btnIndex].itemIcon.SetIcon(itemIcon);
                                qualitySpriteName = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)quality);
                                itemInfo[btnIndex].itemQuality.SetSpriteByName(qualitySpriteName);
                                bool isFrag = (itemType == LJItemTypeEnum.Frag || itemType == LJItemTypeEnum.HeroFrag);
                                itemInfo[btnIndex].itemFrag.Visible = isFrag;
                                itemInfo[btnIndex].itemCount.SetText(number.ToString ());
                                btnIndex++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In the alliance shop, returns the count stored in LJUIDataShop. Otherwise it returns the
        /// Number of the first bag entry with this id, or 0 when the bag has none.
        /// </summary>
        private int GetKeepItemCount(int itemId)
        {
            if (LJUIDataShop.Instance.AllianceShop)
            {
                return LJUIDataShop.Instance.keepAllianceCount;
            }
            for (int i = 0; i < _playerMe.BagItems.Count; i++)
            {
                Data.LJDtBagItem item = _playerMe.BagItems[i];
                if (itemId == item.ItemId)
                {
                    return item.Number;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the cost again from LJUIDataShop, not from what FillData displayed, and needs
        /// _playerMe to be loaded already.
        /// </summary>
        void OnClickBuyBtn(object obj)
        {
            int itemCostType = LJUIDataShop.Instance.BuyShopItemCostType;
            int itemCostValue = LJUIDataShop.Instance.BuyShopItemCostValue;

            if (!CheckEnoughMoney(itemCostType, itemCostValue))
            {
                // Diamonds and gold get a dialog that can open another UI on OK. The gold dialog
                // appears only if gold exchange is open; otherwise error 3 is shown. Each other
                // listed currency shows its own error code. A cost type not listed here fails
                // CheckEnoughMoney and shows nothing at all.
                if (itemCostType == 1)
                {
                    string contentText = LJUIUtils.Instance.GetString("DiamondLack");
                    string okBtnText = LJUIUtils.Instance.GetString("Yes");
                    string closeBtnText = LJUIUtils.Instance.GetString("No");
                    LJUIUtils.Instance.ShowUIDialog(contentText, okBtnText, closeBtnText, DialogStyle.OK_CLOSE, OnCallBackDialogDiamond, false);
                }
                else
                    if (itemCostType == 10)
                    {
                        //检测金币兑换按钮是否开放
                        if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ExchangeGold))
                        {
                            string contentText = LJUIUtils.Instance.GetString("GoldLack");
                            string okBtnText = LJUIUtils.Instance.GetString("Yes");
                            string closeBtnText = LJUIUtils.Instance.GetString("No");
                            LJUIUtils.Instance.ShowUIDialog(contentText, okBtnText, closeBtnText, DialogStyle.OK_CLOSE, OnCallBackDialogGold, false);
                        }
                        else
                            LJUIUtils.Instance.ShowUIErrorInfo(3, string.Empty);
                    }
                    else
                        if (itemCostType == 13)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(7, string.Empty);
                            //合作不足匹配错误码
                        }
                        else
                            if (itemCostType == 14)
                            {
                                LJUIUtils.Instance.ShowUIErrorInfo(6, string.Empty);
                                //荣誉不足匹配错误码
                            }
                            else
                                if (itemCostType == 15)
                                {
                                    LJUIUtils.Instance.ShowUIErrorInfo(141, string.Empty);
                                    //迷宫币不足匹配错误码
                                }
                                else
                                    if (itemCostType == 16)
                                    {
                                        LJUIUtils.Instance.ShowUIErrorInfo(161, string.Empty);
                                        //联盟功勋不足匹配错误码
                                    }
                                    else
                                        if (itemCostType == 22)
                                        {
                                            LJUIUtils.Instance.ShowUIErrorInfo(158, string.Empty);
                                            //巅峰货币不足匹配错误码
                                        }
                                        else
                                            if (itemCostType == 23)
                                            {
                                                LJUIUtils.Instance.ShowUIErrorInfo(203, string.Empty);
                                                //地下城资源不足匹配错误码
                                            }
                                            else
                                                if (itemCostType == 24)
                                                {
                                                    LJUIUtils.Instance.ShowUIErrorInfo(214, string.Empty);
                                                    //荣耀不足匹配错误码
                                                }
            }
            else
            {
                // Compares the required VIP level with the player's. A requirement of 0 always
                // passes.
                if (LJUIDataShop.Instance.BuyShopItemVipBuyLevel > (int)_playerMe.VipLevel)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(174, string.Empty);
                    return;
                }
                if (LJUIDataShop.Instance.AllianceShop)//联盟商店
                {
                    // The alliance request always asks for one item, with the id sent as a string.
                    // The result comes back through OnDataChange or OnErrorChange, so nothing more
                    // happens here.
                    Data.LJDtAllianceBattle.OPAllianceBattleShopBuy param = new Data.LJDtAllianceBattle.OPAllianceBattleShopBuy();
                    param.ItemId = LJUIDataShop.Instance.BuyShopItemId.ToString ();
                    param.ItemNum = 1;
                    param.IsAllianceShop = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtOperation(196, param));
                    return;
                }
                else
                {
                    // Sends the shop type, the slot index and the count selected in LJUIDataShop.
                    // The buy sound plays as soon as the request is sent, before any result
                    // arrives.
                    Data.LJDtShop.OPShopBuy param = new Data.LJDtShop.OPShopBuy();
                    param.ShopType = LJUIDataShop.Instance.CurShopType;
                    param.ShopItemIndex = LJUIDataShop.Instance.BuyShopItemIndex;
                    param.BuyNum = LJUIDataShop.Instance.BuyShopItemCount;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtOperation(187, param));
                    if (_buySound != null)
                        _buySound.Play();


                    //购买道具统计
                    var item = (_itemCfg.GetTab(LJUIDataShop.Instance.BuyShopItemId) as Data.LJDtPItemTab);

                    if (item != null)
                    {
                        LJMoneyTypeEnum moneytype = (LJMoneyTypeEnum)(itemCostType);

                        string itemname = LJUIUtils.Instance.GetString(item.Name);

                        // Purchase analytics are reported only for currencies whose enum value
                        // lies between Diamond and Honour inclusive. Both change-reason strings
                        // are set for any item purchase.
                        if (moneytype >= LJMoneyTypeEnum.Diamond && moneytype <= LJMoneyTypeEnum.Honour)
                        {
                            TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.OnPurchase(moneytype.ToString() + "-Buy" + itemname, LJUIDataShop.Instance.BuyShopItemCount, itemCostValue);
                        }
                        UpsightSDK.Instance.lastGoldChangeType = "- shop item " + itemname;
                        UpsightSDK.Instance.lastDiaChangeType = "- shop item " + itemname;
                    }

                }
            }

            SendMessage(BuyBtnEvent);
        }

        /// <summary>
        /// Compares the player's balance for the given currency with the cost. Cost type 1 checks
        /// Diamond, 10 checks Gold, and so on. For example, Gold 500 against cost 800 gives false.
        /// Any other cost type returns false.
        /// </summary>
        bool CheckEnoughMoney(int costType, int costValue)
        {
            bool ret = false;
            if (costType == 1)//钻石
            {
                ret = _playerMe.Diamond >= costValue;
            }
            else if (costType == 10)//金币
            {
                ret = _playerMe.Gold >= costValue;
            }
            else if (costType == 13)//合作
            {
                ret = _playerMe.DragonMoney >= costValue;
            }
            else if (costType == 14)//荣誉
            {
                ret = _playerMe.RacePoint >= costValue;
            }
            else if (costType == 15)//迷宫币
            {
                ret = _playerMe.MazeMoney >= costValue;
            }
            else if (costType == 16)//联盟功勋
            {
                ret = _playerMe.AllianceCoin >= costValue;
            }
            else if (costType == 22)//巅峰货币
            {
                ret = _playerMe.PeakMoney >= costValue;
            }
            else if (costType == 23)//地下城资源
            {
                ret = _playerMe.ResourceCoin >= costValue;
            }
            else if (costType == 24)//荣耀
            {
                ret = _playerMe.Honour >= costValue;
            }
            return ret;
        }
        /// <summary>
        /// The dialog result is read from the LJUIDataDialog singleton; the callback argument is
        /// not used.
        /// </summary>
        private void OnCallBackDialogDiamond(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(50, arg));
            }
        }

        private void OnCallBackDialogGold(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(98, arg));
            }
        }
        #endregion
        /// <summary>
        /// Shows at most three heroes and turns on the omission label when there are more. For
        /// example, 5 heroes give 3 filled icons and a visible label. An empty or null list returns
        /// early, so the group stays hidden.
        /// </summary>
        private void UpdateEquipHeros()
        {
            if (equipHeroList == null || equipHeroList.Count == 0)
                return;
            equipHeros.gameObject.SetActive(true);
            int count = equipHeroList.Count;
            moreLabel = FindWidget<LJUILabel>("LJUILabelOmit");
            moreLabel.Visible = count > 3;
            count = UnityEngine.Mathf.Clamp(count, 0, 3);
            #region

            // The first slot's widget names have no suffix, and the second and third end in 2 and
            // 3. Every wrapper is hidden first, so slots beyond the hero count stay hidden.
            heroWrapperList = new MemberWrapper[3];
            for (int i = 0; i < 3; i++)
            {
                MemberWrapper wrapper = new MemberWrapper();
                wrapper.itemImages = FindWidget<LJUIImage>("LJUIImageItemIconHero" + (i == 0 ? string.Empty : (i + 1).ToString()));
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageItemHero" + (i == 0 ? string.Empty : (i + 1).ToString()));
                wrapper.items = wrapper.itemImages.cachedTransform.parent.gameObject;
                wrapper.ClearData();
                heroWrapperList[i] = wrapper;
            }
            #endregion
            #region
            Data.LJDtHeroCfg heroCfg = LJUIUtils.Instance.GetHeroCfg();
            if (heroCfg != null)
            {
                for (int i = 0; i < count; i++)
                {
                    // A hero with no configuration tab leaves its slot hidden, but the slots after
                    // it are still filled.
                    Data.LJDtHeroTab tab = heroCfg.GetTab(equipHeroList[i].Id) as Data.LJDtHeroTab;
                    if (tab != null)
                        heroWrapperList[i].FillData(tab.IconResId, (int)equipHeroList[i].Quality);
                }
            }
            #endregion
        }

        /// <summary>
        /// Holds one hero slot: its icon, its quality frame and the parent object that shows or
        /// hides both.
        /// </summary>
        public class MemberWrapper
        {
            public LJUIImage itemImages;
            public UnityEngine.GameObject items;
            public LJUIImage IconQuality;
            public MemberWrapper()
            {

            }
            /// <summary>
            /// Shows the slot and sets the icon. The quality frame sprite name is built by
            /// appending the quality number, so quality 4 gives "UINewIconHeroQuality4".
            /// </summary>
            public void FillData(int heroIconId,int heroQuality)
            {
                UIUtils.SetActive(items,true);
                //英雄头像
                if(itemImages!=null)
                    itemImages.SetIcon(heroIconId);
                //英雄品质
                if(IconQuality!=null)
                    IconQuality.SetSpriteByName(@"UINewIconHeroQuality"+heroQuality);
            }

            public void ClearData()
            {
                UIUtils.SetActive(items, false);
            }

            /// <summary>
            /// Destroys both images and drops the parent reference, which is not destroyed.
            /// </summary>
            public void Release()
            {
                items = null;
                if (itemImages != null)
                {
                    itemImages.Destroy();
                    itemImages = null;
                }
                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }
            }
        }
    }
}
