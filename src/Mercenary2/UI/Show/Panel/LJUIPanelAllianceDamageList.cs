/*
 * Shows a damage list the owner passes to FillData: one row per entry with rank, name, level and
 * damage, ranked by position starting from 1.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The chapter's damage list: one row a member (rank, name, level, damage) in the order given.
    /// </summary>
    public class LJUIPanelAllianceDamageList : LJUIPanel
    {
        private LJUIScrollist damageList;

        public LJUIPanelAllianceDamageList(int id) : base(id) { }

        public override void IntialValues()
        {
            damageList = FindWidget<LJUIScrollist>("LJUIScrollPanelDamage");
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => OnPanelCloseAuto(obj));
        }

        public void FillData(List<LJFighterDamageInfo> infos)
        {
            // Rows are cleared before the null and CreateItems checks, so either failure leaves an
            // empty list.
            damageList.ClearItem();
            if (infos == null || !damageList.CreateItems(infos.Count, "Item"))
            {
                return;
            }
            for (int i = 0; i < infos.Count; i++)
            {
                // An entry without fighter info is drawn from a default LJFighterInfoBase, so its
                // name and level come from that object's defaults instead of throwing.
                LJFighterInfoBase fighter = infos[i].FighterInfo ?? new LJFighterInfoBase();
                damageList.FindWidget<LJUILabel>("Item" + i, "LJUILabelRank").SetText((i + 1).ToString(), 0);
                damageList.FindWidget<LJUILabel>("Item" + i, "LJUILabelName").SetText(fighter.CharName, 0);
                damageList.FindWidget<LJUILabel>("Item" + i, "LJUILabelLevel").SetText(fighter.CharLevel.ToString(), 0);
                damageList.FindWidget<LJUILabel>("Item" + i, "LJUILabelDamage").SetText(infos[i].DamageValue.ToString(), 0);
            }
        }
    }
}
