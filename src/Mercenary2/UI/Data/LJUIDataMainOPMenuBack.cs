/*
 * Singleton that holds the menu-back callback and the IsFullBack flag. After the instance reports
 * IsDispose, it is recreated on access and the stored callback is gone.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataMainOPMenuBack:LJUIData
    {
        public UICallBack MenuBackCB;
        public bool IsFullBack { get; set; }

        private static LJUIDataMainOPMenuBack handler = null;
        public static LJUIDataMainOPMenuBack Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMainOPMenuBack();
                }
                return handler;
            }
        }
    }
}
