/*
 * Shows the result of a technology level-up, reading the chosen technology from the shared
 * LJUIDataAllianceBattle singleton rather than from the argument passed to SetData. IntialValues
 * must run first to look up the icon and four labels. FillData then writes the old and new level
 * and splits the attribute total into the value before the new level's bonus and the bonus itself.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleTelenologyLvUpSucceed : LJUIPanel
    {
        private LJUIImage _lablenameIcon;
        private LJUILabel _lablelevel1;
        private LJUILabel _lablelevel2;
        private LJUILabel _lableAttr;
        private LJUILabel _lableAttrEx;

        public LJUIPanelAllianceBattleTelenologyLvUpSucceed(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _lablenameIcon = this.FindWidget<LJUIImage>("LJUIImageEquipIcon");
            _lablelevel1 = this.FindWidget<LJUILabel>("LJUILabelLevel1");
            _lablelevel2 = this.FindWidget<LJUILabel>("LJUILabelLevel2");
            _lableAttr = this.FindWidget<LJUILabel>("LJUILabelNatuue");
            _lableAttrEx = this.FindWidget<LJUILabel>("LJUILabelPriceAddition");
        }

        private void OnDataQuery(LJData data)
        {
        }
        public override bool SetData(LJUIData data)
        {
            // The argument is only type-checked. Any other type, or null, leaves the widgets
            // untouched, and the method returns true in every case.
            if (data != null && data is LJUIDataAllianceBattle)
            {
                FillData();
            }
            return true;
        }

        public void FillData()
        {
            // Precondition: _chooseAllianceTelInfo must already be set. ClickItem on the main
            // technology panel sets it just before the level-up panel opens.
            LJClientTechnologyInfo info = LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo;

            _lablenameIcon.SetIcon(info.nIconID);
            // The previous level is taken as nLevel - 1. For example, nLevel 3 gives "LV2" here
            // and "LV3" on the next label.
            _lablelevel1.SetText(string.Format("LV{0}", info.nLevel - 1));
            _lablelevel2.SetText(string.Format("LV{0}", info.nLevel));
            // Example: nAttrValue 120 with nLevelAttr 20 shows 100 here and "+20" on the next
            // label.
            _lableAttr.SetText(string.Format("{0}{1}:{2}",
                LJUIUtils.Instance.GetString("AllianceTelAllHero"), LJUIUtils.Instance.GetString(info.Name), info.nAttrValue - info.nLevelAttr));
            _lableAttrEx.SetText(string.Format("+{0}", info.nLevelAttr));
        }
        public void Close(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        public override void Destroy()
        {
            if (_lablenameIcon != null)
            {
                _lablenameIcon.Destroy();
                _lablenameIcon = null;
            }

            _lablelevel1 = null;
            _lablelevel2 = null;
            _lableAttr = null;

            base.Destroy();
        }
    }
}
