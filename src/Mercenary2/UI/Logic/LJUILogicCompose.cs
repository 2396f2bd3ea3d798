/*
 * Shows the hero screen's selected equipment from its table and the player's bag, then picks the
 * button's meaning. A show queries LJDtPlayerMe, and OnDataQuery fills equipUIData and BtnText.
 * The button hides this panel first. It then either sends an OPPutOnEquip for the current hero at
 * the equipment's position, or shows the forge panel, which reads the same LJUIDataEquip.equip.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Process;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 装备界面: the equipment of the hero screen's slot (LJUIDataEquip.equip). Its button puts it
    /// on when the bag holds it (CanToEquip), else opens the forge screen for its formula.
    /// </summary>
    public class LJUILogicCompose : LJUILogic
    {
        public LJUILogicCompose(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage message = (LJUIDefine.PanelBaseMessage)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    LJUIUtils.Instance.HidePanel(ID);
                }
            }
            else if (obj is string)
            {
                string eventType = (string)obj;
                if (eventType == LJUIPanelCompose.ComposeBtnClickEvent)
                {
                    OnComposeBtnClick();
                }
                else if (eventType == LJUIPanel.CloseBtnClickEvent)
                {
                    LJUIUtils.Instance.HidePanel(ID);
                }
            }
        }

        private void OnDataQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            LJUIDataEquip equipData = LJUIDataEquip.Instance;
            LJDtEquipment equip = equipData.equip;
            // Without a Tab there is no name, icon or quality to show, so the fill stops and the
            // panel keeps its old contents.
            if (playerMe == null || equip == null || equip.Tab == null)
            {
                return;
            }
            SubEquipUIData ui = new SubEquipUIData();
            ui.Id = equip.Id;
            ui.Name = equip.Tab.Name;
            ui.Desc = LJUIUtils.Instance.GetString(equip.Tab.Desc);
            ui.DBDesc = LJUIPanelBookEquipInfo.GetEquipAttribute(equip.Id);
            ui.IconId = equip.Tab.IconResId;
            ui.Quality = equip.Tab.Quality;
            ui.Type = LJItemTypeEnum.Equip;
            ui.Number = playerMe.BagItems.FindAll(item => item.ItemId == equip.Id).Count;
            equipData.equipUIData = ui;
            Dictionary<int, ushort> formula = LJUIUtils.Instance.GetItemMergeFormula(equip.Id);
            // There are three cases. CanToEquip gives Equip. Otherwise a non-empty formula gives
            // Formula and an empty one gives GainWays. For example, CanToEquip false with two
            // formula materials gives Formula.
            equipData.BtnText = equipData.CanToEquip ? ButtonText.Equip : formula.Count > 0 ? ButtonText.Formula : ButtonText.GainWays;
            Panel.SetData(equipData);
        }

        private void OnComposeBtnClick()
        {
            LJUIDataEquip equipData = LJUIDataEquip.Instance;
            // The panel is hidden before either branch, so the forge panel comes up after this one
            // has gone.
            LJUIUtils.Instance.HidePanel(ID);
            // CanToEquip is read again at click time rather than taken from BtnText. The else
            // branch also covers the GainWays case, so an equipment with an empty formula still
            // opens the forge panel.
            if (equipData.CanToEquip)
            {
                LJDtPlayer.OPPutOnEquip param = new LJDtPlayer.OPPutOnEquip();
                // The hero id comes from LJUIDataHero, so heroInfo must be set when the button is
                // pressed.
                param.HeroId = LJUIDataHero.Instance.heroInfo.Id;
                param.Pos = equipData.equip.Position;
                param.EquipId = equipData.equip.Id;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
            }
            else
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIComposeInfo, true, true);
            }
        }
    }
}
