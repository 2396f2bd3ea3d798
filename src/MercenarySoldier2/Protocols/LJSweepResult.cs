using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Result of one sweep: the experience, gold and items it gave.
    /// </summary>
    public class LJSweepResult
    {
        public int CharExp { get; set; }

        public int Gold { get; set; }

        public List<LJGoodsInfo> DrownItems { get; set; }

        /// <summary>
        /// Maze point swept, for maze sweeps.
        /// </summary>
        public int MazePointID { get; set; }
    }
}
