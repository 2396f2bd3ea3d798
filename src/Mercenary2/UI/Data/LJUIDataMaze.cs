namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Maze screen state.
    /// </summary>
    public class LJUIDataMaze : LJUIData
    {
        /// <summary>
        /// Energy the chosen maze step costs.
        /// </summary>
        public int ConsumeStrength;

        /// <summary>
        /// The MysticCastle row (maze) chosen on the maze home.
        /// </summary>
        public int selectMazeIndex;

        private static LJUIDataMaze handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataMaze Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMaze();
                }
                return handler;
            }
        }
    }
}
