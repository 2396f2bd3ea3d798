/*
 * Drives the enhance screen for the equipment held in LJUIDataEquip. On show it builds one line
 * per base attribute, comparing the value at the current magic exp with the value at the next
 * level. The enhance button first queries the player data; OnStrengthQuery checks the bag and the
 * gold, then sends OPEquipStrength. The change handler is registered in Initial and removed only
 * on destroy, and each OPEquipStrengthNotice redraws the lines.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.ItemFactory;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 强化界面: the worn equipment of the hero screen's slot (LJUIDataEquip.equip). Its button
    /// enhances it with a copy of the same equipment from the bag and the EquipEnhanceGold of
    /// its quality row, refused with a tip when either is short; the answer reloads the slot.
    /// </summary>
    public class LJUILogicStrength : LJUILogic
    {
        public LJUILogicStrength(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // Because it is registered here rather than on show, notices that arrive while the
                // panel is hidden still rebuild attrUIInfo.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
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
                    ShowEquip();
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    // A tap outside the panel closes it, just as the close button does.
                    LJUIUtils.Instance.HidePanel(ID);
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                }
            }
            else if (obj is string)
            {
                string eventType = (string)obj;
                if (eventType == LJUIPanelStrength.StrengthBtnEvent)
                {
                    // The checks run in OnStrengthQuery on the player data the query returns, not
                    // on the values cached in LJUIDataMain.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnStrengthQuery, new LJDtPlayer.QPBase()));
                }
                else if (eventType == LJUIPanel.CloseBtnClickEvent)
                {
                    LJUIUtils.Instance.HidePanel(ID);
                }
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // One batch may carry several notices, and each one triggers a full redraw.
            foreach (LJDtOperationParam param in changeParams)
            {
                // LJUILogicHero (registered first) has already reloaded LJUIDataEquip.equip.
                if (param is LJDtPlayer.OPEquipStrengthNotice)
                {
                    ShowEquip();
                }
            }
        }

        /// <summary>
        /// Each attribute of the equipment with its enhancement now and after the next level
        /// (empty when the equipment's EnhanceAttr does not raise it).
        /// </summary>
        private void ShowEquip()
        {
            LJUIDataEquip equipData = LJUIDataEquip.Instance;
            LJDtEquipment equip = equipData.equip;
            // Without equipment or its table row nothing is drawn, and the panel keeps whatever it
            // showed before.
            if (equip == null || equip.Tab == null)
            {
                return;
            }
            int curLevelExp, needExp;
            byte curLevel;
            float progress;
            // The exp is floored at 1 for the level lookup; for example, a CurMagicExp of 0 is
            // looked up as 1.
            int exp = System.Math.Max(equip.CurMagicExp, 1);
            LJUIUtils.Instance.GetAttachMagicInfoByCurExp(equip.Tab.Quality, exp, out curLevelExp, out curLevel, out progress, out needExp);
            // Worked example: exp 150, curLevelExp 50 and needExp 100 give nextExp 200, the exp
            // used for the "after" value.
            int nextExp = exp + needExp - curLevelExp;
            // The lines are rebuilt from scratch on each call, so no old entries stay in the list.
            equipData.attrUIInfo.Clear();
            // A null AttrTypes gives no lines instead of throwing.
            foreach (KeyValuePair<byte, float> kvp in equip.Tab.AttrTypes ?? new Dictionary<byte, float>())
            {
                float enhance = 0;
                // The text key is the AttrEnum name of the value key + 2000; for example, key 3
                // gives AttrEnum 2003, and that name is looked up as a string id.
                string name = LJUIUtils.Instance.GetString(((AttrEnum)(ushort)(kvp.Key + 2000)).ToString());
                StrenAttUIInfo info = new StrenAttUIInfo();
                // When EnhanceAttr lacks the key, TryGetValue leaves enhance at 0, and the line
                // gets an empty NewAttr.
                bool raised = equip.Tab.EnhanceAttr != null && equip.Tab.EnhanceAttr.TryGetValue(kvp.Key, out enhance);
                // The current value uses the raw CurMagicExp, not the floored exp.
                info.OldAttr = string.Format("{0} +{1}", name, kvp.Value + LJUIUtils.Instance.CalculateMagicAttrAdd(equip.Tab.Quality, equip.CurMagicExp, enhance));
                info.NewAttr = raised ? string.Format("+{0}", kvp.Value + LJUIUtils.Instance.CalculateMagicAttrAdd(equip.Tab.Quality, nextExp, enhance)) : string.Empty;
                equipData.attrUIInfo.Add(info);
            }
            Panel.SetData(equipData);
        }

        private void OnStrengthQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            LJDtEquipment equip = LJUIDataEquip.Instance.equip;
            if (playerMe == null || equip == null || equip.Tab == null)
            {
                return;
            }
            LJDtPNumberSettingTab tab = LJUIUtils.Instance.GetNumberSettingTab(equip.Tab.Quality);
            // The bag must hold the same equipment id with a Number above 0; this is checked
            // before the gold, so a player short of both sees only the first tip.
            if (!playerMe.BagItems.Exists(item => item.ItemId == equip.Id && item.Number > 0))
            {
                LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("E_S1401"));
                return;
            }
            // When no setting row exists for the quality, the gold check is skipped.
            if (tab != null && playerMe.Gold < tab.EquipEnhanceGold)
            {
                LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("E_S1402"));
                return;
            }
            LJDtPlayer.OPEquipStrength param = new LJDtPlayer.OPEquipStrength();
            // The hero id comes from LJUIDataHero, and the slot is the equipment's own Position.
            param.HeroId = LJUIDataHero.Instance.heroInfo.Id;
            param.Pos = equip.Position;
            // Exactly one copy of the same equipment id is spent as material.
            param.EnhanceStuff = new Dictionary<int, int> { { equip.Id, 1 } };
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
        }
    }
}
