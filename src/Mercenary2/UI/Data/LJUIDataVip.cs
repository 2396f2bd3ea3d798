namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// VIP screen state.
    /// </summary>
    public class LJUIDataVip : LJUIData
    {
        /// <summary>
        /// The player has made a first payment.
        /// </summary>
        public bool firstPay;
        /// <summary>
        /// The gift whose contents the gift preview panel shows.
        /// </summary>
        public int nGiftPreviewItemID;

        private static LJUIDataVip handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataVip Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataVip();
                }
                return handler;
            }
        }
    }
}
