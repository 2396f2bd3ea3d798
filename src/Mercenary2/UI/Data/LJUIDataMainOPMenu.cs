/*
 * Holds shared state for the main operation menu: whether it is open, which panel triggered it,
 * and callbacks for menu actions and panel closing. The singleton is rebuilt after disposal.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 主菜单操作数据
    /// </summary>
    public class LJUIDataMainOPMenu:LJUIData
    {
        private static LJUIDataMainOPMenu handler = null;
        public static LJUIDataMainOPMenu Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMainOPMenu();
                }
                return handler;
            }
        }
        public MainMenuCB OpMenu;
        public bool IsOpenMenu{get;set;}
        public int OpenTriggerPanelId { get; set; }
        public UICallBack ClosePanelCB;
        /// <summary>
        /// Signature of OpMenu, which takes a flag and an id.
        /// </summary>
        public delegate void MainMenuCB(bool flag, int id);
        public bool IsMenuOpen { get; set; }
    }
}
