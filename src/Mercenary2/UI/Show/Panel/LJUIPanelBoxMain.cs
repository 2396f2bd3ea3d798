/*
 * Builds and refreshes a panel of draw boxes from player data and box UI data. IntialValues
 * queries the current player; the reply picks one of two layout cases by the VIP tab's LookSoulBox
 * flag, destroys the other, binds widgets by name and resets their visibility. Widgets are bound
 * only inside that reply, so SetData relies on the query having returned first. Each SetData
 * resets visibility and then shows and updates the boxes in the data: costs, free-draw countdowns
 * driven by one-second timers, draw tickets held in the bag, and the hero slots of the soul box.
 * Buy clicks store the box type and draw count on LJUIDataBox.Instance before sending a message
 * name.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelBoxMain : LJUIPanel
    {
        #region message
        /// <summary>
        /// Message names sent by the silver buy handlers. Each handler writes CurDrawBox and
        /// CurDrawCount first, so whatever handles the message can read the selection.
        /// </summary>
        public const string SBuyOneClickEvent = "SBuyOneClickEvent";
        public const string SBuyTenClickEvent = "SBuyTenClickEvent";

        /// <summary>
        /// Message names sent by the gold buy handlers. GBuySoulClickEvent is sent by the soul
        /// button with a draw count of 6.
        /// </summary>
        public const string GBuyOneClickEvent = "GBuyOneClickEvent";
        public const string GBuyTenClickEvent = "GBuyTenClickEvent";
        public const string GBuySoulClickEvent = "GBuySoulClickEvent";
        #endregion

        #region variable

        private LJUIButton closeBtn;
        private LJUIButton sCheckBtn;
        private LJUIButton sBackBtn;
        private LJUIButton gCheckBtn;
        private LJUIButton gBackBtn;

        /// <summary>
        /// Silver widgets. A label ending in 2 repeats the cost, free or countdown text of its
        /// first-set partner, and the update methods write both.
        /// </summary>
        private LJUILabel sCostValLabel;
        private LJUILabel sFreeLabel;
        private LJUILabel sLeftTimeLabel;
        private LJUILabel sCostLabel2;
        private LJUILabel sCostValLabel2;
        private LJUILabel sFreeLabel2;
        private LJUILabel sLeftTimeLabel2;
        private LJUILabel sTenCostLabel;
        private LJUIButton sBuyOneBtn;
        private LJUIButton sBuyTenBtn;
        private LJUIImage sMoneyIcon;
        private LJUIImage sMoneyIcon2;
        private LJUIImage sMoneyIcon3;
        /// <summary>
        /// Ticket counters: the silver pair shows the bag count of _SilverItemID, and
        /// sCurGoldvolume/sGoldvolumeNum show the count of _GoldItemID despite their prefix.
        /// </summary>
        private LJUIImage sCurSilvervolume;
        private LJUILabel sSilvervolumeNum;
        private LJUIImage sCurGoldvolume;
        private LJUILabel sGoldvolumeNum;


        private LJUILabel gCostLabel;
        private LJUILabel gCostValLabel;
        private LJUILabel gFreeLabel;
        private LJUILabel gLeftTimeLabel;

        private LJUILabel gCostLabel2;
        private LJUILabel gCostValLabel2;
        private LJUILabel gFreeLabel2;
        private LJUILabel gLeftTimeLabel2;

        private LJUIImage gMoneyIcon;
        private LJUIImage gMoneyIcon2;
        private LJUIImage gMoneyIcon3;

        private LJUILabel gTenCostLabel;
        private LJUIButton gBuyOneBtn;
        private LJUIButton gBuyTenBtn;

        /// <summary>
        /// Slide offset. Check buttons add it to a section's local position and back buttons
        /// subtract it, moving the section 452 units along y.
        /// </summary>
        private Vector3 TargetPos = new Vector3(0f, 452f, 0f);

        /// <summary>
        /// Next free-draw times, stored by UpdateSilverBox/UpdateGoldBox and compared with
        /// LJTime.ServerTime on each timer tick.
        /// </summary>
        private DateTime sDeadLine;
        private DateTime gDeadLine;

        /// <summary>
        /// Duration passed to every slide animation.
        /// </summary>
        private const float OpenTime = 0.3f;

        private LJUIImage silverTips;
        private Transform silverFreeTran;
        private LJUILabel goldTips;
        private LJUILabel firstGoldTips;
        /// <summary>
        /// Ids of the running countdown timers. -1 means no timer is held, and code resets the id
        /// to -1 after cancelling.
        /// </summary>
        private int sTimerId = -1;
        private int gTimerId = -1;

        #endregion

        #region Soul

        /// <summary>
        /// 英雄背包是否显示
        /// </summary>
        private bool showSoulBox = false;

        //英雄背包相关
        private LJUIButton SoulCheckBtn;
        private LJUIButton SoulBackBtn;
        private LJUIButton gSoulBtn;

        #region privatestruct

        /// <summary>
        /// Groups the widgets of one hero slot in the soul box: a portrait icon, an optional chip
        /// overlay and a click button. FillData records the id and sets the icon. Release destroys
        /// each widget and nulls it, so a second call does nothing.
        /// </summary>
        protected class HeroWrapper
        {
            public int HeroId;
            public GameObject Go = null;
            public LJUIImage IconPhoto;
            public LJUIImage IconChip = null;
            public LJUIButton clickBtn;

            /// <summary>
            /// The null checks let a slot without a chip overlay, such as weakHero, be filled.
            /// showChip only toggles the overlay and never changes the icon.
            /// </summary>
            public void FillData(int heroId, int heroIconId, bool showChip)
            {
                HeroId = heroId;
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(heroIconId);
                }

                if (IconChip != null)
                {
                    IconChip.Visible = showChip;
                }
            }

            /// <summary>
            /// Clears Go and destroys only the widgets that are still set.
            /// </summary>
            public void Release()
            {
                Go = null;
                if (IconPhoto != null)
                {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }

                if (IconChip != null)
                {
                    IconChip.Destroy();
                    IconChip = null;
                }

                if (clickBtn != null)
                {
                    clickBtn.Destroy();
                    clickBtn = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Slot filled from DropBoxes[0] of the soul box, with its icon taken from the hero config.
        /// </summary>
        private HeroWrapper weakHero;

        /// <summary>
        /// Three slots filled from DropBoxes[1..3], with icons taken from the item config. Created
        /// only in the soul layout.
        /// </summary>
        private HeroWrapper[] dayHeros;

        /// <summary>
        /// Set when the player query returns; GetBagItem searches its BagItems.
        /// </summary>
        private LJDtPlayerMe _playerMe;

        /// <summary>
        /// Supplied through FillHeroCfgData. While heroCfg is null, UpdateSoulBox fills nothing.
        /// </summary>
        private LJDtHeroCfg heroCfg;
        private LJDtPItemCfg itemCfg;

        #endregion

        #region 抽奖卷子相关

        /// <summary>
        /// Ids of the silver and gold draw tickets, parsed by InitLiangjiangJuan. They stay -1 when
        /// the config entry is missing or not in the expected form.
        /// </summary>
        public int _SilverItemID = -1;
        public int _GoldItemID = -1;

        #endregion

        #region Box3

        /// <summary>
        /// Root toggled by SwitchBack/SwitchTop. It stays null in the non-soul layout, and both
        /// methods check for that.
        /// </summary>
        private Transform SoulTx = null;
        /// <summary>
        /// Copied from the VIP tab. bOpenSoul hides the lock button. bLookSoul without bOpenSoul
        /// puts the soul box in preview mode through UpdateSoulBoxLook.
        /// </summary>
        private bool bOpenSoul = false;
        private bool bLookSoul = false;

        /// <summary>
        /// Lock button that reports a VIP error when clicked. Only bound in the soul layout.
        /// </summary>
        private LJUIButton soulLockBtn;
        private LJUILabel RemainTime;
        private LJUILabel NextTimeGetHero;
        private LJUILabel BuySoulGoldTopTips;
        private LJUILabel BuySoulGoldBottomTips;


        #endregion

        public LJUIPanelBoxMain(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Only requests player data. All widget binding happens in OnDataQueried when the reply
        /// arrives.
        /// </summary>
        public override void IntialValues()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQueried, new LJDtPlayer.QPBase()));
        }

        /// <summary>
        /// Replies with any other data type are ignored, which leaves the panel unbuilt. The two
        /// cases are looked up before the choice is made. DestroyImmediate removes the unused case
        /// at once, so the name lookups in InitPanelUI run against a hierarchy holding only the
        /// kept case.
        /// </summary>
        private void OnDataQueried(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
                LJDtPlayerMe player = data as LJDtPlayerMe;
                Transform silverTransform = FindChild("LJUICase1", cachedTransform);
                Transform goldTransform = FindChild("LJUICase2", cachedTransform);
                if (player != null)
                {
                    // The VIP tab for the player's level decides both flags and the layout.
                    LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(player.VipLevel);

                    bLookSoul = vipTab.LookSoulBox;
                    bOpenSoul = vipTab.OpenSoulBox;
                    //当前VIP等级开启第三个英雄宝箱
                    if (vipTab.LookSoulBox)
                    {
                        Object.DestroyImmediate(silverTransform.gameObject);
                        goldTransform.gameObject.SetActive(true);
                        InitPanelUI(true);
                        return;
                    }
                    else
                    {
                        Object.DestroyImmediate(goldTransform.gameObject);
                        silverTransform.gameObject.SetActive(true);
                        InitPanelUI(false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Binds every widget by its scene name, wires click handlers, binds the soul-box widgets
        /// only when showSoul is set, and finally resets visibility. Any widget name missing from
        /// the kept case leaves a null field, and the AddMsgHandler calls below would then throw.
        /// </summary>
        private void InitPanelUI(bool showSoul)
        {
            #region initObj

            sCostValLabel = FindWidget<LJUILabel>("LJUILabelSilverSpendValue1");
            sFreeLabel = FindWidget<LJUILabel>("LJUILabelSilverFreeTrue1");
            sLeftTimeLabel = FindWidget<LJUILabel>("LJUILabeSilverFreeTime1");

            sCostLabel2 = FindWidget<LJUILabel>("LJUILabelSilverSpend2");
            sCostValLabel2 = FindWidget<LJUILabel>("LJUILabelSilverSpendValue2");
            sFreeLabel2 = FindWidget<LJUILabel>("LJUILabelSilverFreeTrue2");
            sLeftTimeLabel2 = FindWidget<LJUILabel>("LJUILabelSilverFreeTime2");

            sTenCostLabel = FindWidget<LJUILabel>("LJUILabelSilverSpendValue3");

            sBuyOneBtn = FindWidget<LJUIButton>("LJUIButtonSilverOne");
            sBuyTenBtn = FindWidget<LJUIButton>("LJUIButtonSilverTen");
            sMoneyIcon = FindWidget<LJUIImage>("LJUIImageSilverCoin1");
            sMoneyIcon2 = FindWidget<LJUIImage>("LJUIImageSilverCoin2");
            sMoneyIcon3 = FindWidget<LJUIImage>("LJUIImageSilverCoin3");


            gCostLabel = FindWidget<LJUILabel>("LJUILabelGoldSpend1");
            gCostValLabel = FindWidget<LJUILabel>("LJUILabelGoldSpendValue1");
            gFreeLabel = FindWidget<LJUILabel>("LJUILabelGoldFreeTrue1");
            gLeftTimeLabel = FindWidget<LJUILabel>("LJUILabeGoldFreeTime1");

            gCostLabel2 = FindWidget<LJUILabel>("LJUILabelGoldSpend2");
            gCostValLabel2 = FindWidget<LJUILabel>("LJUILabelGoldSpendValue2");
            gFreeLabel2 = FindWidget<LJUILabel>("LJUILabelGoldFreeTrue2");
            gLeftTimeLabel2 = FindWidget<LJUILabel>("LJUILabelGoldFreeTime2");

            gTenCostLabel = FindWidget<LJUILabel>("LJUILabelGoldSpendValue3");

            gBuyOneBtn = FindWidget<LJUIButton>("LJUIButtonGoldOne");
            gBuyTenBtn = FindWidget<LJUIButton>("LJUIButtonGoldTen");
            gMoneyIcon = FindWidget<LJUIImage>("LJUIImageGoldCoin1");
            gMoneyIcon2 = FindWidget<LJUIImage>("LJUIImageGoldCoin2");
            gMoneyIcon3 = FindWidget<LJUIImage>("LJUIImageGoldCoin3");

            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            sCheckBtn = FindWidget<LJUIButton>("LJUIButtonSilverCheck");
            sBackBtn = FindWidget<LJUIButton>("LJUIButtonSilverBack");
            gCheckBtn = FindWidget<LJUIButton>("LJUIButtonGoldCheck");
            gBackBtn = FindWidget<LJUIButton>("LJUIButtonGoldBack");

            silverTips = FindWidget<LJUIImage>("LJUIImageFristGainSliver");
            silverFreeTran = FindChild("LJUIFree", cachedTransform);

            sCurSilvervolume = FindWidget<LJUIImage>("LJUIImageSilverCoin5");
            sSilvervolumeNum = FindWidget<LJUILabel>("LJUILabelSilverSpendValue5");
            sCurGoldvolume = FindWidget<LJUIImage>("LJUIImageGoldCoin6");
            sGoldvolumeNum = FindWidget<LJUILabel>("LJUILabelGoldSpendValue6");

            goldTips = FindWidget<LJUILabel>("LJUILabelGoldTenGainInfo");
            firstGoldTips = FindWidget<LJUILabel>("LJUILabelGoldFirstGainInfo");

            RemainTime = FindWidget<LJUILabel>("LJUILabelCoundDown");
            NextTimeGetHero = FindWidget<LJUILabel>("LJUILabelCoundDow");
            #endregion

            #region add event

            // Each handler writes the shared draw selection and sends one of the message names
            // above.
            gBuyOneBtn.AddMsgHandler(OnGoldBuyOneBtnClick);
            gBuyTenBtn.AddMsgHandler(OnGoldBuyTenBtnClick);

            sBuyOneBtn.AddMsgHandler(OnSilverBuyOneBtnClick);
            sBuyTenBtn.AddMsgHandler(OnSilverBuyTenBtnClick);

            closeBtn.AddMsgHandler(OnCloseBtnClick);
            sCheckBtn.AddMsgHandler(OnScheckBtnClick);
            sBackBtn.AddMsgHandler(OnSbackBtnClick);
            gCheckBtn.AddMsgHandler(OnGcheckBtnClick);
            gBackBtn.AddMsgHandler(OnGbackBtnClick);

            // showSoul is the same LookSoulBox flag that sets bLookSoul. UpdateSoulBoxLook only
            // runs when bLookSoul is set, so BuySoulGoldTopTips is bound whenever it is used
            // there.
            if (showSoul)
            {
                // 显示打开英雄箱子的功能
                //获取箱子根节点
                SoulTx = FindChild("UiwinLight");
                //找到箱子需要的控件
                soulLockBtn = FindWidget<LJUIButton>("Button");
                soulLockBtn.AddMsgHandler(OnSoulLockBtnClick);
                SoulCheckBtn = FindWidget<LJUIButton>("LJUIButtonGoldSoulCheck");
                SoulBackBtn = FindWidget<LJUIButton>("LJUIButtonGoldSoulBack");
                SoulCheckBtn.AddMsgHandler(OnSoulcheckBtnClick);
                SoulBackBtn.AddMsgHandler(OnSoulbackBtnClick);
                weakHero = new HeroWrapper();
                weakHero.IconPhoto = FindWidget<LJUIImage>("LJUIImageWeekHeroIcon");
                weakHero.clickBtn = FindWidget<LJUIButton>("LJUIButtonWeekHero");
                // Scene names are numbered from 1, so index i uses the suffix i + 1. For example,
                // index 0 binds "LJUIImageHeroEquip1".
                dayHeros = new HeroWrapper[3];
                for (int i = 0; i < 3; i++)
                {
                    dayHeros[i] = new HeroWrapper();
                    dayHeros[i].IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroEquip" + (i + 1));
                    dayHeros[i].IconChip = FindWidget<LJUIImage>("LJUIImageChipSoulIcon" + (i + 1));
                    dayHeros[i].clickBtn = FindWidget<LJUIButton>("LJUIButtonHeroIcon" + (i + 1));
                }
                BuySoulGoldTopTips = FindWidget<LJUILabel>("LJUILabelGoldSoulSpendValue");
                BuySoulGoldBottomTips = FindWidget<LJUILabel>("LJUILabelGoldSpendSoulValue");

                gSoulBtn = FindWidget<LJUIButton>("LJUIButtonGoldSoulTen");

                gSoulBtn.AddMsgHandler(OnSoulBtnClick);
            }
            #endregion

            InitalUIValue();
        }

        /// <summary>
        /// Returns every cost, countdown and free widget to hidden. SetData calls this before
        /// UpdateInfo, so the update methods start from a known visibility. It also reloads the tip
        /// flags and the ticket ids, which must be set before GetBagItem runs in UpdateInfo.
        /// </summary>
        private void InitalUIValue()
        {
            sLeftTimeLabel.SetVisible(false);
            sCostLabel2.SetVisible(false);
            sCostValLabel2.SetVisible(false);
            sLeftTimeLabel2.SetVisible(false);
            sFreeLabel2.SetVisible(false);
            sMoneyIcon2.SetVisible(false);

            gCostLabel.SetVisible(false);
            gCostValLabel.SetVisible(false);
            gLeftTimeLabel.SetVisible(false);
            gFreeLabel.SetVisible(false);

            gCostLabel2.SetVisible(false);
            gCostValLabel2.SetVisible(false);
            gLeftTimeLabel2.SetVisible(false);
            gFreeLabel2.SetVisible(false);
            gMoneyIcon.SetVisible(false);
            gMoneyIcon2.SetVisible(false);

            sFreeLabel2.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);

            sCurSilvervolume.SetVisible(false);
            sSilvervolumeNum.SetVisible(false);
            sCurGoldvolume.SetVisible(false);
            sGoldvolumeNum.SetVisible(false);

            // soulLockBtn is null outside the soul layout. When the VIP level opens the soul box,
            // the lock is hidden.
            if (bOpenSoul && soulLockBtn != null)
            {
                soulLockBtn.Visible = false;
            }

            CheckTips();

            InitLiangjiangJuan();
        }

        /// <summary>
        /// 检查奖励提示
        /// </summary>
        private void CheckTips()
        {
            // Draw counts are stored as strings in player settings. A missing value is saved as
            // "0" first, so the int.Parse calls always see text. The variable silverCount is
            // reused for the gold count.
            string silverCount = LJPlayerSetting.Instance.GetField<string>("SDrawed");
            if (string.IsNullOrEmpty(silverCount))
            {
                LJPlayerSetting.Instance.SaveField("SDrawed", "0");
                silverCount = "0";
            }

            int sCount = int.Parse(silverCount);
            silverCount = LJPlayerSetting.Instance.GetField<string>("GDrawed");
            if (string.IsNullOrEmpty(silverCount))
            {
                LJPlayerSetting.Instance.SaveField("GDrawed", "0");
                silverCount = "0";
            }

            int gCount = int.Parse(silverCount);
            // A count above 1 counts as drawn before. Counts 0 and 1 both keep the first-draw
            // tips. For example, gCount 2 shows goldTips and hides firstGoldTips.
            if (sCount > 1)
            {
                silverTips.SetVisible(false);
            }
            else
            {
                silverTips.SetVisible(true);
            }

            if (gCount > 1)
            {
                goldTips.SetVisible(true);
                firstGoldTips.SetVisible(false);
            }
            else
            {
                goldTips.SetVisible(false);
                firstGoldTips.SetVisible(true);
            }
        }

        /// <summary>
        /// Shown only in the soul layout before the VIP level opens the box; clicking it just
        /// reports the error.
        /// </summary>
        private void OnSoulLockBtnClick(object obj)
        {
            //此功能VIP未开启
            LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ErrorMsgSoulBoxVipNone, string.Empty);
        }

        private void OnCloseBtnClick(object obj)
        {
            // CloseBtnClickEvent comes from the base panel.
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Slides the silver section up. The offset is applied to the current position, so the
        /// section returns to its start only when check and back clicks alternate. A missing node
        /// makes the click do nothing.
        /// </summary>
        private void OnScheckBtnClick(object obj)
        {
            Transform silverTransform = FindChild("LJUISilver", cachedTransform, false);

            if (silverTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(silverTransform.gameObject,
                    silverTransform.localPosition, silverTransform.localPosition + TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Reverse of OnScheckBtnClick: subtracts TargetPos from the current position.
        /// </summary>
        private void OnSbackBtnClick(object obj)
        {
            Transform silverTransform = FindChild("LJUISilver", cachedTransform, false);

            if (silverTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(silverTransform.gameObject,
                    silverTransform.localPosition, silverTransform.localPosition - TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Same slide as the silver check, applied to the gold section.
        /// </summary>
        private void OnGcheckBtnClick(object obj)
        {
            Transform goldTransform = FindChild("LJUIGold", cachedTransform, false);

            if (goldTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(goldTransform.gameObject,
                    goldTransform.localPosition, goldTransform.localPosition + TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Reverse slide for the gold section.
        /// </summary>
        private void OnGbackBtnClick(object obj)
        {
            Transform goldTransform = FindChild("LJUIGold", cachedTransform, false);

            if (goldTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(goldTransform.gameObject,
                    goldTransform.localPosition, goldTransform.localPosition - TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Same slide for the soul section. Its local is named goldTransform, but it refers to
        /// "LJUISoul".
        /// </summary>
        private void OnSoulcheckBtnClick(object obj)
        {
            Transform goldTransform = FindChild("LJUISoul", cachedTransform, false);

            if (goldTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(goldTransform.gameObject,
                    goldTransform.localPosition, goldTransform.localPosition + TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Reverse slide for the soul section.
        /// </summary>
        private void OnSoulbackBtnClick(object obj)
        {
            Transform goldTransform = FindChild("LJUISoul", cachedTransform, false);

            if (goldTransform != null)
            {
                LJUIActionUtils.Action_LocalPosition(goldTransform.gameObject,
                    goldTransform.localPosition, goldTransform.localPosition - TargetPos, OpenTime,
                    OnMoveDone, false);
            }
        }

        /// <summary>
        /// Completion callback for every slide. It takes no action.
        /// </summary>
        private void OnMoveDone(object obj)
        {
        }

        /// <summary>
        /// Refreshes only when the base panel accepts the data. The refresh always resets
        /// visibility before showing boxes.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                InitalUIValue();
                UpdateInfo(data as LJUIDataBox);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Must be called before SetData for the soul slots to be filled, because UpdateSoulBox
        /// returns while heroCfg is null.
        /// </summary>
        public void FillHeroCfgData(LJDtHeroCfg heroCfg, LJDtPItemCfg itemCfg)
        {
            this.heroCfg = heroCfg;
            this.itemCfg = itemCfg;
        }

        /// <summary>
        /// Hides every box, then sets the gold countdown text from the raw player box list. After
        /// that it shows and updates each box present in the UI dictionary. Last, it applies soul
        /// preview mode when the VIP level can see the soul box but not open it.
        /// </summary>
        private void UpdateInfo(LJUIDataBox data)
        {
            HideAllBoxes();

            for (int i = 0; i < data.pdt.Boxes.Count; i++)
            {
                // Only gold entries change the countdown labels. The field RemainTime is a label,
                // while Boxes[i].RemainTime is the data value.
                if (data.pdt.Boxes[i].BoxType == LJDtBox.LJBoxTypeEnum.BoxGold)
                {
                    //如果下次抽取时间还没有减到最后1秒的时候，还在倒计时
                    if (data.pdt.Boxes[i].RemainTime != 1)
                    {
                        if (!RemainTime.Visible)
                        {
                            RemainTime.Visible = true;
                        }

                        string remainTim =
                            LJUIUtils.Instance.GetString("TakeOutOne", new string[]
                            {data.pdt.Boxes[i].RemainTime.ToString()});

                        RemainTime.SetText(remainTim);
                        NextTimeGetHero.Visible = false;
                    }
                    else
                    {
                        NextTimeGetHero.Visible = true;
                        RemainTime.Visible = false;
                    }
                }
            }

            // This dictionary, not data.pdt.Boxes, decides which boxes become visible.
            Dictionary<LJDtBox.LJBoxTypeEnum, BoxUIData> Boxes = data.Boxes;
            //开启英雄碎片箱后，箱子数量为3
            if (Boxes.Count > 2)
            {
                showSoulBox = true;
            }

            // A box type missing from the dictionary stays hidden by HideAllBoxes. An entry of any
            // type not listed in the switch is shown but not updated.
            foreach (var kvp in Boxes)
            {
                ShowBox(kvp.Key);
                switch (kvp.Key)
                {
                    //秘宝箱子
                    case LJDtBox.LJBoxTypeEnum.BoxSilver:
                        UpdateSilverBox(kvp.Value);
                        break;
                    //魂石箱子
                    case LJDtBox.LJBoxTypeEnum.BoxGold:
                        UpdateGoldBox(kvp.Value);
                        break;
                    //英雄箱子
                    case LJDtBox.LJBoxTypeEnum.BoxSoul:
                        UpdateSoulBox(kvp.Value);
                        break;
                }
            }

            // Preview mode: the box is shown with the six-draw cost even though no soul entry
            // filled it.
            if (bLookSoul && !bOpenSoul)
            {
                UpdateSoulBoxLook();
            }
        }

        /// <summary>
        /// Builds the node name from the enum's numeric value. For example, a value n gives
        /// "LJUIPanelBoxn". It activates that node's parent, so the parent holds the whole box.
        /// </summary>
        private void ShowBox(LJDtBox.LJBoxTypeEnum type)
        {
            string BoxName = string.Format("{0}{1}", "LJUIPanelBox", (byte) type);
            Transform StoneBox = FindChild(BoxName, cachedTransform);
            if (StoneBox != null)
            {
                UIUtils.SetActive(StoneBox.parent.gameObject, true);
            }
        }

        /// <summary>
        /// Walks every numeric enum value from BoxGold through BoxSoul inclusive. A box type
        /// outside that range would not be hidden.
        /// </summary>
        private void HideAllBoxes()
        {
            for (LJDtBox.LJBoxTypeEnum type = LJDtBox.LJBoxTypeEnum.BoxGold;
                type <= LJDtBox.LJBoxTypeEnum.BoxSoul;
                type++)
            {
                string BoxName = string.Format("{0}{1}", "LJUIPanelBox", (byte) type);
                Transform StoneBox = FindChild(BoxName, cachedTransform);
                if (StoneBox != null)
                {
                    UIUtils.SetActive(StoneBox.parent.gameObject, false);
                }
            }
        }

        /// <summary>
        /// Three states. Without free chances (Times 0), the paid cost is shown. With free chances
        /// and a future deadline, the cost plus a countdown is shown. With free chances and a
        /// passed deadline, a free draw is shown. Holding any ticket switches single-draw costs to
        /// "X 1" with the ticket sprite. The ten-draw uses tickets only when at least 10 are held.
        /// For example, with 7 tickets: single shows "X 1" with the ticket sprite, ten shows
        /// TenMoney with the money sprite, and the counter shows "X 7".
        /// </summary>
        private void UpdateSilverBox(BoxUIData box)
        {
            #region 秘宝箱子
            // Stored for OnSTimerUpdate, which recomputes the time left on each tick.
            sDeadLine = box.DeadLineTime;
            TimeSpan timeLeft = box.DeadLineTime - LJTime.ServerTime;
            // The money costs are written first. The ticket branches below overwrite them with "X
            // 1"/"X 10" when tickets are held.
            sCostValLabel.SetText(box.OnceMoney.Number.ToString());
            sCostValLabel2.SetText(box.OnceMoney.Number.ToString());
            sTenCostLabel.SetText(box.TenMoney.Number.ToString());
            LJDtBagItem bagItem = GetBagItem(_SilverItemID);
            sSilvervolumeNum.SetVisible(true);
            sCurSilvervolume.SetVisible(true);
            if (bagItem != null)
            {
                if (bagItem.Number >= 10)
                {
                    sMoneyIcon3.SetSpriteByName("UINewIconRouleauGold");
                    sTenCostLabel.SetText("X 10");
                }
                else
                {
                    sMoneyIcon3.SetSpriteByName("UINewIconMoney");
                }

                sSilvervolumeNum.SetText("X " + bagItem.Number);
            }
            else
            {
                sMoneyIcon3.SetSpriteByName("UINewIconMoney");
                sSilvervolumeNum.SetText("X " + 0);
            }


            //表示没有免费的求抽取机会
            if (box.Times == 0)
            {
                // No free chances remain. These lines set the same icons as above and add the
                // ticket sprite for the two single-draw icons.
                if (bagItem != null)
                {
                    sCostValLabel2.SetText("X 1");
                    sCostValLabel.SetText("X 1");
                    sMoneyIcon.SetSpriteByName("UINewIconRouleauGold");
                    sMoneyIcon2.SetSpriteByName("UINewIconRouleauGold");
                    if (bagItem.Number >= 10)
                    {
                        sMoneyIcon3.SetSpriteByName("UINewIconRouleauGold");
                        sTenCostLabel.SetText("X 10");
                    }
                    else
                    {
                        sMoneyIcon3.SetSpriteByName("UINewIconMoney");
                    }
                }
                else
                {
                    sMoneyIcon.SetSpriteByName("UINewIconMoney");
                    sMoneyIcon2.SetSpriteByName("UINewIconMoney");
                    sMoneyIcon3.SetSpriteByName("UINewIconMoney");
                }

                // SBoxFree on the shared box data mirrors what the panel shows, and the tick
                // handler updates it again.
                sFreeLabel.SetTextByKeyWord("FreeChanceOver", string.Empty, string.Empty);
                sCostLabel2.SetVisible(true);
                sMoneyIcon2.SetVisible(true);
                sCostValLabel2.SetVisible(true);
                sLeftTimeLabel2.SetVisible(false);
                sLeftTimeLabel.SetVisible(false);
                sFreeLabel2.SetVisible(false);
                //若没有次数则使用元宝
                LJUIDataBox.Instance.SBoxFree = false;
                UIUtils.SetActive(silverFreeTran.gameObject, true);
            }
            else
            {
                // The label shows the number of free chances. It is hidden again below if the
                // deadline has not passed.
                sFreeLabel2.SetTextByKeyWord("FreeChance", box.Times.ToString(), string.Empty);
                sFreeLabel2.SetVisible(true);
                //有免费次数
                LJUIDataBox.Instance.SBoxFree = true;

                // The free draw is not ready yet. The timer calls OnSTimerUpdate, which cancels
                // the timer itself once the deadline passes.
                if (timeLeft > TimeSpan.Zero)
                {
                    if (bagItem != null)
                    {
                        sCostValLabel2.SetText("X 1");
                        sCostValLabel.SetText("X 1");
                        sMoneyIcon.SetSpriteByName("UINewIconRouleauGold");
                        sMoneyIcon2.SetSpriteByName("UINewIconRouleauGold");
                    }
                    else
                    {
                        sMoneyIcon.SetSpriteByName("UINewIconMoney");
                        sMoneyIcon2.SetSpriteByName("UINewIconMoney");
                    }


                    sCostLabel2.SetVisible(true);
                    sCostValLabel2.SetVisible(true);
                    sLeftTimeLabel2.SetVisible(true);
                    sFreeLabel2.SetVisible(false);
                    //若没有次数则使用元宝
                    LJUIDataBox.Instance.SBoxFree = false;
                    sMoneyIcon2.SetVisible(true);
                    sTimerId = SetTimer(1.0f, OnSTimerUpdate, false);
                    UIUtils.SetActive(silverFreeTran.gameObject, true);
                }
                else
                {
                    // The free draw is ready. Any running countdown is cancelled, and its id is
                    // reset so a later refresh starts a new one.
                    if (bagItem != null)
                    {
                        sCostValLabel2.SetText("X 1");
                        sCostValLabel.SetText("X 1");
                        sMoneyIcon2.SetSpriteByName("UINewIconRouleauGold");
                    }
                    else
                    {
                        sMoneyIcon2.SetSpriteByName("UINewIconMoney");
                    }

                    sLeftTimeLabel.SetVisible(true);
                    sLeftTimeLabel.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                    sCostLabel2.SetVisible(false);
                    sCostValLabel2.SetVisible(false);
                    sLeftTimeLabel2.SetVisible(false);
                    sFreeLabel2.SetVisible(true);
                    LJUIDataBox.Instance.SBoxFree = true;
                    sMoneyIcon2.SetVisible(false);
                    if (sTimerId != -1)
                    {
                        CancelTimer(sTimerId);
                        sTimerId = -1;
                    }
                    UIUtils.SetActive(silverFreeTran.gameObject, false);
                }
            }

            #endregion
        }

        /// <summary>
        /// Recomputes the time left from sDeadLine each tick. While it is positive, both countdown
        /// labels show the "FreeLater" text. Once it reaches zero, the timer is cancelled and the
        /// widgets switch to the free state, matching the ready branch of UpdateSilverBox.
        /// </summary>
        private void OnSTimerUpdate(object obj)
        {
            var timeLeft = sDeadLine - LJTime.ServerTime;
            if (timeLeft > TimeSpan.Zero)
            {
                string laterStr =
                LJUIUtils.Instance.GetString("FreeLater", new string[]
                {
                    LJUIUtils.Instance.GetCountDownTime(timeLeft, true)
                });

                sLeftTimeLabel.SetTextByKeyWord("FreeLater", LJUIUtils.Instance.GetCountDownTime(timeLeft, true), string.Empty);
                sLeftTimeLabel2.SetTextByKeyWord("FreeLater", LJUIUtils.Instance.GetCountDownTime(timeLeft, true), string.Empty);
                sLeftTimeLabel.SetVisible(true);
                sLeftTimeLabel2.SetVisible(true);
                sFreeLabel2.SetVisible(false);
                LJUIDataBox.Instance.SBoxFree = false;
            }
            else
            {
                CancelTimer(sTimerId);
                sTimerId = -1;
                sFreeLabel.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                sLeftTimeLabel.SetVisible(false);
                sLeftTimeLabel2.SetVisible(false);
                sLeftTimeLabel2.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                sCostLabel2.SetVisible(false);
                sCostValLabel2.SetVisible(false);
                sMoneyIcon2.SetVisible(false);
                sFreeLabel2.SetVisible(true);
                //有免费次数
                LJUIDataBox.Instance.SBoxFree = true;
            }
        }

        /// <summary>
        /// Writes the shared selection before sending, so the handler of the message can read it.
        /// </summary>
        private void OnSilverBuyOneBtnClick(object obj)
        {
            LJUIDataBox.Instance.CurDrawBox = LJDtBox.LJBoxTypeEnum.BoxSilver;
            LJUIDataBox.Instance.CurDrawCount = 1;
            SendMessage(SBuyOneClickEvent);
        }

        /// <summary>
        /// Same as the single-draw click, with a draw count of 10.
        /// </summary>
        private void OnSilverBuyTenBtnClick(object obj)
        {
            LJUIDataBox.Instance.CurDrawBox = LJDtBox.LJBoxTypeEnum.BoxSilver;
            LJUIDataBox.Instance.CurDrawCount = 10;
            SendMessage(SBuyTenClickEvent);
        }

        /// <summary>
        /// Uses only the deadline to choose between two states: a countdown with cost while it lies
        /// ahead, and free once it has passed. The Times value is not checked. Ticket rules match
        /// the silver box: any held ticket shows "X 1" on the single draw, and 10 or more switch
        /// the ten-draw to tickets.
        /// </summary>
        private void UpdateGoldBox(BoxUIData box)
        {
            #region 黄金箱子
            gDeadLine = box.DeadLineTime;
            TimeSpan timeLeft = box.DeadLineTime - LJTime.ServerTime;
            gCostValLabel.SetText(box.OnceMoney.Number.ToString());
            gCostValLabel2.SetText(box.OnceMoney.Number.ToString());
            gTenCostLabel.SetText(box.TenMoney.Number.ToString());

            LJDtBagItem bagItem = GetBagItem(_GoldItemID);

            // Deadline in the future: cost is shown and a countdown timer starts. OnGTimerUpdate
            // cancels that timer once the deadline passes.
            if (timeLeft > TimeSpan.Zero)
            {
                if (bagItem != null)
                {
                    gCostValLabel2.SetText("X 1");
                    gCostValLabel.SetText("X 1");
                    gMoneyIcon.SetSpriteByName("UINewIconRouleauJewel");
                    gMoneyIcon2.SetSpriteByName("UINewIconRouleauJewel");
                }
                else
                {
                    gMoneyIcon.SetSpriteByName("UINewIconDiamond");
                    gMoneyIcon2.SetSpriteByName("UINewIconDiamond");
                }

                gCostLabel.SetVisible(true);
                gCostValLabel.SetVisible(true);
                gFreeLabel.SetVisible(false);

                gCostLabel2.SetVisible(true);
                gCostValLabel2.SetVisible(true);
                gLeftTimeLabel2.SetVisible(true);
                gFreeLabel2.SetVisible(false);
                //若没有次数则使用元宝
                LJUIDataBox.Instance.GBoxFree = false;
                gMoneyIcon.SetVisible(true);
                gMoneyIcon2.SetVisible(true);
                gTimerId = SetTimer(1.0f, OnGTimerUpdate, false);
            }
            else
            {
                // Deadline passed: the free text is shown and any running countdown is cancelled.
                gCostLabel.SetVisible(false);
                gCostValLabel.SetVisible(false);
                gLeftTimeLabel.SetVisible(false);
                gFreeLabel.SetVisible(true);
                gFreeLabel.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                //有免费次数
                LJUIDataBox.Instance.GBoxFree = true;

                gCostLabel2.SetVisible(false);
                gCostValLabel2.SetVisible(false);
                gLeftTimeLabel2.SetVisible(false);
                gFreeLabel2.SetVisible(true);
                gFreeLabel2.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                gMoneyIcon.SetVisible(false);
                gMoneyIcon2.SetVisible(false);
                if (gTimerId != -1)
                {
                    CancelTimer(gTimerId);
                    gTimerId = -1;
                }

            }

            // The ten-draw icon and the bag counter depend only on the ticket count, not on the
            // free state.
            sGoldvolumeNum.SetVisible(true);
            sCurGoldvolume.SetVisible(true);
            if (bagItem != null)
            {
                if (bagItem.Number >= 10)
                {
                    gMoneyIcon3.SetSpriteByName("UINewIconRouleauJewel");
                    gTenCostLabel.SetText("X 10");
                }
                else
                {
                    gMoneyIcon3.SetSpriteByName("UINewIconDiamond");
                }

                sGoldvolumeNum.SetText("X " + bagItem.Number);
            }
            else
            {
                sGoldvolumeNum.SetText("X " + 0);
            }

            #endregion
        }

        /// <summary>
        /// Same tick logic as OnSTimerUpdate, driven by gDeadLine. When the deadline passes it
        /// switches only the first-set gold widgets to free.
        /// </summary>
        private void OnGTimerUpdate(object obj)
        {
            var timeLeft = gDeadLine - LJTime.ServerTime;
            if (timeLeft > TimeSpan.Zero)
            {
                string laterStr =
                    LJUIUtils.Instance.GetString("FreeLater", new string[]
                    {
                        LJUIUtils.Instance.GetCountDownTime(timeLeft, true)
                    });

                gLeftTimeLabel.SetTextByKeyWord("FreeLater", LJUIUtils.Instance.GetCountDownTime(timeLeft, true), string.Empty);
                gLeftTimeLabel2.SetTextByKeyWord("FreeLater", LJUIUtils.Instance.GetCountDownTime(timeLeft, true), string.Empty);
                gLeftTimeLabel.SetVisible(true);
                gLeftTimeLabel2.SetVisible(true);
                gFreeLabel.SetVisible(false);
                LJUIDataBox.Instance.GBoxFree = false;
            }
            else
            {
                CancelTimer(gTimerId);
                gTimerId = -1;
                gFreeLabel.SetTextByKeyWord("FreeNow", string.Empty, string.Empty);
                gLeftTimeLabel.SetVisible(false);
                gLeftTimeLabel2.SetVisible(false);
                gFreeLabel.SetVisible(true);
                //有免费次数
                LJUIDataBox.Instance.GBoxFree = true;
            }
        }

        /// <summary>
        /// Preview for a VIP level that can see but not open the soul box. It shows the box and the
        /// six-draw cost from the shared data.
        /// </summary>
        private void UpdateSoulBoxLook()
        {
            ShowBox(LJDtBox.LJBoxTypeEnum.BoxSoul);
            BuySoulGoldTopTips.SetText(LJUIDataBox.Instance.SoulSixCost.ToString());
        }

        /// <summary>
        /// Requires exactly four drop entries. Entry 0 is a hero id looked up in heroCfg. Entries 1
        /// to 3 are item ids looked up in itemCfg and placed in dayHeros[0..2]. Each id is stored
        /// as a string in the slot button's userData, and the click handlers parse it back.
        /// </summary>
        private void UpdateSoulBox(BoxUIData box)
        {
            //checkingList没有数据则以为没有开启对应VIP功能直接退出
            if (box.DropBoxes == null || box.DropBoxes.Count != 4)
            {
                return;
            }

            if (heroCfg == null)
            {
                return;
            }
            BuySoulGoldTopTips.SetText(box.OnceMoney.Number.ToString());
            BuySoulGoldBottomTips.SetText(box.OnceMoney.Number.ToString());
            LJDtHeroTab checkHeroTab = heroCfg.GetTab(box.DropBoxes[0].Id) as LJDtHeroTab;
            weakHero.FillData(box.DropBoxes[0].Id, checkHeroTab.IconResId, false);
            weakHero.clickBtn.userData = box.DropBoxes[0].Id.ToString();
            weakHero.clickBtn.AddMsgHandler(OnHeroDescClick);
            for (int i = 1; i < 4; i++)
            {
                LJDtPItemTab checkHeroTab2 = itemCfg.GetTab(box.DropBoxes[i].Id) as LJDtPItemTab;
                dayHeros[i - 1].FillData(box.DropBoxes[i].Id, checkHeroTab2.IconResId, true);
                dayHeros[i - 1].clickBtn.userData = box.DropBoxes[i].Id.ToString();
                dayHeros[i - 1].clickBtn.AddMsgHandler(OnHeroSpriteDescClick);
            }
        }

        /// <summary>
        /// userData holds the hero id from UpdateSoulBox. It sets the book's hero to view in
        /// description-only mode and then opens the book panel.
        /// </summary>
        private void OnHeroDescClick(object obj)
        {
            LJUIButton item = obj as LJUIButton;
            int heroId = Convert.ToInt32(item.userData);
            LJUIDataBook.Instance.CurCheckHeroId = (heroId);
            //进入只用于查看英雄卡片
            LJUIDataBook.Instance.OnlyShowHeroDesc = true;
            
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroGroup, true, false, false);
        }

        /// <summary>
        /// userData holds an item id. The search walks all hero tabs in key order and keeps the
        /// first hero whose FragId matches. When nothing matches, heroId stays -1 and the click
        /// does nothing. This uses the config from LJUIUtils, and its local heroCfg hides the field
        /// of the same name.
        /// </summary>
        private void OnHeroSpriteDescClick(object obj)
        {
            LJUIButton item = obj as LJUIButton;
            int heroId = -1;
            int chipID = Convert.ToInt32(item.userData);
            LJDtHeroCfg heroCfg = LJUIUtils.Instance.GetHeroCfg();
            if (heroCfg != null)
            {
                List<int> list = heroCfg.GetTabKeys();
                for (int i = 0; i < list.Count; i++)
                {
                    int id = list[i];
                    LJDtHeroTab tab = heroCfg.GetTab(id) as LJDtHeroTab;
                    if (tab.FragId == chipID)
                    {
                        heroId = id;
                        break;
                    }
                }
            }

            if (heroId == -1)
            {
                return;
            }
            LJUIDataBook.Instance.CurCheckHeroId = (heroId);
            //进入只用于查看英雄卡片
            LJUIDataBook.Instance.OnlyShowHeroDesc = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroGroup, true, false, false);
        }

        /// <summary>
        /// The soul draw always requests 6 draws.
        /// </summary>
        private void OnSoulBtnClick(object obj)
        {
            LJUIDataBox.Instance.CurDrawBox = LJDtBox.LJBoxTypeEnum.BoxSoul;
            LJUIDataBox.Instance.CurDrawCount = 6;
            SendMessage(GBuySoulClickEvent);
        }

        /// <summary>
        /// Single gold draw: sets the selection and sends GBuyOneClickEvent.
        /// </summary>
        private void OnGoldBuyOneBtnClick(object obj)
        {
            LJUIDataBox.Instance.CurDrawBox = LJDtBox.LJBoxTypeEnum.BoxGold;
            LJUIDataBox.Instance.CurDrawCount = 1;
            SendMessage(GBuyOneClickEvent);
        }

        /// <summary>
        /// Ten gold draws: sets the selection and sends GBuyTenClickEvent.
        /// </summary>
        private void OnGoldBuyTenBtnClick(object obj)
        {
            LJUIDataBox.Instance.CurDrawBox = LJDtBox.LJBoxTypeEnum.BoxGold;
            LJUIDataBox.Instance.CurDrawCount = 10;
            SendMessage(GBuyTenClickEvent);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            return base.Show(arg);
        }

        /// <summary>
        /// Hides the soul-box root when this panel leaves the top, and SwitchTop shows it again. In
        /// the non-soul layout the root is null and nothing changes.
        /// </summary>
        public override void SwitchBack()
        {
            base.SwitchBack();
            if (SoulTx != null)
            {
                SoulTx.gameObject.SetActive(false);
            }
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            if (SoulTx != null)
            {
                SoulTx.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// If the scale animation is unfinished, it only sets delayDestroy and returns, clearing
        /// nothing. Otherwise it drops widget references and then lets the base panel destroy
        /// itself.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            closeBtn = null;
            sCheckBtn = null;
            sBackBtn = null;
            gCheckBtn = null;
            gBackBtn = null;
            sCostValLabel = null;
            sFreeLabel = null;
            sLeftTimeLabel = null;
            sCostLabel2 = null;
            sCostValLabel2 = null;
            sFreeLabel2 = null;
            sLeftTimeLabel2 = null;
            sTenCostLabel = null;
            sBuyOneBtn = null;
            sBuyTenBtn = null;
            sMoneyIcon2 = null;
            sMoneyIcon = null;

            gCostLabel = null;
            gCostValLabel = null;
            gFreeLabel = null;
            gLeftTimeLabel = null;

            gCostLabel2 = null;
            gCostValLabel2 = null;
            gFreeLabel2 = null;
            gLeftTimeLabel2 = null;
            gMoneyIcon = null;
            gMoneyIcon2 = null;

            gTenCostLabel = null;
            gBuyOneBtn = null;
            gBuyTenBtn = null;

            silverTips = null;
            goldTips = null;
            firstGoldTips = null;


            sCurSilvervolume = null;
            sSilvervolumeNum = null;
            sCurGoldvolume = null;
            sGoldvolumeNum = null;

            soulLockBtn = null;
            RemainTime = null;
            NextTimeGetHero = null;
            base.Destroy();
        }

        #region 设置抽奖卷子的数量和ID

        /// <summary>
        /// Expects DrawBoxReel to hold exactly two entries, silver first and gold second. Each
        /// entry has the form "x|id" with exactly two parts. For example, "A|25" splits into ["A",
        /// "25"] and gives id 25. The id is also published to LJUIDataBoxUI.Instance. int.Parse
        /// throws on a non-numeric id, and any other shape leaves the id unchanged.
        /// </summary>
        private void InitLiangjiangJuan()
        {
            LJDtGameMasterTab gameMasterTab = LJUIUtils.Instance.GetGameMasterTab();
            if (gameMasterTab != null)
            {
                if (gameMasterTab.DrawBoxReel != null)
                {
                    if (gameMasterTab.DrawBoxReel.Count == 2)
                    {
                        string Silver = gameMasterTab.DrawBoxReel[0];
                        string[] array = Silver.Split('|');
                        if (array.Length == 2)
                        {
                            _SilverItemID = int.Parse(array[1]);
                            LJUIDataBoxUI.Instance.SilverVolumeID = _SilverItemID;
                        }

                        string Gold = gameMasterTab.DrawBoxReel[1];
                        string[] array2 = Gold.Split('|');
                        if (array2.Length == 2)
                        {
                            _GoldItemID = int.Parse(array2[1]);
                            LJUIDataBoxUI.Instance.GoldVolumeID = _GoldItemID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of the player's bag that returns the first item with the given id, or
        /// null. It needs _playerMe, which is set in OnDataQueried before any widget is bound.
        /// </summary>
        private LJDtBagItem GetBagItem(int id)
        {
            foreach (var item in _playerMe.BagItems)
            {
                if (item.ItemId == id)
                {
                    return item;
                }
            }
            return null;
        }

        #endregion
    }
}
