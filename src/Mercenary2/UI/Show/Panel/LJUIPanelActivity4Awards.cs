/*
 * Lists the goods received, one row per LJGoodsInfo taken from the show argument's obj. Show
 * rebuilds the rows each time the panel opens. Each goods entry is rewritten as a
 * "type|configId|num" string and passed through the shared drop parser to get its icon, id and
 * count. GetRewardName is also used by the activity panel to name rewards.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Goods gained (the list a level activity's rewards or a used box pass in the show argument),
    /// one row each: icon and "name xcount".
    /// </summary>
    public class LJUIPanelActivity4Awards : LJUIPanel
    {
        private const string RowName = "LJUIItem";

        private LJUIButton closeBtn;
        private LJUIScrollist list;

        public LJUIPanelActivity4Awards(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            closeBtn.AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            list = FindWidget<LJUIScrollist>("LJUIScrollPanelAwards");
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // A missing argument, or an obj of another type, yields zero rows instead of an error.
            List<LJGoodsInfo> goods = arg != null ? arg.obj as List<LJGoodsInfo> : null;
            list.CreateItems(goods != null ? goods.Count : 0, RowName);
            for (int i = 0; goods != null && i < goods.Count; i++)
            {
                // The goods are encoded in the pipe-separated form the drop parser reads; for
                // example, type 2, config 1001 and num 5 become "2|1001|5". Only the first parsed
                // item is used.
                LJUIUtils.LJDropItem item = LJUIUtils.Instance.GetDropItems(string.Format("{0}|{1}|{2}",
                    (int)goods[i].TypeEnum, goods[i].ConfigId, goods[i].Num))[0];
                list.FindWidget<LJUIImage>(RowName + i, "LJUIImageIcon").SetIcon(item.itemIcon);
                list.FindWidget<LJUILabel>(RowName + i, "LJUILabelName").SetText(
                    string.Format("{0} x{1}", GetRewardName(item), item.itemNum));
            }
            return true;
        }

        /// <summary>
        /// Items and materials are named from the item table and equipment from the equipment
        /// table. Any other drop type goes through the money-name lookup. When a table row is
        /// missing, the numeric id is returned as text instead.
        /// </summary>
        internal static string GetRewardName(LJUIUtils.LJDropItem item)
        {
            if (item.DropType == LJDropDownEnum.Item || item.DropType == LJDropDownEnum.Material)
            {
                var tab = LJUIUtils.Instance.GetItemTab(item.itemId);
                return tab != null ? LJUIUtils.Instance.GetString(tab.Name) : item.itemId.ToString();
            }
            if (item.DropType == LJDropDownEnum.Equipment)
            {
                var tab = LJUIUtils.Instance.GetEquipTab(item.itemId);
                return tab != null ? LJUIUtils.Instance.GetString(tab.Name) : item.itemId.ToString();
            }
            return LJUIUtils.Instance.GetMoneyNameByType(item.DropType);
        }

        public override void Destroy()
        {
            closeBtn = null;
            list = null;
            base.Destroy();
        }
    }
}
