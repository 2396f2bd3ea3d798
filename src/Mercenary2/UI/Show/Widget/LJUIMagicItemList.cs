using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// The list of donation items to choose from: a scrolling list whose cells the panel places
    /// itself.
    /// </summary>
    public class LJUIMagicItemList : LJUIScrollist
    {
        /// <summary>
        /// Adds one copy of the template at pos (local to the list's content).
        /// </summary>
        public GameObject AppendItem(string itemName, Vector3 pos)
        {
            GameObject item = AppendItem(itemName);
            if (item != null)
            {
                item.transform.localPosition = pos;
            }
            return item;
        }
    }
}
