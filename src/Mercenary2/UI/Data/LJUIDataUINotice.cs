/*
 * Singleton for notice UI data with no members of its own. It is created on first use and again
 * after the cached one is disposed.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataUINotice : LJUIData
    {
        private static LJUIDataUINotice handler = null;
        public static LJUIDataUINotice Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataUINotice();
                }
                return handler;
            }
        }
    }
}
