/*
 * Builds the forge screen from LJUIDataEquip.equip and the player's bag. A show queries
 * LJDtPlayerMe. OnDataQuery then makes one row for the target equipment and one per formula
 * material, each with the count the bag holds, and fills the panel. The forge button sends an
 * OPComposeEquip for the same equipment and hides the panel at once, without waiting for the
 * result. A tap outside or the close button also hides it.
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
    /// 装备合成信息界面 (forge): the equipment of the hero screen's slot (LJUIDataEquip.equip),
    /// the materials of its formula with how many the bag holds; its button forges it.
    /// </summary>
    public class LJUILogicComInfo : LJUILogic
    {
        public LJUILogicComInfo(byte id, LJUIPanel panel)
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
                if (eventType == LJUIPanelComInfo.ComposeBtnClickEvent)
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
            // With no player data or no selected equipment, the panel keeps whatever it showed
            // before.
            if (playerMe == null || equipData.equip == null)
            {
                return;
            }
            // The target's row needs 1 and shows how many of it the bag already holds.
            equipData.appEquips = new List<SubEquipUIData> { Item(playerMe, equipData.equip.Id, 1) };
            equipData.curSubEquipData = new List<SubEquipUIData>();
            // Each formula entry maps a material id to its needed count. For example, {2001: 3}
            // adds a row with NeedNum 3 whose Number is the bag's total of 2001. An empty formula
            // adds no rows.
            foreach (KeyValuePair<int, ushort> material in LJUIUtils.Instance.GetItemMergeFormula(equipData.equip.Id))
            {
                equipData.curSubEquipData.Add(Item(playerMe, material.Key, material.Value));
            }
            equipData.IsShowMapUI = false;
            Panel.SetData(equipData);
        }

        /// <summary>
        /// An equipment or item with what the bag holds of it and the number needed.
        /// </summary>
        private SubEquipUIData Item(LJDtPlayerMe playerMe, int id, int need)
        {
            SubEquipUIData ui = new SubEquipUIData();
            ui.Id = id;
            ui.Type = LJUIUtils.Instance.GetItemTypeById(id);
            ui.NeedNum = need;
            // Number sums every bag stack with this id, so stacks of 4 and 6 give 10, and none
            // leaves it at 0.
            playerMe.BagItems.FindAll(item => item.ItemId == id).ForEach(item => ui.Number += item.Number);
            LJDtEquipTab equip = LJUIUtils.Instance.GetEquipTab(id);
            LJDtPItemTab item0 = LJUIUtils.Instance.GetItemTab(id);
            // The equipment table is checked first. Only an item-table entry sets Cost from
            // MergeMoney. An id in neither table keeps only its id, type and counts.
            if (equip != null)
            {
                ui.Name = equip.Name;
                ui.IconId = equip.IconResId;
                ui.Quality = equip.Quality;
            }
            else if (item0 != null)
            {
                ui.Name = item0.Name;
                ui.IconId = item0.IconResId;
                ui.Quality = item0.Quality;
                ui.Cost = (uint)item0.MergeMoney;
            }
            return ui;
        }

        private void OnComposeBtnClick()
        {
            LJDtPlayerMe.OPComposeEquip param = new LJDtPlayerMe.OPComposeEquip();
            param.EquipId = LJUIDataEquip.Instance.equip.Id;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
            // The panel hides right after sending, so the forge result is never shown on this
            // screen.
            LJUIUtils.Instance.HidePanel(ID);
        }
    }
}
