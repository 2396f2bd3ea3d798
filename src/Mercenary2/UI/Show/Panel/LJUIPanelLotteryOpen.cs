/*
 * Chooses how many items to open, from 1 up to the smaller of two item counts and never above 10.
 * LJUIDataBag.ClickByBag selects the mode. Opened from the lottery panel, it pairs item 21002 with
 * key item 21001, and pressing open writes the count to LJUIDataLottery, hides this panel and
 * disables the UI. That panel's OnUpdate then runs the animation and sends the use. Opened from
 * the bag, the clicked item serves as both box and key, and pressing open sends the use operation
 * directly. Counts are filled only after the player data query replies.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelLotteryOpen : LJUIPanel
    {
        #region 私有变量
        private LJUILabel _labelKeepCount;
        private LJUILabel _labelOpenCount;

        private LJUIImage _imgBoxIcon;
        private LJUIImage _imgBoxQuality;

        private LJDtPlayerMe _dtPlayer;
        /// <summary>
        /// Smaller of the box and key counts from the last fill; UpdateInfo caps it at 10 before
        /// use.
        /// </summary>
        private int _openChance;
        /// <summary>
        /// Starts at 1 and is kept between the panel's showings; the buttons below and each refill clamp it.
        /// </summary>
        private int _openCount = 1;
        #endregion

        public LJUIPanelLotteryOpen(int id) : base(id)
        {
            
        }

        public override void IntialValues()
        {
            _imgBoxIcon = FindWidget<LJUIImage>("LJUIImageHeadPortrait");
            _imgBoxQuality = FindWidget<LJUIImage>("LJUIImageEquipSide");
            _labelKeepCount = FindWidget<LJUILabel>("LJUILabelSellNumber2");
            _labelOpenCount = FindWidget<LJUILabel>("LJUILabelSellSum");

            LJUIButton btnOpen = FindWidget<LJUIButton>("LJUIButtonSell");
            LJUIButton btnLeft = FindWidget<LJUIButton>("LJUIButtonSubtract");
            LJUIButton btnRight = FindWidget<LJUIButton>("LJUIButtonAdd");
            LJUIButton btnAll = FindWidget<LJUIButton>("LJUIButtonAddDouble");
            // Subtract and add step the count by one, AddDouble jumps to the maximum and
            // DeleteDouble resets to 1; each handler ends in UpdateInfo.
            LJUIButton btnAllDel = FindWidget<LJUIButton>("LJUIButtonDeleteDouble");

            btnOpen.AddMsgHandler(OnClickBtnOpen);
            btnLeft.AddMsgHandler(OnClickBtnLeft);
            btnRight.AddMsgHandler(OnClickBtnRight);
            btnAll.AddMsgHandler(OnClickBtnAll);
            btnAllDel.AddMsgHandler(OnClickBtnDeleteAll);
        }

        public override void OnPanelShow()
        {
            // The player's base and bag data come back through OnDataQuery, which then fills the
            // panel.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase(), new LJDtPlayerMe.QPBag()));
    
        }

        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _labelKeepCount = null;
            _labelOpenCount = null;
            _dtPlayer = null;
            // The images get their own Destroy call as well as being cleared, unlike the labels.
            if (_imgBoxIcon != null)
            {
                _imgBoxIcon.Destroy();
                _imgBoxIcon = null;
            }
            if (_imgBoxQuality != null)
            {
                _imgBoxQuality.Destroy();
                _imgBoxQuality = null;
            }
            base.Destroy();
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _dtPlayer = data as LJDtPlayerMe;
            }
            if (_dtPlayer != null)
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

            int itemId = 0;
            // The clicked bag item replaces item 21002 only in bag mode.
            if(!LJUIDataBag.Instance.ClickByBag)
            {
                itemId = 21002;
            }
            else
            {
                itemId = LJUIDataBag.Instance.curClickItem.curClickItem.ItemId;
            }

            var itembox = _dtPlayer.GetBagItem(itemId);
            // With no such item the method returns early, leaving the labels and _openChance from
            // the previous fill.
            if (itembox == null)
            {
                return;
            }
            LJDtBagItem itemkey = null;
            if(!LJUIDataBag.Instance.ClickByBag)
            {
                itemkey = _dtPlayer.GetBagItem(21001);
            }
            else
            {
                // In bag mode the item counts as its own key, so _openChance becomes its count.
                itemkey = itembox;
            }

            if (itemkey == null)
            {
                return;
            }
            // The limit is the smaller count, e.g. 5 boxes and 3 keys give 3.
            if (itembox.Number >= itemkey.Number)
                _openChance = itemkey.Number;
            else
                _openChance = itembox.Number;
            _labelKeepCount.SetText(_openChance.ToString());
            // The count shown here is clamped against the new limit.
            UpdateInfo();

            // The icon and quality frame are set only when an item table entry exists for the id.
            var itemTab = LJUIUtils.Instance.GetItemTab(itemId);
            if (itemTab != null)
            {
                var type = (LJItemTypeEnum)itemTab.Type;
                var boxBg = LJUIUtils.Instance.GetItemBIconByQuality(type, itemTab.Quality);
                _imgBoxQuality.SetSpriteByName(boxBg);
                _imgBoxIcon.SetIcon(itemTab.IconResId);
            }
        }

        #region 事件
        /// <summary>
        /// 开啟按鈕
        /// </summary>
        /// <param name="data"></param>
        private void OnClickBtnOpen(object data)
        {
            if(!LJUIDataBag.Instance.ClickByBag)
            {
                // These values are read by the lottery main panel's OnUpdate; the UI disabled here
                // is re-enabled there once the animation ends.
                LJUIDataLottery.Instance.IsHappenOpen = true;
                LJUIDataLottery.Instance.MallBoxOpenCount = _openCount;
                LJUIDataBag.Instance.ClickByBag = false;
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryOpen);
                LJUIUtils.Instance.DisableUI();
            }
            else
            {
                // Bag mode sends the use immediately with id and count cast to ushort, and leaves
                // this panel shown.
                LJDtPlayerMe.OPUseBagItem param = new LJDtPlayerMe.OPUseBagItem();
                param.ItemId = (ushort)LJUIDataBag.Instance.curClickItem.curClickItem.ItemId;
                param.Count = (ushort)_openCount;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
            }
            
        }
        /// <summary>
        /// 数量减1
        /// </summary>
        /// <param name="data"></param>
        private void OnClickBtnLeft(object data)
        {
            // Going below 1 is undone by the clamp in UpdateInfo.
            _openCount--;
            UpdateInfo();
        }
        /// <summary>
        /// 数量加1
        /// </summary>
        /// <param name="data"></param>
        private void OnClickBtnRight(object data)
        {
            _openCount++;
            UpdateInfo();
        }
        /// <summary>
        /// 最大數量
        /// </summary>
        /// <param name="data"></param>
        private void OnClickBtnAll(object data)
        {
            // Selecting all still yields at most 10, because UpdateInfo caps it.
            _openCount = _openChance;
            UpdateInfo();
        }
        /// <summary>
        /// 數量为1
        /// </summary>
        /// <param name="data"></param>
        private void OnClickBtnDeleteAll(object data)
        {
            _openCount = 1;
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            // With _openChance 25 and a count of 12, max becomes 10 and the count is clamped to
            // 10.
            int max = _openChance;
            if (max > 10)
                max = 10;
            _openCount = Mathf.Clamp(_openCount, 1, max);
            _labelOpenCount.SetText(_openCount.ToString());
        }
        #endregion
    }
}
