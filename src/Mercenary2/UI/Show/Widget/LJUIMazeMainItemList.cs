using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// The maze home's row of mazes: tiles placed at their positions, scrolled to a tile.
    /// </summary>
    public class LJUIMazeMainItemList : LJUIScrollist
    {
        public int itemCount;

        public GameObject AppendItem(string itemName, Vector3 pos)
        {
            GameObject item = AppendItem(itemName);
            if (item != null)
            {
                item.transform.localPosition = pos;
            }
            return item;
        }

        /// <summary>
        /// Shows the tile of that index.
        /// </summary>
        public void SetPosition(int index)
        {
            ShowItem(index);
        }
    }
}
