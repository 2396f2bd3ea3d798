namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// One cell of a dungeon maze, at column X, row Y, with its object on the maze map and the
    /// cell it is reached from (null for the entrance).
    /// </summary>
    public class GameCellInfo
    {
        public int CellID;
        public int X;
        public int Y;
        public bool IsPassed;
        public UnityEngine.GameObject CellObject;
        public GameCellInfo Parent;
    }
}
