/*
 * Builds one maze tile in the team's list. It appends a tile at pos and renames it to TileName
 * plus index, because its child widgets are then found under that name. It fills in the counts,
 * name, icon, quality frame and lock from info. The select button carries itemId as text for the
 * shared OnClick handler.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// One maze tile of the maze home built later than the first four, as the panel builds those.
    /// </summary>
    public class LJLoadMazeMainTask : LJLoadTask
    {
        private const string TileName = "LJUIEquip";

        private int order;
        private int index;
        private int itemId;
        private Vector3 pos;
        private LJLoadMazeMainTaskTeam team;
        private LJUIDataMaze.MazeMainInfo info;

        public LJLoadMazeMainTask(int order, int index, int itemId, Vector3 pos, LJLoadTaskTeam team, LJUIDataMaze.MazeMainInfo info)
        {
            this.order = order;
            this.index = index;
            this.itemId = itemId;
            this.pos = pos;
            // Casts the base team to the maze type, so any other team type throws
            // InvalidCastException.
            this.team = (LJLoadMazeMainTaskTeam)team;
            this.info = info;
        }

        public override void Run()
        {
            // A list whose transform is null gets no tile, and a null tile from AppendItem
            // likewise ends the task before any widget is touched.
            if (team.List.cachedTransform == null)
            {
                return;
            }
            GameObject tile = team.List.AppendItem(TileName, pos);
            if (tile == null)
            {
                return;
            }
            tile.name = TileName + index;
            string name = tile.name;
            LJUIButton btnSelect = team.List.FindWidget<LJUIButton>(name, "LJUIButtonSelectEquip");
            btnSelect.userData = itemId.ToString();
            btnSelect.AddMsgHandler(team.OnClick);
            team.List.FindWidget<LJUILabel>(name, "LJUILabelChest").SetText(info.boxNum.ToString());
            team.List.FindWidget<LJUILabel>(name, "LJUILabelDevil").SetText(info.BossNum.ToString());
            team.List.FindWidget<LJUILabel>(name, "LJUILabelEmptyFiqure").SetText(info.capacity.ToString());
            team.List.FindWidget<LJUILabel>(name, "LJUILabelName").SetTextByKeyWord(info.name);
            team.List.FindWidget<LJUIImage>(name, "LJUIImageEquipBg").SetIcon(info.iconID);
            team.List.FindWidget<LJUIImage>(name, "LJUIImageFarmeQreen").SetSpriteByName(LJUIUtils.Instance.GetMazeMissionQualitySideName(info.qualitySide));
            // The lock image is visible only while the maze state is NotOpen.
            team.List.FindWidget<LJUIImage>(name, "LJUIImaheLock").SetVisible(info.state == LJUIDataMaze.OpenState.NotOpen);
        }
    }
}
