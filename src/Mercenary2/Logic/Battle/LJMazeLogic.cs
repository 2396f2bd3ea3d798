namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The maze a dungeon battle walks: its cells and the cell the team stands on.
    /// </summary>
    public class LJMazeLogic
    {
        public LJMazeBuild mBuild = new LJMazeBuild();

        public GameCellInfo mStandCell;
    }
}
