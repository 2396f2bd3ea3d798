/*
 * Builds one cell of the bag list from the team's shared item list and list widget. It appends a
 * cell at pos, finds the cell's widgets under the name CellName plus index, and fills in the icon,
 * quality frame, count and click handler from the item. Every task of one team shares that team's
 * List, Items and OnClick.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Adds one bag cell at pos: item index of the team's items, filled as the bag panel fills
    /// the first screen of cells.
    /// </summary>
    public class LJLoadBagTask : LJLoadTask
    {
        private const string CellName = "LJUIButtonSelectEquip";

        private int order;
        private int index;
        private Vector3 pos;
        private LJLoadBagTaskTeam team;

        public LJLoadBagTask(int order, int index, Vector3 pos, LJLoadTaskTeam team)
        {
            this.order = order;
            this.index = index;
            this.pos = pos;
            // The constructor takes the base team type and casts it, so a team of any other type
            // throws InvalidCastException here.
            this.team = (LJLoadBagTaskTeam)team;
        }

        public override void Run()
        {
            // Skips the cell once the list's transform is null or index is past the item list, for
            // example index 5 with 5 items.
            if (team.List.cachedTransform == null || index >= team.Items.Count)
            {
                return;
            }
            LJDtBagItem item = team.Items[index];
            string name = CellName + index;
            team.List.AppendItem(CellName, pos, index);
            LJUIImage iconImage = team.List.FindWidget<LJUIImage>(name, "LJUIImageEquipIcon");
            LJUILabel labelLabel = team.List.FindWidget<LJUILabel>(name, "LJUILabelEquipSum");
            LJUIImage labelImage = team.List.FindWidget<LJUIImage>(name, "LJUIImageEquipSide");
            if (item.ResType == LJItemTypeEnum.Frag || item.ResType == LJItemTypeEnum.HeroFrag)
            {
                team.List.FindWidget<LJUIImage>(name, "LJUIImageChipIcon").SetVisible(true);
            }
            LJUIButton itemBtn = team.List.FindWidget<LJUIButton>(name, name);
            itemBtn.AddMsgHandler(team.OnClick);
            itemBtn.userData = item.ItemId.ToString();
            iconImage.SetIcon(item.iconResId);
            labelImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(item.ResType, (byte)item.Quality));
            labelLabel.SetText(item.Number.ToString(), 0);
        }
    }
}
