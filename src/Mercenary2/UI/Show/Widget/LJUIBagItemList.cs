using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// The bag's grid of items: a scrolling list whose rows the panel places itself.
    /// </summary>
    public class LJUIBagItemList : LJUIScrollist
    {
        /// <summary>
        /// Adds one copy of the template at pos (local to the list's content).
        /// </summary>
        public GameObject AppendItem(string itemName, Vector3 pos, int index)
        {
            GameObject item = AppendItem(itemName, index);
            if (item != null)
            {
                item.transform.localPosition = pos;
            }
            return item;
        }
    }
}
