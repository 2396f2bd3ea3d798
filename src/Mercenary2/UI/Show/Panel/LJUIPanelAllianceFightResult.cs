/*
 * Shows a campaign fight result from LJUIDataAllianceTuituData: total damage, money gained and one
 * row per player drop. The three buttons only raise events (the close event, TipsBtnClickEvent and
 * DataBtnEvent), and the reaction is left to whoever listens. SetData must be called after
 * IntialValues, which finds the labels and list it writes to.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// A campaign fight's result: damage, money and the player's drops; the close, tips and data
    /// buttons tell the logic.
    /// </summary>
    public class LJUIPanelAllianceFightResult : LJUIPanel
    {
        private LJUILabel damageLabel;
        private LJUILabel moneyLabel;
        private LJUIScrollist dropList;

        public LJUIPanelAllianceFightResult(int id) : base(id) { }

        public override void IntialValues()
        {
            damageLabel = FindWidget<LJUILabel>("LJUILabelDamage");
            moneyLabel = FindWidget<LJUILabel>("LJUILabelMoney");
            dropList = FindWidget<LJUIScrollist>("LJUIScrollPanelDrop");
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => SendMessage(CloseBtnClickEvent));
            // These event names are plain strings, so listeners must match them exactly.
            FindWidget<LJUIButton>("LJUIButtonTips").AddMsgHandler(obj => SendMessage("TipsBtnClickEvent"));
            FindWidget<LJUIButton>("LJUIButtonData").AddMsgHandler(obj => SendMessage("DataBtnEvent"));
        }

        public void SetData(LJUIDataAllianceTuituData data)
        {
            damageLabel.SetText(data.TotalDamage.ToString(), 0);
            moneyLabel.SetText(data.GetMoney.ToString(), 0);
            dropList.ClearItem();
            List<DropInfo> drops = data.CurBattleDrops_player;
            // Old rows are cleared before the check, so a null drop list or a failed CreateItems
            // leaves no rows.
            if (drops == null || !dropList.CreateItems(drops.Count, "Item"))
            {
                return;
            }
            for (int i = 0; i < drops.Count; i++)
            {
                // Each row shows the drop's Tab Key as text, or an empty string when Tab is null.
                dropList.FindWidget<LJUILabel>("Item" + i, "LJUILabelName").SetText(drops[i].Tab != null ? drops[i].Tab.Key.ToString() : string.Empty, 0);
            }
        }
    }
}
