using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The cells of a dungeon maze.
    /// </summary>
    public class LJMazeBuild
    {
        public GameCellInfo[] GameCellInfos = new GameCellInfo[0];

        /// <summary>
        /// The cell one step from cell in a direction (Up is +Y, Right is +X); null at the edge.
        /// </summary>
        public GameCellInfo GetNextCell(GameCellInfo cell, LJMazeDirection direction)
        {
            int x = cell.X;
            int y = cell.Y;
            switch (direction)
            {
                case LJMazeDirection.Up: y++; break;
                case LJMazeDirection.Down: y--; break;
                case LJMazeDirection.Left: x--; break;
                case LJMazeDirection.Right: x++; break;
            }
            foreach (GameCellInfo next in GameCellInfos)
            {
                if (next != null && next.X == x && next.Y == y)
                {
                    return next;
                }
            }
            return null;
        }
    }
}
