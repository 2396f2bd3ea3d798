using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// The list of battle props to choose from: a scrolling list whose rows the panel places
    /// itself, with the end of its content set by the panel when a tab hides rows.
    /// </summary>
    public class LJUIPropItemList : LJUIScrollist
    {
        private const string EndName = "End";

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

        /// <summary>
        /// Moves the content's end mark (what the scroll view's bounds reach to) to pos.
        /// </summary>
        public void SetEndPosition(Vector3 pos)
        {
            Transform end = FindChildIn(cachedTransform, EndName);
            if (end != null)
            {
                end.localPosition = pos;
            }
        }
    }
}
