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
        /// <summary>
        /// Quality of the chosen maze.
        /// </summary>
        public byte selectMazeQuality;
        /// <summary>
        /// The chosen maze's reward text, for the enemy troops screen.
        /// </summary>
        public string RewardDesc;
        /// <summary>
        /// The maze cell (point) whose troops are shown.
        /// </summary>
        public int currentItemID;

        /// <summary>
        /// Whether a maze of the home can be entered, is being explored or was finished.
        /// </summary>
        public enum OpenState
        {
            NotOpen,
            Open,
            Searching,
            Success,
        }

        /// <summary>
        /// A maze tile of the maze home built after the first ones.
        /// </summary>
        public class MazeMainInfo
        {
            public int BossNum;
            public int boxNum;
            public int capacity;
            public int iconID;
            public string name;
            public ushort openLevel;
            public byte quality;
            public int qualitySide;
            public OpenState state;
        }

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
