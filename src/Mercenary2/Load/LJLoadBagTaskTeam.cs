/*
 * Load task team holding the bag items, the bag list widget and a click listener; the constructor
 * stores all three as given, and private setters keep them fixed afterward.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// The bag cells past the first screen, added one a frame.
    /// </summary>
    public class LJLoadBagTaskTeam : LJLoadTaskTeam
    {
        public List<LJDtBagItem> Items { get; private set; }
        public LJUIBagItemList List { get; private set; }
        public LJUIEventWidget.MessageListener OnClick { get; private set; }

        /// <summary>
        /// Nothing is checked here, so null arguments are stored as they are.
        /// </summary>
        public LJLoadBagTaskTeam(List<LJDtBagItem> items, LJUIBagItemList list, LJUIEventWidget.MessageListener onClick)
        {
            Items = items;
            List = list;
            OnClick = onClick;
        }
    }
}
