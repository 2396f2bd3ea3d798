/*
 * Singleton for the top bar that stores the money panel state and a callback for changing it. Both
 * reset when the instance is rebuilt after disposal.
 */
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataUITopMain : LJUIData
    {
        private static LJUIDataUITopMain handler = null;
        public static LJUIDataUITopMain Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataUITopMain();
                }
                return handler;
            }
        }

        public UICallBack SetMoneyState;
        public MoneyState moneyPanelState;
    }
}
