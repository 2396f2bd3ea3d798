/*
 * Panel that lists every reward of a multi-item lottery draw. On show it reads the reward list
 * held by the lottery data singleton and creates one scroll-list entry per reward. Each entry's
 * widgets are wrapped in an ItemWrapper and filled from the equipment, item or hero tables or from
 * the currency lookups. Holding a non-currency entry stores its config id and position in the sign
 * data singleton and opens the sign tips panel, which OnUpdate closes 0.3 seconds of server time
 * after the last hold. The OK button hides the panel and empties the shared reward list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelLotteryGainMulti : LJUIPanel
    {
        #region Widgets, Property, Variable
        /// <summary>
        /// Scroll list under the ScrollPanel child; entries are created in it under the name
        /// _itemName followed by their index.
        /// </summary>
        private LJUIScrollist _scrollList;
        /// <summary>
        /// Game object of ScrollPanel, set inactive in IntialValues and made active only when a
        /// FillData run reaches its end.
        /// </summary>
        private GameObject _go;
        /// <summary>
        /// One wrapper per created entry, in the same order as MallBoxRewardItems, so index i in
        /// both lists refers to the same reward.
        /// </summary>
        private List<ItemWrapper> _wrappers = new List<ItemWrapper>();
        /// <summary>
        /// Server time of the latest hold on an entry; OnUpdate measures from it to decide when to
        /// close the tip.
        /// </summary>
        private System.DateTime time = LJTime.ServerTime;
        
        /// <summary>
        /// Prefab name used to create entries; entry i is then found under this name with i
        /// appended, e.g. LJUIButtonSelectHero2.
        /// </summary>
        private const string _itemName = "LJUIButtonSelectHero";

        //抽取的物品类
        class ItemWrapper
        {
            public int ItemId;
            /// <summary>
            /// Entry transform whose world position anchors the tip panel.
            /// </summary>
            public Transform TrsItem;
            public LJUILabel LabelNum;
            public LJUILabel LabelName;
            public LJUIImage ImgIcon;
            public LJUIImage ImgQuality;
            public LJUIImage ImgFrag; // 是否为碎片
            public LJUIButton BtnItem;    //用于响应消息的Button
            public GameObject objPlunderChip;
            public LJUIImage imgPlunderChip1;
            public LJUIImage imgPlunderChip2;
            public LJUIImage imgPlunderChip3;
            public LJUIImage imgPlunderChip4;
            public LJUIImage imgPlunderChip5;

            void SetPlunderChip(int nPos)
            {
            }

            /// <summary>
            /// Writes one reward into the entry's widgets: quantity text, name through the keyword
            /// lookup, icon, quality frame and fragment marker. A quality of 0, which heroes are
            /// given, falls back to the frame for type None at quality 1. Only an
            /// ExclusiveMaterialChip with a non-empty param has that param parsed as an integer
            /// position; int.Parse throws a FormatException if it is not a number. Every other item
            /// passes 0 to SetPlunderChip.
            /// </summary>
            public void FillData(int iconId, int quality, int num, string name, LJItemTypeEnum itemType, string param)
            {
                LabelNum.SetText(num.ToString());
                
                // 品质
                string frmea = string.Empty;
                if (quality != 0)
                {
                    frmea = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)quality);
                }
                else
                {
                    frmea = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.None, (byte)1);
                }

                LabelName.SetTextByKeyWord(name);
                ImgIcon.SetIcon((int)iconId);

                ImgQuality.SetSpriteByName(frmea);
                // Only the HeroFrag and Frag types show the fragment marker.
                ImgFrag.Visible = (itemType == LJItemTypeEnum.HeroFrag || itemType == LJItemTypeEnum.Frag);

                int nPos = 0;
                if (itemType == LJItemTypeEnum.ExclusiveMaterialChip&&!string.IsNullOrEmpty(param))
                {
                    nPos = int.Parse(param);
                }
                SetPlunderChip(nPos);
            }

            /// <summary>
            /// Destroys each image widget that is set and clears the label, image and chip object
            /// references.
            /// </summary>
            public void Release()
            {
                LabelNum = null;
                LabelName = null;
                if (ImgIcon != null)
                {
                    ImgIcon.Destroy();
                    ImgIcon = null;
                }
                if (ImgQuality != null)
                {
                    ImgQuality.Destroy();
                    ImgQuality = null;
                }
                if (ImgFrag != null)
                {
                    ImgFrag.Destroy();
                    ImgFrag = null;
                }
                if (imgPlunderChip1 != null)
                {
                    imgPlunderChip1.Destroy();
                    imgPlunderChip1 = null;
                }
                if (imgPlunderChip2 != null)
                {
                    imgPlunderChip2.Destroy();
                    imgPlunderChip2 = null;
                }
                if (imgPlunderChip3 != null)
                {
                    imgPlunderChip3.Destroy();
                    imgPlunderChip3 = null;
                }
                if (imgPlunderChip4 != null)
                {
                    imgPlunderChip4.Destroy();
                    imgPlunderChip4 = null;
                }
                if (imgPlunderChip5 != null)
                {
                    imgPlunderChip5.Destroy();
                    imgPlunderChip5 = null;
                }
                objPlunderChip = null;
            }
        }
        #endregion

        public LJUIPanelLotteryGainMulti(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Finds the scroll list and the OK button once, and hides the scroll area so nothing is
        /// shown before FillData has built the entries.
        /// </summary>
        public override void IntialValues()
        {
            //使用FindChild方法是为了节省find操作
            _go = FindChild("ScrollPanel", cachedTransform).gameObject;
            _scrollList = FindWidget<LJUIScrollist>("ScrollPanel");

            LJUIButton btn = this.FindWidget<LJUIButton>("LJUIButtonEnsure");
            btn.AddMsgHandler(OnClickBtnOK);

            NGUITools.SetActiveSelf(_go, false);
        }

        public override void Destroy()
        {
            // While the scale animation is unfinished, destruction is only flagged through
            // delayDestroy and nothing is released on this call.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _scrollList = null;
            if (_wrappers != null)
            {
                // Each wrapper releases its widgets before the list is cleared and set to null.
                for (int i = 0; i < _wrappers.Count; i++)
                {
                    _wrappers[i].Release();
                }
                _wrappers.Clear();
                _wrappers = null;
            }
            base.Destroy();
        }

        public override void OnUpdate()
        {
            // Acts only while a tip is flagged open. Each hold resets time, so a tip opened at
            // server time T closes on the first update after T plus 0.3 seconds, unless another
            // hold moves T forward.
            if (LJUIDataSign.Instance.TipsShow)
            {
                if ((LJTime.ServerTime - time).TotalSeconds > 0.3f)
                {
                    LJUIDataSign.Instance.TipsShow = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
                }
            }
        }

        /// <summary>
        /// Entries are rebuilt on every show from the current reward list.
        /// </summary>
        public override void OnPanelShow()
        {
            FillData();
        }

        private void FillData()
        {
            // Nothing is built before the panel's transform exists.
            if (cachedTransform == null)
                return;

            // Old entries and wrappers are dropped first, so a second show does not append to the
            // previous draw.
            _scrollList.ClearItem();
            _wrappers.Clear();

            // With no list or no rewards, the method returns before _go is activated, so the
            // scroll area keeps its previous visibility.
            if (LJUIDataLottery.Instance.MallBoxRewardItems == null) return;    //无任何数据

            int nBoxCount = LJUIDataLottery.Instance.MallBoxRewardItems.Count;  //记录当前宝箱里有多少物品

            if (nBoxCount == 0) return;     //宝箱是空的，啥也没有...

            //生成解压缩的物品
            _scrollList.CreateItems((int)nBoxCount, _itemName);

            // Creates wrapper i for entry _itemName+i and finds its label, icon, frame and
            // fragment widgets inside that entry. The button stores i as text in userData so
            // OnItemClick can map a click back to reward i, and BothClick_Hold lets it report a
            // hold as well as a click.
            for (int i = 0; i < nBoxCount; ++i)
            {
                ItemWrapper wrapper = new ItemWrapper();
                wrapper.LabelName = _scrollList.FindWidget<LJUILabel>(_itemName + i, "LJUILabelName");
                wrapper.LabelNum = _scrollList.FindWidget<LJUILabel>(_itemName + i, "LJUILabelQuantity");
                wrapper.ImgIcon = _scrollList.FindWidget<LJUIImage>(_itemName + i, "LJUIImageGrayProp");
                wrapper.ImgQuality = _scrollList.FindWidget<LJUIImage>(_itemName + i, "LJUIImageFrame");
                wrapper.ImgFrag = _scrollList.FindWidget<LJUIImage>(_itemName + i, "LJUIImageChipIcon1");
                wrapper.BtnItem = this.FindWidget<LJUIButton>(_itemName + i);
                wrapper.TrsItem = FindChild(_itemName + i, this.cachedTransform).transform;
                wrapper.BtnItem.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                wrapper.BtnItem.userData = i.ToString();
                wrapper.BtnItem.AddMsgHandler(OnItemClick);
                _wrappers.Add(wrapper);
            }

            // The second pass fills wrapper k from reward k. Equipment and Item/Material read
            // icon, quality, name and type from their tables; currencies take icon and name from
            // the money lookups with quality 0; heroes use their table with quality 0 and type
            // None. A reward of another type, or one whose table row is missing, is filled with
            // icon 0, an empty name and quality 0.
            for (int k = 0; k < LJUIDataLottery.Instance.MallBoxRewardItems.Count; ++k)
            {
                LJGoodsInfo thisItem = LJUIDataLottery.Instance.MallBoxRewardItems[k];
                int num = thisItem.Num;
                int iconId = 0;
                int iconQuality = 0;
                string name = string.Empty;
                LJItemTypeEnum nType = LJItemTypeEnum.None;
                string strParam = string.Empty;
                if (thisItem.TypeEnum == LJDropDownEnum.Equipment)
                {
                    var equipTab = LJUIUtils.Instance.GetEquipTab(thisItem.ConfigId);
                    if (equipTab != null)
                    {
                        iconId = equipTab.IconResId;
                        iconQuality = (int)equipTab.Quality;
                        name = equipTab.Name;
                        nType = LJItemTypeEnum.Equip;
                    }
                }
                else if (thisItem.TypeEnum == LJDropDownEnum.Diamond || thisItem.TypeEnum == LJDropDownEnum.DragonCoin || thisItem.TypeEnum == LJDropDownEnum.Gold || thisItem.TypeEnum == LJDropDownEnum.RacePoint ||
                    thisItem.TypeEnum == LJDropDownEnum.XDL || thisItem.TypeEnum == LJDropDownEnum.CharExp || thisItem.TypeEnum == LJDropDownEnum.Diamond2 || thisItem.TypeEnum == LJDropDownEnum.VipExp)
                {
                    // The currency type is also stored in the sign data singleton; when several
                    // currencies appear, the last one processed is what remains.
                    LJUIDataSign.Instance.downType = thisItem.TypeEnum;
                    iconId = LJUIUtils.Instance.GetMoneyIconIDByType(thisItem.TypeEnum);
                    name = LJUIUtils.Instance.GetMoneyNameByType(thisItem.TypeEnum);
                }
                else if (thisItem.TypeEnum == LJDropDownEnum.Item || thisItem.TypeEnum == LJDropDownEnum.Material)
                {
                    var itemTab = LJUIUtils.Instance.GetItemTab(thisItem.ConfigId);
                    if (itemTab != null)
                    {
                        iconId = itemTab.IconResId;
                        iconQuality = (int)itemTab.Quality;
                        name = itemTab.Name;
                        // Items and materials take their type from the table, and that type
                        // decides the frame and whether the fragment marker shows.
                        nType = (LJItemTypeEnum)itemTab.Type;
                        strParam = itemTab.Params;
                    }
                }
                else if (thisItem.TypeEnum == LJDropDownEnum.Hero)
                {
                    var tabHero = LJUIUtils.Instance.GetHeroTab(thisItem.ConfigId);
                    if (tabHero != null)
                    {
                        iconId = tabHero.IconResId;
                        iconQuality = 0;
                        name = tabHero.Name;
                        nType = LJItemTypeEnum.None;
                    }
                }
                // Both loops run over the same list count, so wrapper k exists for every reward k.
                _wrappers[k].FillData(iconId, iconQuality, num, name, nType, strParam);
            }
            NGUITools.SetActiveSelf(_go, true);
        }

        private void OnItemClick(object obj)
        {
            // The sender is the button; its userData text is parsed back to the reward index set
            // in FillData.
            LJUIButton btn = (LJUIButton)obj;
            int i = Convert.ToInt32(btn.userData);
            LJDropDownEnum type = LJUIDataLottery.Instance.MallBoxRewardItems[i].TypeEnum;
            // Currency rewards open no tip; this is the same currency group that FillData handles.
            if (type == LJDropDownEnum.Diamond || type == LJDropDownEnum.DragonCoin || type == LJDropDownEnum.Gold || type == LJDropDownEnum.RacePoint ||
                    type == LJDropDownEnum.XDL || type == LJDropDownEnum.CharExp || type == LJDropDownEnum.Diamond2 || type == LJDropDownEnum.VipExp)
            {
                return;
            }
            // Only the hold state opens a tip, and a plain click does nothing further. time is
            // refreshed on every hold, even while a tip is already shown, which keeps OnUpdate
            // from closing it.
            if (btn.GetButtonState() == LJUIButton.OperateType.Hold)
            {
                time = LJTime.ServerTime;
                if (!LJUIDataSign.Instance.TipsShow)
                {
                    // The flag is set before the tip panel is shown, so repeated hold events
                    // during one press open it only once. The tip receives the config id as text,
                    // the entry's world position, the icon's bounds size and that position
                    // converted to screen space.
                    LJUIDataSign.Instance.TipsShow = true;
                    int configid = LJUIDataLottery.Instance.MallBoxRewardItems[i].ConfigId;
                    LJUIDataSign.Instance.itemKey = configid.ToString();

                    LJUIDataSign.Instance.TipsPosition = _wrappers[i].TrsItem.position;
                    LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(_wrappers[i].ImgIcon.cachedTransform).size;
                    LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform, LJUIDataSign.Instance.TipsPosition, false);
                    //坐标系转换，计算图标所在位置
                    LJUIDataMap.Instance.showTips = tipsType.FightTips;
                    LJUIDataSign.Instance.ShowCanEquipHeros = false;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips);
                }
            }
        }

        /// <summary>
        /// Hides the panel and then empties the shared reward list, so a later show of this or the
        /// single-reward panel finds no rewards until new ones are stored.
        /// </summary>
        private void OnClickBtnOK(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryGainMulti);
            LJUIDataLottery.Instance.MallBoxRewardItems.Clear();
        }
    }
}
