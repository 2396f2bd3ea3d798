namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// A maze (dungeon) fight: a PvE battle that can be fought again without leaving the maze.
    /// </summary>
    public class LJDungeonsBattle : LJPVEBattle
    {
        /// <summary>
        /// The maze's guided first fight.
        /// </summary>
        public bool IsVirtualBattle { get; set; }

        private LJMazeLogic mazeLogic = new LJMazeLogic();

        public LJMazeLogic GetMazeLogic()
        {
            return mazeLogic;
        }

        /// <summary>
        /// Fights again: the battle loads anew in the same scene state.
        /// </summary>
        public void BattleReLoadScene()
        {
            Unload();
            Load();
        }
    }
}
