/*
 * Holds a boss id and a flag for maze battle preparation in a singleton that starts over with
 * default values after disposal.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Maze battle preparation state.
    /// </summary>
    public class LJUIDataMazePrepare : LJUIData
    {
        public int CurBossId;
        public bool IsCompleteOnce;

        private static LJUIDataMazePrepare handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataMazePrepare Instance
        {
            get
            {
                // Dropping a disposed instance resets CurBossId to 0 and IsCompleteOnce to false.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMazePrepare();
                }
                return handler;
            }
        }
    }
}
