namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// One cell of a dungeon maze, at column X, row Y.
    /// </summary>
    public class GameCellInfo
    {
        public int CellID;
        public int X;
        public int Y;
        public bool IsPassed;
    }
}
