/*
 * Displays a level-up recharge offer and runs its purchase flow. IntialValues locates the widgets,
 * registers a change handler for player data and queries player, item config and equip config
 * data. Each reply lands in OnDataQuery, and once all three are present FillData parses the
 * activity JSON, prices the offer and fills up to four reward slots. Buying sends a generate-order
 * message, shows a loading panel, disables the UI and starts a timer that gives up after 20
 * seconds. A player-data change that carries the activity reward list ends the wait and opens the
 * reward panel instead.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;
using JsonFx.Json;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelActivityLevelUp : LJUIPanel
    {
        /// <summary>
        /// Data type identifiers passed in the query and change-handler messages; each query reply
        /// is told apart in OnDataQuery by its runtime class, not by these numbers.
        /// </summary>
        private const int DataTypePlayerMe = 184;
        private const int DataTypeItemCfg = 16;
        private const int DataTypeEquipCfg = 12;

        /// <summary>
        /// Panel identifiers used with ShowPanel, HidePanel, LJMsgUIShow and LJMsgUIHide during and
        /// after a purchase.
        /// </summary>
        private const int PanelChargeTurntable = 187;
        private const int PanelChargeLoading = 189;
        private const int PanelLevelUpActivityOpen = 190;

        private LJUILabel labelTitle;
        private LJUILabel labelRebate;
        private LJUILabel labelVIPExp;
        private LJUILabel labelFormerPrice;
        private LJUILabel labelNowPrice;

        private LJUIButton backBtn;
        private LJUIButton buyBtn;

        private LJDtPlayerMe playerMe;
        private LJDtPItemCfg itemCfg;
        private LJDtEquipCfg equipCfg;

        /// <summary>
        /// Filled by FillData from the activity content and read by OnChargePageBuy; until FillData
        /// runs, an order would carry empty strings and a zero USD.
        /// </summary>
        private String GoodsID = String.Empty;
        private String GoodsName = String.Empty;
        private String GoodsDesc = String.Empty;
        private String isoCurrencySymbol = String.Empty;

        /// <summary>
        /// Integer amount from the activity content; the fallback display divides it by 100, so 600
        /// is shown as 6.
        /// </summary>
        private int USD;

        /// <summary>
        /// True from the moment an order is sent until the timeout in OnPurchaseTimer or a reward
        /// arrives in OnDataChange; the timer only acts while it is true.
        /// </summary>
        private bool _ChargePurchasePanelOn = false;
        private float _PurchaseTime;
        private int _PurchaseTimerID;

        /// <summary>
        /// Rounded price of the matching store item; it stays 0 when no store item matches GoodId,
        /// which makes FillData use the USD-based fallback.
        /// </summary>
        private float activiryPrice;

        /// <summary>
        /// Holds the widgets of one reward slot, found by name with the slot's 1-based suffix.
        /// </summary>
        private class RewardInfo
        {
            public LJUIImage iconItem;
            public LJUIImage iconMoney;
            public LJUIImage quality;
            public LJUILabel name;
            public LJUILabel ChipIcon;

            public RewardInfo()
            {

            }

            /// <summary>
            /// Destroys the three image widgets and only drops the references to the two labels.
            /// </summary>
            public void Destroy()
            {
                name = null;
                ChipIcon = null;
                if (iconItem != null)
                {
                    iconItem.Destroy();
                }
                iconItem = null;

                if (iconMoney != null)
                {
                    iconMoney.Destroy();
                }
                iconMoney = null;

                if (quality != null)
                {
                    quality.Destroy();
                }
                quality = null;
            }
        }

        /// <summary>
        /// Four slots; index 0 holds the widgets whose names end in 1, index 3 those ending in 4.
        /// </summary>
        private RewardInfo[] rewardInfo;

        public LJUIPanelActivityLevelUp(int id)
            : base(id)
        {

        }

        /// <summary>
        /// The change handler is registered before the three queries are sent. Rendering waits in
        /// OnDataQuery until all three replies are in, whatever order they arrive in.
        /// </summary>
        public override void IntialValues()
        {
            labelTitle = FindWidget<LJUILabel>("LJUILabeLgift");
            labelRebate = FindWidget<LJUILabel>("LJUILabelNm");
            labelVIPExp = FindWidget<LJUILabel>("LJUILabelVIPExp");
            labelFormerPrice = FindWidget<LJUILabel>("LJUILabelCostPrice2");
            labelNowPrice = FindWidget<LJUILabel>("LJUILabelNowPrice2");

            backBtn = FindWidget<LJUIButton>("LJUIButtonBack");
            backBtn.AddMsgHandler(OnClickBack);

            buyBtn = FindWidget<LJUIButton>("LJUIButtonBuy");
            buyBtn.AddMsgHandler(OnClickBuy);

            // Any widget that FindWidget does not find stays null here; the hide loop in FillData
            // checks for null, but the fill loop does not.
            rewardInfo = new RewardInfo[4];
            for (int i = 0; i < 4; i++)
            {
                rewardInfo[i] = new RewardInfo();
                rewardInfo[i].iconItem = FindWidget<LJUIImage>("LJUIIconAwardEquip" + (i + 1).ToString());
                rewardInfo[i].iconMoney = FindWidget<LJUIImage>("LJUIImageMoneyMap" + (i + 1).ToString());
                rewardInfo[i].quality = FindWidget<LJUIImage>("LJUIImageEquipSide" + (i + 1).ToString());
                rewardInfo[i].name = FindWidget<LJUILabel>("LJUILabelAward" + (i + 1).ToString());
                rewardInfo[i].ChipIcon = FindWidget<LJUILabel>("LJUIImageChipIcon" + (i + 1).ToString());
            }

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(DataTypePlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(DataTypePlayerMe, this.OnDataQuery, new LJDtQueryParam[] { new LJDtPlayer.QPBase() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(DataTypeItemCfg, this.OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(DataTypeEquipCfg, this.OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));
        }

        /// <summary>
        /// Closing goes through the base panel's close event rather than hiding this panel
        /// directly.
        /// </summary>
        private void OnClickBack(System.Object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnClickBuy(System.Object obj)
        {
            OnChargePageBuy();
        }

        /// <summary>
        /// Dialog callback; the order is placed only when the dialog's recorded result is Ok.
        /// </summary>
        private void OnCallBackDialogActivityBuy(System.Object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                OnChargePageBuy();
            }
        }

        /// <summary>
        /// Builds a one-unit order from the fields FillData set, sends it, then locks the UI behind
        /// the loading panel until a reward or the timeout clears it.
        /// </summary>
        private void OnChargePageBuy()
        {
            GenerateOrderArg msgArg = new GenerateOrderArg();
            msgArg.productCount = 1;
            msgArg.productId = GoodsID;
            msgArg.totalDollar = USD;
            msgArg.productName = GoodsName;
            msgArg.spendInfo = GoodsDesc;
            // A new GUID per call, so every click produces an order with its own uuid.
            msgArg.uuid = Guid.NewGuid().ToString();
            msgArg.deviceId = SystemInfo.deviceUniqueIdentifier;
            msgArg.showChargePanel = false;
            LJMsgGenerateOrder msg = new LJMsgGenerateOrder(msgArg);

            LJGame.Instance.SendMessage(this, MsgTarget.Regcharge, msg);
            LJUIUtils.Instance.ShowPanel(PanelChargeLoading, true, false, false);
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
            _ChargePurchasePanelOn = true;
            // Start time for the 20-second timeout that OnPurchaseTimer compares against.
            _PurchaseTime = Time.time;

            _PurchaseTimerID = SetTimer(1.0f, OnPurchaseTimer, false);
        }

        /// <summary>
        /// Compares elapsed game time with the purchase start; for example, buying at Time.time 100
        /// and checking at 121 gives 21, which is over 20, so the loading state is undone. At
        /// exactly 20 seconds nothing happens.
        /// </summary>
        private void OnPurchaseTimer(System.Object o)
        {
            if (_ChargePurchasePanelOn == true)
            {
                if ((Time.time - _PurchaseTime) > 20f)
                {
                    _ChargePurchasePanelOn = false;
                    LJUIUtils.Instance.HidePanel(PanelChargeLoading);
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(PanelChargeTurntable));
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                    // Undoes the same steps OnChargePageBuy took: flag, loading panel, UI lock,
                    // and timer.
                    CancelTimer(_PurchaseTimerID);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the player data holds a level activity. It fills the title, discount
        /// and VIP experience labels, prices the offer, and then lays out the reward slots.
        /// </summary>
        private void FillData()
        {
            if (playerMe.LevelOperatingActivity != null)
            {
                LJOperatingActivity activity = playerMe.LevelOperatingActivity;
                // The activity Content is JSON and is deserialized with JsonFx; the `as` cast
                // gives null if the result is not the expected type.
                JsonReader reader = new JsonReader(playerMe.LevelOperatingActivity.Content);
                LJOperatingActivityUplevelRecharge uplevelRecharge = reader.Deserialize(typeof(LJOperatingActivityUplevelRecharge)) as LJOperatingActivityUplevelRecharge;

                labelTitle.SetText(activity.Title);
                // Shown as a minus sign, the number and a percent sign, so a Discount of 20 reads
                // "-20%".
                labelRebate.SetText("-" + uplevelRecharge.Discount.ToString() + "%");
                labelVIPExp.SetText(uplevelRecharge.VipExp.ToString());

                // The first purchasable item whose Id equals GoodId supplies the currency symbol
                // and the local price.
                foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
                {

                    if (item.Id == uplevelRecharge.GoodId)
                    {
                        // The former price is the local price divided by Discount/100, so the
                        // current price is treated as Discount percent of the former one. For
                        // example, a price of 30 with a Discount of 50 gives 30 / 0.5 = 60.
                        labelFormerPrice.SetText(String.Format("{0} {1}", item.isoCurrencySymbol, Mathf.Round(System.Convert.ToSingle(item.priceInLocalCurrency) / (float.Parse(uplevelRecharge.Discount.ToString()) / 100f))));
                        labelNowPrice.SetText(String.Format("{0} {1}", item.isoCurrencySymbol, Mathf.Round(System.Convert.ToSingle(item.priceInLocalCurrency))));
                        // A nonzero value here keeps the fallback below from running.
                        activiryPrice = Mathf.Round(System.Convert.ToSingle(item.priceInLocalCurrency));
                        isoCurrencySymbol = item.isoCurrencySymbol;
                        break;
                    }
                }

                GoodsID = uplevelRecharge.GoodId;
                USD = uplevelRecharge.USD;
                GoodsName = uplevelRecharge.Name;
                GoodsDesc = uplevelRecharge.Content;
                // Runs when no store item matched or its price rounded to 0. With USD 600 and
                // Discount 50, the current price is 600/100 = 6 and the former price is 6 / 0.5 =
                // 12, both rounded to two decimals and labeled with the localized "RMB" string.
                if (activiryPrice == 0f)
                {
                    labelFormerPrice.SetText(String.Format("{0} {1}", LJUIUtils.Instance.GetString("RMB"), Math.Round((((float)USD) / 100 / (float.Parse(uplevelRecharge.Discount.ToString()) / 100f)), 2)));
                    labelNowPrice.SetText(String.Format("{0} {1}", LJUIUtils.Instance.GetString("RMB"), Math.Round(((float)USD) / 100, 2)));
                    activiryPrice = (float)Math.Round(((float)USD) / 100, 2);
                    isoCurrencySymbol = LJUIUtils.Instance.GetString("RMB");
                }

                // Every widget in all four slots is hidden first, so slots beyond the reward count
                // stay hidden.
                for (int i = 0; i < 4; i++)
                {
                    if (rewardInfo[i].iconItem != null)
                    {
                        rewardInfo[i].iconItem.Visible = false;
                    }
                    if (rewardInfo[i].iconMoney != null)
                    {
                        rewardInfo[i].iconMoney.Visible = false;
                    }
                    if (rewardInfo[i].quality != null)
                    {
                        rewardInfo[i].quality.Visible = false;
                    }
                    if (rewardInfo[i].name != null)
                    {
                        rewardInfo[i].name.Visible = false;
                    }
                    if (rewardInfo[i].ChipIcon != null)
                    {
                        rewardInfo[i].ChipIcon.Visible = false;
                    }
                }

                List<ActivityRewardItem> rewardArray = ParseReward(uplevelRecharge.Rewards);
                // With no parsed rewards, it returns before clearing
                // playerMe.LevelOperatingActivity, so the activity stays set on the player data.
                if (rewardArray.Count == 0)
                {
                    return;
                }

                // Only the first four rewards are shown; any extra rewards are ignored.
                for (int i = 0; i < rewardArray.Count && i < 4; i++)
                {
                    // Unlike the hide loop, these calls do not check for null, so the quality and
                    // name widgets must exist for every slot that gets used.
                    rewardInfo[i].quality.Visible = true;
                    rewardInfo[i].name.Visible = true;
                    // Defaults are used whenever the type is not handled below or the table lookup
                    // returns null: no icon, quality 1, an empty name key, and type None.
                    int iconID = 0;
                    int quality = 1;
                    string itemName = string.Empty;
                    LJItemTypeEnum itemType = LJItemTypeEnum.None;

                    if (rewardArray[i].TypeEnum == LJDropDownEnum.Equipment)
                    {
                        LJDtEquipTab eq = LJUIUtils.Instance.GetEquipTab(rewardArray[i].Id);
                        if (eq != null)
                        {
                            iconID = eq.IconResId;
                            quality = eq.Quality;
                            itemName = eq.Name;
                            itemType = LJItemTypeEnum.Equip;
                            rewardInfo[i].iconItem.Visible = true;
                            SetIcon(rewardInfo[i].iconItem, rewardArray[i].TypeEnum, rewardArray[i].Id);
                        }
                    }
                    else if (rewardArray[i].TypeEnum == LJDropDownEnum.Item)
                    {
                        LJDtPItemTab it = LJUIUtils.Instance.GetItemTab(rewardArray[i].Id);
                        if (it != null)
                        {
                            iconID = it.IconResId;
                            quality = it.Quality;
                            itemName = it.Name;
                            // The item table's numeric Type is cast directly to LJItemTypeEnum;
                            // this is what drives the fragment chip check below.
                            itemType = (LJItemTypeEnum)it.Type;
                            rewardInfo[i].iconItem.Visible = true;
                            SetIcon(rewardInfo[i].iconItem, rewardArray[i].TypeEnum, rewardArray[i].Id);
                        }
                    }
                    else if (rewardArray[i].TypeEnum == LJDropDownEnum.Diamond ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.DragonCoin ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.Gold ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.RacePoint ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.XDL ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.CharExp ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.Diamond2 ||
                            rewardArray[i].TypeEnum == LJDropDownEnum.VipExp)
                    {
                        // Currency-like rewards keep quality 1 and type None. VipExp is in this
                        // list but not in SetIcon's currency cases, so its icon is looked up by
                        // the reward id instead.
                        iconID = LJUIUtils.Instance.GetMoneyIconIDByType(rewardArray[i].TypeEnum);
                        itemName = LJUIUtils.Instance.GetMoneyNameByType(rewardArray[i].TypeEnum);
                        rewardInfo[i].iconMoney.Visible = true;
                        SetIcon(rewardInfo[i].iconMoney, rewardArray[i].TypeEnum, rewardArray[i].Id);
                    }

                    // The border sprite is picked from the item type and the quality, so the
                    // defaults give the border for type None at quality 1.
                    string bukuang = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (Byte)quality);
                    rewardInfo[i].quality.SetSpriteByName(bukuang);
                    // itemName is a localization key; with a key "Gold" and Num 100, the label
                    // reads the localized text followed by " x100".
                    string name = string.Format("{0} x{1}", LJUIUtils.Instance.GetString(itemName), rewardArray[i].Num);
                    rewardInfo[i].name.SetText(name);
                    // The chip marker is shown only for item-table entries whose type is Frag or
                    // HeroFrag.
                    rewardInfo[i].ChipIcon.Visible = (itemType == LJItemTypeEnum.Frag || itemType == LJItemTypeEnum.HeroFrag);
                }

                // Clearing the activity makes any later FillData call skip its whole body until
                // the player data receives a new activity.
                playerMe.LevelOperatingActivity = null;
            }
        }

        /// <summary>
        /// Returns true for the same eight currency types that SetIcon draws from a named sprite.
        /// </summary>
        private bool IsSpriteImage(LJDropDownEnum type)
        {
            switch (type)
            {
                case LJDropDownEnum.Gold:
                case LJDropDownEnum.Diamond:
                case LJDropDownEnum.XDL:
                case LJDropDownEnum.DragonCoin:
                case LJDropDownEnum.RacePoint:
                case LJDropDownEnum.Diamond2:
                case LJDropDownEnum.CharExp:
                case LJDropDownEnum.MysticCastleCoin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Currency types get a named sprite. Everything else goes through an icon index looked up
        /// by id, and a result of -1 leaves the image unchanged.
        /// </summary>
        private void SetIcon(LJUIImage image, LJDropDownEnum type, int id)
        {
            switch (type)
            {
                case LJDropDownEnum.Gold:
                case LJDropDownEnum.Diamond:
                case LJDropDownEnum.XDL:
                case LJDropDownEnum.DragonCoin:
                case LJDropDownEnum.RacePoint:
                case LJDropDownEnum.Diamond2:
                case LJDropDownEnum.CharExp:
                case LJDropDownEnum.MysticCastleCoin:
                    image.SetSpriteByName(LJUIUtils.Instance.GetMoneyIconByType(type));
                    break;

                default:
                    int index = LJUIUtils.Instance.GetIconIDByItemID(id);
                    if (index != -1)
                    {
                        image.SetIcon(index);
                    }

                    break;
            }

        }

        /// <summary>
        /// Expects comma-separated entries of the form type|id|num. For example, "1|1001|5,2|0|100"
        /// yields two entries. An entry with fewer than three fields is skipped, fields beyond the
        /// third are ignored, and an entry whose numbers fail to parse is dropped silently.
        /// </summary>
        private List<ActivityRewardItem> ParseReward(string reward)
        {
            List<ActivityRewardItem> rewards = new List<ActivityRewardItem>();
            string[] rewardItems = reward.Split(',');
            foreach (string rewardItem in rewardItems)
            {
                string[] items = rewardItem.Split('|');
                if (items.Length > 2)
                {
                    try
                    {
                        ActivityRewardItem ar = new ActivityRewardItem();
                        ar.TypeEnum = (LJDropDownEnum)int.Parse(items[0]);
                        ar.Id = int.Parse(items[1]);
                        ar.Num = int.Parse(items[2]);
                        rewards.Add(ar);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return rewards;
        }

        /// <summary>
        /// Holds one parsed reward entry: its type, its table id, and its count.
        /// </summary>
        private class ActivityRewardItem
        {
            public ActivityRewardItem()
            {

            }

            public LJDropDownEnum TypeEnum { get; set; }

            public int Id { get; set; }

            public int Num { get; set; }
        }

        /// <summary>
        /// Stores each reply by its runtime type and calls FillData whenever all three are present.
        /// A reply that arrives after that point calls FillData again, and that call does nothing
        /// once the activity has been cleared.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }

            if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }
            if (playerMe != null && itemCfg != null && equipCfg != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// Reacts only to player-data changes that carry a non-empty level activity reward list.
        /// The reward panel opens only if none of the goods is a Hero, and in that case the
        /// purchase wait is ended.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe dataPlayerMe = data as LJDtPlayerMe;

            if (dataPlayerMe != null)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPOperatingActivityReward)
                    {
                        LJDtPlayerMe.OPOperatingActivityReward opAward = param as LJDtPlayerMe.OPOperatingActivityReward;
                        if (opAward.LevelOperatingActivityReward != null && opAward.LevelOperatingActivityReward.Count != 0)
                        {
                            List<LJGoodsInfo> rewardList = new List<LJGoodsInfo>();
                            Boolean isPlayAnimteDone = true;
                            foreach (LJGoodsInfo goods in opAward.LevelOperatingActivityReward)
                            {
                                // A single Hero entry sets isPlayAnimteDone to false, which stops
                                // the panel from opening even though the non-hero goods were
                                // collected into rewardList.
                                if (goods.TypeEnum != LJDropDownEnum.Hero)
                                    rewardList.Add(goods);
                                else
                                    isPlayAnimteDone = false;
                            }
                            if (rewardList.Count > 0 && isPlayAnimteDone)
                            {
                                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                                msgArg.IsModel = true;
                                msgArg.IsCloseAuto = false;
                                msgArg.IsShowBlurBg = false;
                                msgArg.obj = rewardList;
                                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(PanelLevelUpActivityOpen, msgArg));
                                // The reward list is cleared on the player data once it has been
                                // handed to the reward panel.
                                dataPlayerMe.LevelOperatingActivityReward = null;
                                _ChargePurchasePanelOn = false;
                                // These steps undo the purchase lock the same way the timeout
                                // does, so the 20-second check will not fire afterwards.
                                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                                LJUIUtils.Instance.HidePanel(PanelChargeLoading);
                                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(PanelChargeTurntable));
                                CancelTimer(_PurchaseTimerID);
                            }
                        }



                    }
                }
            }
        }

        /// <summary>
        /// While the panel's scale is not finished, Destroy only sets delayDestroy and returns
        /// without unregistering anything.
        /// </summary>
        public override void Destroy()
        {
            if (isScaleDone == false)
            {
                delayDestroy = true;
                return;
            }
            // Removes the change handler with the same data type and method that IntialValues
            // registered.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(DataTypePlayerMe, OnDataChange));
            playerMe = null;
            base.Destroy();
        }
    }

}
