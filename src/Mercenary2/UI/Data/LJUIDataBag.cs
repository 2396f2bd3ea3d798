namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Bag screen state.
    /// </summary>
    public class LJUIDataBag : LJUIData
    {
        /// <summary>
        /// Set while a chest item is being opened from the bag.
        /// </summary>
        public bool IsUseBaoXiang;

        private static LJUIDataBag handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataBag Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataBag();
                }
                return handler;
            }
        }
    }
}
