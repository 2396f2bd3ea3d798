/*
 * Panel that shows a single lottery reward. On show it takes the first entry of the lottery data's
 * reward list and looks it up in the equipment table for equipment, or in the item table for any
 * other type. It writes the name, the description or equipment attributes, the icon and the
 * quality frame into four widgets found once in IntialValues.
 */
using UnityEngine;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelLotteryGainSingle : LJUIPanel
    {
        #region Widget, Property, Variable
        LJUILabel _labelName;
        LJUILabel _labelInfo;
        LJUIImage _imgIcon;
        LJUIImage _imgQuality;

        #endregion
        public LJUIPanelLotteryGainSingle(int id)
            : base(id)
        {

        }

        public override void IntialValues()
        {
            _labelName = this.FindWidget<LJUILabel>("LJUILabelAwardName");
            _labelInfo = this.FindWidget<LJUILabel>("LJUILabelAwardNum1");
            _imgIcon = this.FindWidget<LJUIImage>("LJUIImageAwardSide2");
            _imgQuality = this.FindWidget<LJUIImage>("LJUIImageAwardSide1");
        }
        
        public override void Destroy()
        {
            // Destruction waits for the scale animation: until isScaleDone is true, it only sets
            // delayDestroy and releases nothing.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _labelName = null;
            _labelInfo = null;
            if (_imgIcon != null)
            {
                _imgIcon.Destroy();
                _imgIcon = null;
            }
            if (_imgQuality != null)
            {
                _imgQuality.Destroy();
                _imgQuality = null;
            }
            base.Destroy();
        }

        public override void OnPanelShow()
        {
            FillData();
        }

        #region User define function

        private void FillData()
        {
            // A missing or empty list returns early and leaves the widgets showing whatever they
            // held before.
            if (LJUIDataLottery.Instance.MallBoxRewardItems == null) 
                return;

            int num = LJUIDataLottery.Instance.MallBoxRewardItems.Count;
            if (num == 0) 
                return;
            int iconId = 0;
            int iconQuality = 0;
            string name = string.Empty;
            string strDesc = string.Empty;
            LJItemTypeEnum itemType = LJItemTypeEnum.None;

            // Only the first reward is shown; any further entries in the list are ignored here.
            LJGoodsInfo info = LJUIDataLottery.Instance.MallBoxRewardItems[0];
            int rewardNum = info.Num;

            // Equipment gets its attribute text from the equipment info panel's helper. All other
            // types, including currencies and heroes, are looked up in the item table by config
            // id.
            if (info.TypeEnum == LJDropDownEnum.Equipment)
            {
                var tabPlunderChip = LJUIUtils.Instance.GetEquipTab(info.ConfigId);
                if (tabPlunderChip != null)
                {
                    iconId = tabPlunderChip.IconResId;
                    iconQuality = (int)tabPlunderChip.Quality;
                    name = tabPlunderChip.Name;
                    itemType = LJItemTypeEnum.Equip;
                    strDesc = LJUIPanelBookEquipInfo.GetEquipAttribute(info.ConfigId);
                }
            }
            else
            {
                var itemTab = LJUIUtils.Instance.GetItemTab(info.ConfigId);
                if (itemTab != null)
                {
                    iconId = itemTab.IconResId;
                    iconQuality = (int)itemTab.Quality;
                    name = itemTab.Name;
					itemType = (LJItemTypeEnum)itemTab.Type;
                    strDesc = itemTab.Desc;
                }
            }
            
            // 品质
            string frmea = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)iconQuality);
            // If the table lookup failed, the frame is chosen for type None at quality 0, icon 0
            // is set, and the name and description are empty.
            _imgQuality.SetSpriteByName(frmea);
            _imgIcon.SetIcon((int)iconId);
            _labelInfo.SetText(strDesc);
            _labelName.SetText(name);
        }
        #endregion
    }
}
