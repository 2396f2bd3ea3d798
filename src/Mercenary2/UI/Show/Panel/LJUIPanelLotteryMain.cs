/*
 * Shows the player's counts of items 21002 (box label) and 21001 (key label), checks both before
 * an open, and buys either one through a shared buy panel. The open panel hands off through
 * LJUIDataLottery: it sets IsHappenOpen and MallBoxOpenCount. OnUpdate then plays the chest
 * animation, fires the effect and sound near its end, and sends a use-item operation for that many
 * of item 21002 when it finishes. The use result's drawn items go to LJUIDataLottery before the
 * multi-gain panel is shown, and bag change notices refresh the counts. ShopDiscount is rebuilt on
 * each refresh from the ShopSpecial online operation and consulted when buying.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelLotteryMain : LJUIPanel
    {
        #region 私有变量

        /// <summary>
        /// Hidden when the open panel is shown and switched back on by OnUpdate during the last 1.3
        /// seconds of the open animation.
        /// </summary>
        private Transform _goBoxEffect;
        private LJUILabel _labelBoxNum;
        private LJUILabel _labelKeyNum;
        private Animation _animation;
        private AnimationClip _animClip;
        private LJSound _soundBox;

        private LJDtShop _shop;
        private LJDtShopSpecialCfg _shopSpecialCfg;
        private LJDtPlayerMe _dtPlayer;

        /// <summary>
        /// True from the frame the open animation starts until its clip length has elapsed; _timer
        /// counts seconds since that start.
        /// </summary>
        private bool _isGain = false;
        private float _timer = 0f;

        /// <summary>
        /// Rebuilt by FillData from the current ShopSpecial operation and read by BuyItem, so its
        /// lists reflect the last data refresh.
        /// </summary>
        private ShopDiscount shopDiscount = new ShopDiscount();
        #endregion

        public LJUIPanelLotteryMain(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            _goBoxEffect = FindChild("bao_pp_01", cachedTransform);
            
            Transform animTransform = FindChild("SG_XiangziYaoshi_01", cachedTransform);
            _animation = animTransform.GetComponent<Animation>();
            // The animation must not run on load and plays only once per open; the clip fetched
            // below is used only for its length in OnUpdate.
            _animation.playAutomatically = false;
            _animation.wrapMode = WrapMode.Once;
            _animation.Stop();
            _animClip = _animation.GetClip("SG_baoxiang_Animation");
            _labelBoxNum = FindWidget<LJUILabel>("LJUILabelQuantity");
            _labelKeyNum = FindWidget<LJUILabel>("LJULabelCount");

            LJUIButton btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            LJUIButton btnShowList = FindWidget<LJUIButton>("LJUIButtonLookUp");
            LJUIButton btnOpen = FindWidget<LJUIButton>("LJUIButtonOpen");
            
            btnClose.AddMsgHandler(OnClickBtnBack);
            btnShowList.AddMsgHandler(OnClickBtnShowList);
            btnOpen.AddMsgHandler(OnClickBtnOpenLottery);

            LJUIButton btnBuyKey = FindWidget<LJUIButton>("LJUIButtonBuyKey");
            LJUIButton btnBuyBox = FindWidget<LJUIButton>("LJUIButtonBuyCase");
            btnBuyKey.AddMsgHandler(OnClickBtnKeyBuy);
            btnBuyBox.AddMsgHandler(OnClickBtnBoxBuy);

            _soundBox = new LJSound();
            _soundBox.Load((int)SoundID.Baoxiang, null);

            // Both player and shop changes are routed to OnDataChange, which acts only on player
            // data; Destroy removes exactly this pair.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));
        }

        public override void OnPanelShow()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase(), new LJDtPlayerMe.QPBag()));
            // This query returns the special-shop config; FillData waits until this, the shop and
            // the player data have all arrived.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgShopSpecial, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, new LJDtShop.QPMallInfo()));
            
            // When the mall reset state is set, a second shop query asks for a refresh; its reply
            // also goes through OnDataQuery and replaces _shop.
            if (LJResetManager.Instance.GetState(LJResetManager.ResetType.Mall))
            {
                var param = new LJDtShop.QPMallInfo();
                param.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, param));
            }
        }

        public override void Destroy()
        {
            // Until scaling is done the call only sets delayDestroy and returns, so handlers stay
            // registered and no fields are cleared on that call.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));

            _labelBoxNum = null;
            _labelKeyNum = null;
            _animation = null;
            _dtPlayer = null;
            _soundBox = null;

            base.Destroy();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // The flag is cleared before starting so the animation restarts once per open request,
            // not on every frame.
            if (LJUIDataLottery.Instance.IsHappenOpen)
            {
                LJUIDataLottery.Instance.IsHappenOpen = false;
                _animation.Stop();
                _animation.Play();
                _isGain = true;
                _timer = 0;
            }
            if (_isGain)
            {
                _timer += Time.deltaTime;
                // With a 3.0 s clip the effect and sound start once _timer reaches 1.7 s; the
                // activeSelf check keeps the sound from replaying on later frames.
                if (_timer >= _animClip.length - 1.3f && _goBoxEffect.gameObject.activeSelf == false)
                {
                    NGUITools.SetActiveSelf(_goBoxEffect.gameObject, true);
                    _soundBox.Play();
                }
                // At clip end the UI disabled by the open panel is re-enabled and the chosen count
                // of item 21002 is sent as one use operation; the count is cast to ushort.
                if (_timer >= _animClip.length)
                {
                    _isGain = false;   
                    LJUIUtils.Instance.EnableUI();
                    LJDtPlayerMe.OPUseBagItem param = new LJDtPlayerMe.OPUseBagItem();
                    param.ItemId = 21002;
                    param.Count = (ushort)LJUIDataLottery.Instance.MallBoxOpenCount;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
                }
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // A null cachedTransform means the panel's objects are gone, so changes arriving then
            // are ignored.
            if (cachedTransform == null)
            {
                return;
            }
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // A use result stores its drawn items for the multi-gain panel before showing
                    // it; a bag change notice only re-reads the counts.
                    if (param is LJDtPlayerMe.OPUseBagItemRes)
                    {
                        var res = param as LJDtPlayerMe.OPUseBagItemRes;
                        LJUIDataLottery.Instance.MallBoxRewardItems = res.Res.DrownItems;
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILotteryGainMulti);
                    }
                    else if (param is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        FillData();
                    }
                }
            }
        }

        /// <summary>
        /// Replies arrive separately and in any order; each is kept by type, and the repeated shop
        /// reply on a mall reset simply overwrites _shop.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _dtPlayer = data as LJDtPlayerMe;
            }
            else if (data is LJDtShop)
            {
                _shop = data as LJDtShop;
            }
            else if (data is LJDtShopSpecialCfg)
            {
                _shopSpecialCfg = data as LJDtShopSpecialCfg;
            }
            if (_shopSpecialCfg != null && _shop != null && _dtPlayer != null)
            {
                FillData();
            }
        }

        private void FillData()
        {
            if (cachedTransform == null)
            {
                return;
            }
            // A missing bag item is shown as "0" rather than left at the previous text.
            LJDtBagItem itembox = _dtPlayer.GetBagItem(21002);
            if (itembox == null)
            {
                _labelBoxNum.SetText("0");
            }
            else
            {
                _labelBoxNum.SetText(itembox.Number.ToString());
            }

            LJDtBagItem itemkey = _dtPlayer.GetBagItem(21001);
            if (itemkey == null)
            {
                _labelKeyNum.SetText("0");
            }
            else
            {
                _labelKeyNum.SetText(itemkey.Number.ToString());
            }
            LJOperate op = _dtPlayer.GetOnlineOperate(LJOptTypeEnum.ShopSpecial);
            // A null operation leaves the discount lists empty.
            shopDiscount.InitDiscount(op);
        }

        #region 事件

        public void OnClickBtnBack(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        public void OnClickBtnShowList(object data)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILotteryShowList);
        }

        public void OnClickBtnOpenLottery(object data)
        {
            // The box count is checked before the key count, so with neither the player sees only
            // error 142; error 143 appears only when boxes exist but keys do not.
            if (CheckBoxKeepNum() == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(142, string.Empty);
            }
            else if (CheckKeyKeepNum() == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(143, string.Empty);
            }
            else
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILotteryOpen);
                // The effect is hidden here so OnUpdate can turn it on again near the end of the
                // next animation.
                NGUITools.SetActiveSelf(_goBoxEffect.gameObject, false);
            }
        }

        public void OnClickBtnBoxBuy(object data)
        {
            UpsightSDK.Instance.lastDiaChangeType = "- ancient chest";
            this.BuyItem((int)ShopGoodsIdDef.BOX);
        }

        public void OnClickBtnKeyBuy(object data)
        {
            UpsightSDK.Instance.lastDiaChangeType = "- ancient chest key";
            this.BuyItem((int)ShopGoodsIdDef.KEY);
        }

        #endregion

        #region 

        /// <summary>
        /// Returns the count of item 21002, or 0 when it is missing or not positive.
        /// </summary>
        private int CheckBoxKeepNum()
        {
            LJDtBagItem itembox = _dtPlayer.GetBagItem(21002);
            if (itembox == null || itembox.Number <= 0)
            {
                return 0;
            }
            return itembox.Number;
        }

        /// <summary>
        /// Same rule as CheckBoxKeepNum, for item 21001.
        /// </summary>
        private int CheckKeyKeepNum()
        {
            LJDtBagItem itemkey = _dtPlayer.GetBagItem(21001);
            if (itemkey == null || itemkey.Number <= 0)
            {
                return 0;
            }
            return itemkey.Number;
        }

        /// <summary>
        /// 实际购买道具方法
        /// </summary>
        /// <param name="goodsId"></param>
        private void BuyItem(int goodsId)
        {
            LJDtShopSpecialTab tab = _shopSpecialCfg.GetTab(goodsId) as LJDtShopSpecialTab;
            // A goods id with no ShopSpecial tab does nothing, with no message.
            if (tab == null)
            {
                return;
            }

            int curBuyCount = 0;
            // -1 marks goods with no entry in the mall's BoxItemNums, as distinct from an entry of
            // 0.
            if (!_shop.Mall.BoxItemNums.TryGetValue(goodsId, out curBuyCount))
            {
                curBuyCount = -1;
            }
            // BuyMoney is split on '|' into cost type then cost value, e.g. "2|150" gives type 2
            // and value 150; fewer than two parts makes strs[1] throw.
            var strs = tab.BuyMoney.Split('|');
            var realCostType = Convert.ToInt32(strs[0]);
            var realCostValue = Convert.ToInt32(strs[1]);

            var op = _dtPlayer.GetOnlineOperate(LJOptTypeEnum.ShopSpecial);
            var discount = shopDiscount.GetDiscount(op, goodsId, tab.ItemId, (LJItemTypeEnum)tab.ItemType);
            
            #region 显示购买面板
            LJUIDataMall.Instance.ItemId = tab.ItemId; //为了购买iteminfo显示
            LJUIDataMall.Instance.ItemType = tab.ItemType; //为了购买iteminfo显示
            LJUIDataMall.Instance.BuyGoodsId = goodsId;
            LJUIDataMall.Instance.AlreadyBuyNum = curBuyCount;
            LJUIDataMall.Instance.BuyCostType = realCostType;
            LJUIDataMall.Instance.BuyCostValue =realCostValue;
            LJUIDataMall.Instance.BuyIconId = tab.IconId;
            LJUIDataMall.Instance.BuyQuality = tab.Quality;
            LJUIDataMall.Instance.BuyName = tab.Name;
            LJUIDataMall.Instance.BuyDesc = tab.Desc;
            LJUIDataMall.Instance.ShopTab = tab;
            // The buy panel opens as a modal with auto-close, after every LJUIDataMall field above
            // is set.
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMallBuy, arg));
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Holds three match lists filled by InitDiscount; GetDiscount returns the operation's Rate
    /// when a goods entry matches any of them during the operation's time window.
    /// </summary>
    public class ShopDiscount
    {
        private List<int> _discountTypes = new List<int>();
        private List<int> _discountItemIds = new List<int>();
        private List<int> _discountGoodsIndex = new List<int>();

        public void InitDiscount(LJOperate onlineOperate)
        {
            // Clearing first means a null, empty or short Contents leaves no matches from an
            // earlier operation.
            _discountTypes.Clear();
            _discountItemIds.Clear();
            _discountGoodsIndex.Clear();

            if (onlineOperate == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(onlineOperate.Contents))
            {
                return;
            }

            // Contents is a filter type followed by values, e.g. an ItemId filter followed by
            // "|101|102" gives _discountItemIds [101, 102]; a non-numeric part makes
            // Convert.ToInt32 throw.
            string[] strs = onlineOperate.Contents.Split('|');
            if (strs.Length < 2)
            {
                return;
            }
            LJFilterTypeEnum filterType = (LJFilterTypeEnum)Convert.ToInt32(strs[0]);
            // At most one branch matches, so only one list is filled; an unrecognised filter type
            // leaves all three empty.
            if (filterType == LJFilterTypeEnum.ItemId)
            {
                for (int i = 1; i < strs.Length; i++)
                {
                    int enumTemp = Convert.ToInt32(strs[i]);
                    _discountItemIds.Add(enumTemp);
                }
            }

            if (filterType == LJFilterTypeEnum.ItemType)
            {
                for (int i = 1; i < strs.Length; i++)
                {
                    LJItemTypeEnum enumTemp = (LJItemTypeEnum)Convert.ToInt32(strs[i]);
                    _discountTypes.Add((int)enumTemp);
                }
            }

            if (filterType == LJFilterTypeEnum.GoodsIndex)
            {
                for (int i = 1; i < strs.Length; i++)
                {
                    int enumTemp = Convert.ToInt32(strs[i]);
                    _discountGoodsIndex.Add(enumTemp);
                }
            }
        }


        public float GetDiscount(LJOperate onlineOperate, int goodsIndex, int itemId, LJItemTypeEnum itemType)
        {
            if (onlineOperate == null)
            {
                return 0;
            }
            // Both ends are exclusive: a server time equal to BeginTime or EndTime gives no
            // discount.
            if (LJTime.ServerTime <= onlineOperate.BeginTime || LJTime.ServerTime >= onlineOperate.EndTime)
            {
                return 0;
            }
            // Null Contents applies the rate to every goods; an empty string instead left the
            // lists empty in InitDiscount, so it falls through and returns 0.
            if (onlineOperate.Contents == null)
            {//GM的默认满足
                return onlineOperate.Rate;
            }

            // Matching depends on the lists from the last InitDiscount call, not on the operation
            // passed here.
            if ((_discountTypes.Contains((int)itemType)) || (_discountItemIds.Contains(itemId))
                || _discountGoodsIndex.Contains(goodsIndex))
            {
                return onlineOperate.Rate;
            }

            return 0f;
        }
    }
}
