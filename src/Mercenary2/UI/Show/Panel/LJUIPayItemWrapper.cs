/*
 * Models one buyable entry in a scrolling recharge list. The constructor copies a VipPayItem's
 * values into fields. FillData then finds the entry's widgets in the list by the entry name,
 * resets them to a hidden default, and lays them out according to _type. It ends by registering
 * the click handlers. OnDiscountTime runs at the end of FillData and may overwrite the price,
 * caption and product id with a time-limited discount, so OnButtonClick orders whatever those
 * fields hold when it is clicked. Destroy releases the image widgets and drops the other
 * references.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPayItemWrapper
    {
        /// <summary>
        /// FillData compares _type against these three values to pick a layout. Any other value
        /// matches no branch and keeps only the common setup.
        /// </summary>
        const int VIP_MOUTH_CARD = 0;
        const int VIP_PAY = 1;
        const int VIP_BIG_MOUTH_CARD = 2;
        const string VIP_MOUTH_CARD_ICON = "UINewIconVipMounth";
        const string VIP_PAY_ICON = "UINewIconVipIcon";
        const string KEYWORD_RMB = "RMB";
        /// <summary>
        /// This key is resolved through LJUIUtils.GetString in the constructor. The resulting text
        /// is written to labelSpecial while a discount is active.
        /// </summary>
        const string KEYWORD_SPECIAL = "HalfSellCaption";
        /// <summary>
        /// Forms the entry name by appending the list index, e.g. index 3 gives LJUIButtonSelect3.
        /// Every widget lookup in FillData is scoped by that name.
        /// </summary>
        const string INSTANCE_ITEMNAME = "LJUIButtonSelect";

        public int _itemId = 0;
        public int _yrmb = 0; //原价
        /// <summary>
        /// _rmb is sent as the order total in OnButtonClick. OnDiscountTime can replace it, and
        /// _yrmb, with the discount table's values.
        /// </summary>
        public int _rmb = 0;
        public string _spendInfo = string.Empty;
        public int _GiftID = 0; // 商城里的gift内容的表格ID
        public int _dollar = 0;
        public int _type = 0;
        /// <summary>
        /// A value of 1 shows imgBestValue and 2 shows imgMostPopular; any other value shows
        /// neither. The card branches in FillData can hide both again.
        /// </summary>
        public int _nConnerIsShow = 0;
        public string _caption = string.Empty;
        /// <summary>
        /// For a VIP_PAY entry, zero selects the first-purchase layout with the first-buy badge and
        /// bonus amount. Any other value hides the bonus line.
        /// </summary>
        int _iPayTime = 0;
        string rmbText = string.Empty;
        string OriginalrmbText = string.Empty;

        /// <summary>
        /// For both card types, zero hides every corner badge, while a non-zero value is shown in
        /// labelMonthCount and reveals labelVipSlefy. It is also the argument for the spend-info
        /// keyword text.
        /// </summary>
        int _iVipMouth = 0;
        int nOrMult = 0;
        string specialText = string.Empty;
        public string _goodId = string.Empty;
        public string WrapperName = string.Empty;

        string firstInfo = string.Empty;
        public LJUIImage imageSelectIcon;
        public LJUIImage imageConner;
        public LJUILabel labelCaption;
        public LJUILabel labelAmount;
        public LJUILabel labelSpendInfo;
        public LJUIImage labelRecommoned;
        public LJUIButton btnSelect;
        public LJUILabel labelSpecial;
        public LJUILabel labelDiscount;
        public LJUILabel labelVipMonthlyInfo;
        public LJUILabel labelDiamondPerDay;
        public LJUILabel labelPresentCount;
        public LJUILabel labelAddVipExp;
        public LJUILabel labelMonthCount;
        public LJUILabel labelVipEveryday;
        public LJUILabel labelBigCardInfo1;
        public LJUILabel labelBigCardInfo2;
        public LJUIButton btnBigCardGift;
        public LJUILabel labelBigCardInfo3;
        public LJUILabel labelyRMBBigCard;
        public LJUILabel labelRMBBigCard;
        public LJUIImage imgCardytn;
        public LJUILabel labelVipSlefy;
        public LJUIImage imgBestValue;
        public LJUIImage imgMostPopular;
        public LJUIImage imgFirstBuy;
        public LJUIImage imgSelectIcon;
        public LJUIImage imageRedLine;

        /// <summary>
        /// Feed the amount labels. The amount line starts as GeneralAdd + Count and the bonus line
        /// shows FirstAdd - GeneralAdd; e.g. Count 60, GeneralAdd 6 and FirstAdd 60 give 66 and 54.
        /// </summary>
        int Count = 0;
        int GeneralAdd = 0;
        int BuyExp = 0;
        int FirstAdd = 0;

        int Icon = 0;

        int iTimeId = -1;

        /// <summary>
        /// When not null, this describes a discount that stays active until more than DiscountTime
        /// hours have passed since FirstPayTime.
        /// </summary>
        LJDtVipPayTab _discountTab;
        DateTime FirstPayTime;
        bool isDiscout = false;

		/// <summary>
		/// Only copies values; no widget is touched until FillData. The index i is used solely to
		/// build WrapperName, which FillData uses to locate this entry's widgets in the list.
		/// </summary>
		public LJUIPayItemWrapper (VipPayItem item, int i)
		{
            _itemId = item.id;

            _rmb = item.rmbCount;
            _yrmb = item.yrmbCount;
            _GiftID = item.nGfitID;
            _type = item.type;
            _spendInfo = item.spendInfo;
            _nConnerIsShow = item.isRecommed;

            _caption = item.caption;
            nOrMult = item.nOrMult;
            rmbText = item.payText;
            OriginalrmbText = item.OriginalpayText;
            specialText = LJUIUtils.Instance.GetString(KEYWORD_SPECIAL);
            WrapperName = INSTANCE_ITEMNAME + i;

            _iVipMouth = item.iVipMouth;
            _iPayTime = item.PayNum;
            firstInfo = item.firstInfo;
            Icon = item.Icon;
            Count = item.Count;
            GeneralAdd = item.GeneralAdd;
            BuyExp = item.BuyExp;
            FirstAdd = item.FirstAdd;
            _goodId = item.goodId;
            _discountTab = item.discountTab;
            _dollar = item.dollar;
            FirstPayTime = item.FirstPayTime;
		}

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Destroy()
        {
            // Only the image widgets get Destroy called; labels, buttons and _discountTab are just
            // set to null. Each image is null-checked, so a repeated call, or one before FillData,
            // skips them.
            if (imageSelectIcon != null)
            {
                imageSelectIcon.Destroy();
                imageSelectIcon = null;
            }
            if (imageConner != null)
            {
                imageConner.Destroy();
                imageConner = null;
            }
            if (labelRecommoned != null)
            {
                labelRecommoned.Destroy();
                labelRecommoned = null;
            }

            if (imageRedLine != null)
            {
                imageRedLine.Destroy();
                imageRedLine = null;
            }

            labelCaption = null;
            labelAmount = null;
            labelSpendInfo = null;
            btnSelect = null;
            labelSpecial = null;
            labelDiscount = null;
            _discountTab = null;
            labelDiamondPerDay = null;
            labelPresentCount = null;
            labelAddVipExp = null;
            labelMonthCount = null;
            labelVipEveryday = null;
            labelBigCardInfo1 = null;
            labelBigCardInfo2 = null;
            btnBigCardGift = null;
            labelBigCardInfo3 = null;
            labelyRMBBigCard = null;
            labelRMBBigCard = null;
            if(imgCardytn != null)
            {
                imgCardytn.Destroy();
                imgCardytn = null;
            }

            labelVipSlefy = null;

            if (imgBestValue != null)
            {
                imgBestValue.Destroy();
                imgBestValue = null;
            }

            if (imgMostPopular != null)
            {
                imgMostPopular.Destroy();
                imgMostPopular = null;
            }

            if (imgFirstBuy != null)
            {
                imgFirstBuy.Destroy();
                imgFirstBuy = null;
            }

            if (imgSelectIcon != null)
            {
                imgSelectIcon.Destroy();
                imgSelectIcon = null;
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="_list"></param>
        public void FillData(LJUIScrollist _list)
        {
            // A null list leaves every widget field unset and registers no handlers.
            if (_list == null)
            {
                return;
            }

            // Each lookup combines the entry name with a child widget name. Some later uses check
            // the result for null before touching it.
            labelAmount = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelAmount");
            labelCaption = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelSelectCaption");
            imageSelectIcon = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageSelectIcon");
            imageRedLine = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageRedLine");
            labelDiscount = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelDiscount");
            labelDiamondPerDay = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipMoney");
            labelPresentCount = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipMoney1");
            labelAddVipExp = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipMoney2");
            labelMonthCount = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipMoney3");
            labelVipEveryday = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipEveryday");
            labelBigCardInfo1 = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelBigImonthDay");
            labelBigCardInfo2 = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabeBigImonthGross");
            labelBigCardInfo3 = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelBigImonthHero");
            btnBigCardGift = _list.FindWidget<LJUIButton>(WrapperName, "LJUIButtonPack");

            labelyRMBBigCard = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelPriceOriginal");
            imgCardytn = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImagePriceUndue");
            labelRMBBigCard = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelPriceNow");
            labelVipSlefy = _list.FindWidget<LJUILabel>(WrapperName, "LJUILabelVipSlefy");
            imgBestValue = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageBestValue");
            imgMostPopular = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageMostPopular");
            imgFirstBuy = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageFirstBuy");
            imgSelectIcon = _list.FindWidget<LJUIImage>(WrapperName, "LJUIImageSelectIcon2");


            // Every badge and big-card widget starts hidden, so only the branches below decide
            // what appears. Later steps override earlier ones.
            if (imgBestValue != null)
            {
                imgBestValue.Visible = false;
            }

            if (imgMostPopular != null)
            {
                imgMostPopular.Visible = false;
            }

            if (imgFirstBuy != null)
            {
                imgFirstBuy.Visible = false;
            }

            if (labelMonthCount != null)
            {
                labelMonthCount.Visible = false;
            }

            if(labelVipEveryday != null)
            {
                labelVipEveryday.Visible = false;
            }

            labelBigCardInfo1.Visible = false;
            labelBigCardInfo2.Visible = false;
            labelBigCardInfo3.Visible = false;
            btnBigCardGift.Visible = false;
            labelyRMBBigCard.Visible = false;
            imgCardytn.Visible = false;
            labelRMBBigCard.Visible = false;
            // The gift-preview button is hooked here while still hidden. It becomes visible only
            // for VIP_BIG_MOUTH_CARD.
            btnBigCardGift.AddMsgHandler(new LJUIEventWidget.MessageListener(ClickBigCardIcon));

            if (labelVipSlefy != null)
            {
                labelVipSlefy.Visible = false;
            }

            //添加左上角的华丽显示
            if (_nConnerIsShow == 1)
            {
                // A corner badge chosen here can still be hidden by the type branches, e.g. a
                // VIP_PAY first purchase or a card with _iVipMouth of zero.
                imgBestValue.Visible = true;
            }
            else if (_nConnerIsShow == 2)
            {
                imgMostPopular.Visible = true;
            }

            if(imgSelectIcon != null)
            {
                imgSelectIcon.SetIcon(Icon);
                imgSelectIcon.MakePixelPerfect();
            }

            if (labelDiamondPerDay != null)
            {
                // This default amount is replaced for VIP_MOUTH_CARD and for a first VIP_PAY
                // purchase; e.g. GeneralAdd 6 plus Count 60 shows 66.
                labelDiamondPerDay.SetText((GeneralAdd + Count).ToString());
            }

            if (labelPresentCount != null)
            {
                // The bonus is the first-purchase amount minus the general amount, inserted into
                // the firstInfo keyword text; e.g. FirstAdd 120 and GeneralAdd 20 show 100.
                labelPresentCount.SetTextByKeyWord(firstInfo, (FirstAdd - GeneralAdd).ToString());
            }

            if(labelAddVipExp != null)
            {
                labelAddVipExp.SetText("+ " + BuyExp);
            }

            if (labelSpecial != null)
            {
                labelSpecial.SetVisible(false);
            }

            if (imageRedLine != null)
            {
                imageRedLine.SetVisible(false);
            }

            if (labelDiscount != null)
            {
                labelDiscount.SetVisible(false);
            }

            if (labelCaption != null)
            {
                labelCaption.SetTextByKeyWord(_caption);
            }

            if (labelSpendInfo != null)
            {
                labelSpendInfo.SetTextByKeyWord(_spendInfo, _iVipMouth.ToString());
            }

            if (labelVipMonthlyInfo != null)
            {
                if (_type == VIP_MOUTH_CARD)
                {
                    labelVipMonthlyInfo.SetVisible(true);
                }
                else
                {
                    labelVipMonthlyInfo.SetVisible(false);
                }
            }


            float nn = _rmb / 100.0f;//这个带小数
            float yy = _yrmb / 100.0f;//这个带小数
            // text holds the current price caption and Text the original one. Both are written to
            // labels before OnDiscountTime runs, so a later change to rmbText there does not reach
            // these labels.
            string text = rmbText;
            string Text = OriginalrmbText;

            //底部显示
            //月卡
            if (_type == VIP_MOUTH_CARD)
            {
                // In this branch the amount label is swapped for the original/current price pair.
                // The amount line takes MonthlyCardSend from the game master table instead of the
                // item's amounts, and the bonus line shows Count alone.
                if (labelVipEveryday != null)
                {
                    labelVipEveryday.Visible = true;
                }

                if (labelDiamondPerDay != null)
                {
                    labelDiamondPerDay.SetText(LJUIUtils.Instance.GetGameMasterTab().MonthlyCardSend.ToString());
                }
                

                if (labelPresentCount != null)
                {
                    labelPresentCount.Visible = true;
                }

                if (labelPresentCount != null)
                {
                    labelPresentCount.SetTextByKeyWord(firstInfo, Count.ToString());
                }
                
                labelAmount.SetVisible(false);
                labelyRMBBigCard.Visible = true;
                imgCardytn.Visible = true;
                labelRMBBigCard.Visible = true;
                labelyRMBBigCard.SetText(Text);
                labelRMBBigCard.SetText(text);

                // Zero hides all corner badges, overriding the _nConnerIsShow choice. Otherwise
                // the month count and labelVipSlefy are shown.
                if (_iVipMouth == 0)
                {
                    if (imgFirstBuy != null)
                    {
                        imgFirstBuy.Visible = false;
                    }
                    if (imgBestValue != null)
                    {
                        imgBestValue.Visible = false;
                    }
                    if (imgMostPopular != null)
                    {
                        imgMostPopular.Visible = false;
                    }
                }
                else
                {
                    if (labelMonthCount != null)
                    {
                        labelMonthCount.Visible = true;
                        labelMonthCount.SetText(_iVipMouth.ToString());
                    }

                    if(labelVipSlefy != null)
                    {
                        labelVipSlefy.Visible = true;
                    }
                }
            }
            //钻石
            else if (_type == VIP_PAY)
            {
                // On a first purchase the first-buy badge replaces the other badges, and the
                // amount line becomes FirstAdd + Count, e.g. 60 + 60 = 120. Later purchases keep
                // the default amount and hide the bonus line.
                if (_iPayTime == 0)
                {
                    if (labelPresentCount != null)
                    {
                        labelPresentCount.Visible = true;
                    }
                    if (imgFirstBuy != null)
                    {
                        imgFirstBuy.Visible = true;
                    }
                    if (imgBestValue != null)
                    {
                        imgBestValue.Visible = false;
                    }
                    if (imgMostPopular != null)
                    {
                        imgMostPopular.Visible = false;
                    }

                    if (labelDiamondPerDay != null)
                    {
                        labelDiamondPerDay.SetText((FirstAdd + Count).ToString());
                    }

                }
                else
                {
                    if (labelPresentCount != null)
                    {
                        labelPresentCount.Visible = false;
                    }
                }

                if (labelAmount != null)
                {
                    labelAmount.SetText(text);
                }
            }
            else if(_type == VIP_BIG_MOUTH_CARD)
            {
                // This branch hides the regular amount, daily and bonus lines and the item icon.
                // It shows the big-card info, gift button and price pair. Badge handling on
                // _iVipMouth matches VIP_MOUTH_CARD.
                if (labelAmount != null)
                {
                    labelAmount.Visible = false;
                }

                labelVipEveryday.Visible = false;
                labelDiamondPerDay.Visible = false;
                labelPresentCount.Visible = false;

                labelBigCardInfo1.Visible = true;
                labelBigCardInfo2.Visible = true;
                labelBigCardInfo3.Visible = true;
                btnBigCardGift.Visible = true;
                labelyRMBBigCard.Visible = true;
                imgCardytn.Visible = true;
                labelRMBBigCard.Visible = true;
                labelyRMBBigCard.SetText(Text);
                labelRMBBigCard.SetText(text);

                imageSelectIcon.Visible = false;
                if (_iVipMouth == 0)
                {
                    if (imgFirstBuy != null)
                    {
                        imgFirstBuy.Visible = false;
                    }
                    if (imgBestValue != null)
                    {
                        imgBestValue.Visible = false;
                    }
                    if (imgMostPopular != null)
                    {
                        imgMostPopular.Visible = false;
                    }
                }
                else
                {
                    if (labelMonthCount != null)
                    {
                        labelMonthCount.Visible = true;
                        labelMonthCount.SetText(_iVipMouth.ToString());
                    }

                    if (labelVipSlefy != null)
                    {
                        labelVipSlefy.Visible = true;
                    }
                }
            }
            //优惠价格和时间
            OnDiscountTime();

            // The button is the wrapper entry itself, so it is looked up by its own name.
            btnSelect = _list.FindWidget<LJUIButton>(WrapperName, WrapperName);
            btnSelect.AddMsgHandler(OnButtonClick);
        }

        /// <summary>
        /// 点击按钮显示大的cardGift
        /// </summary>
        public void ClickBigCardIcon(object data)
        {
            // The gift id is stored in the shared LJUIDataVip instance before the show message for
            // panel 240 is sent. The message is flagged modal and auto-closing.
            LJUIDataVip.Instance.nGiftPreviewItemID = _GiftID;
            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(240, msgArg));
        }

        /// <summary>
        /// 处理首充闪购逻辑
        /// </summary>
        void OnDiscountTime()
        {
            // Without a discount table the entry keeps its constructor values and the discount
            // widgets stay hidden from FillData.
            if (_discountTab == null)
            {
                return;
            }

            // Elapsed hours run from FirstPayTime to LJTime.ServerTime. With DiscountTime 24, 30
            // hours hides the discount, while 10 hours, or exactly 24, applies it.
            if ((LJTime.ServerTime - FirstPayTime).TotalHours > _discountTab.DiscountTime)
            {
                if (labelSpecial != null)
                {
                    labelSpecial.SetVisible(false);
                }
                imageRedLine.SetVisible(false);
                labelDiscount.SetVisible(false);
                return;
            }
            else
            {
                string text = string.Empty;
                if (labelSpecial != null)
                {
                    labelSpecial.SetVisible(true);
                }
                imageRedLine.SetVisible(true);
                labelDiscount.SetVisible(true);
                text = specialText;
                
                if (labelSpecial != null)
                {
                    labelSpecial.SetText(text);
                }

                // The integer Rmb is divided by 100 for display, e.g. 3000 becomes 30.
                float d = _discountTab.Rmb / 100.0f;
                labelDiscount.SetText(d.ToString());


                // These assignments replace the constructor's values, so a later click orders the
                // discounted product at the discounted price and dollar amount.
                _goodId = _discountTab.GoodId;
                rmbText =    _discountTab.ShowTitle;
                OriginalrmbText = _discountTab.OriginalShowTitle;
                _rmb = _discountTab.Rmb;
                _yrmb = _discountTab.OriginalRmb;
                _dollar = _discountTab.DollarNum;
                _caption = _discountTab.Caption;
            }
        }




        /// <summary>
        /// 确定购买按钮点击回调
        /// </summary>
        /// <param name="obj"></param>
        public void OnButtonClick(object obj)
        {
            //sdk没有初始化
            if (!Unibiller.Initialised)
            {
                // No order is placed while the Unibiller SDK reports it is not initialised, nor
                // when there is no product id. In both cases the click has no visible effect.
                return;
            }

            if (string.IsNullOrEmpty(_goodId))
            {
                return;
            }

            //下单
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
            // LJMsgUIDisable is sent before the order message. The order is for one unit, using
            // the current _goodId, _rmb and _dollar, so any discount values from OnDiscountTime
            // are included.
            GenerateOrderArg arg = new GenerateOrderArg();
            arg.productCount = 1;
            arg.productId = _goodId;
            // _caption is treated as a text key and resolved to display text for the product name.
            arg.productName = LJUIUtils.Instance.GetString(_caption);
            arg.total = _rmb;
            arg.totalDollar = _dollar;
            arg.uuid = LJUIDataLoginAccount.Instance.account;
            arg.deviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            arg.showChargePanel = true;
            LJMsgGenerateOrder msg = new LJMsgGenerateOrder(arg);
            LJGame.Instance.SendMessage(this, MsgTarget.Regcharge, msg);
        }
	}
}
