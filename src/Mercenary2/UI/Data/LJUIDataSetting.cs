/*
 * Holds UI data as a lazily created singleton: Instance builds a new object when none exists or
 * the cached one reports IsDispose. GiftCode is read by other UI logic when it sends a gift draw,
 * and EnableGiftPanel invokes any callback assigned to OnEnableGiftPanel.
 */
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataSetting : LJUIData
    {
        public delegate void OnEnableGiftDelegate();
        public OnEnableGiftDelegate OnEnableGiftPanel;
        
        public LJUIDataSetting()
        {
        }

        private static LJUIDataSetting handler = null;
        public static LJUIDataSetting Instance
        {
            get
            {
                // When a disposed instance is replaced, any callback or GiftCode set on the old
                // object is not carried over.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataSetting();
                }
                return handler;
            }
        }

        public void EnableGiftPanel()
        {
            if (OnEnableGiftPanel != null)
            {
                OnEnableGiftPanel();
            }
        }

        public string PlayerName { set; get; }

        public string GiftCode { get; set; }
    }
}
