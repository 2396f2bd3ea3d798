/*
 * Holds the maze item list and the click listener that every LJLoadMazeMainTask of one team builds
 * into and attaches to its select button.
 */
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.Load
{
    public class LJLoadMazeMainTaskTeam : LJLoadTaskTeam
    {
        public LJUIMazeMainItemList List { get; private set; }
        public LJUIEventWidget.MessageListener OnClick { get; private set; }

        public LJLoadMazeMainTaskTeam(LJUIMazeMainItemList list, LJUIEventWidget.MessageListener onClick)
        {
            List = list;
            OnClick = onClick;
        }
    }
}
