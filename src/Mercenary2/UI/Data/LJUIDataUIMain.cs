/*
 * Singleton flags for the main UI: a sound flag for added energy, plus menu open and guide-control
 * states.
 */
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 主UI数据
    /// </summary>
    public class LJUIDataUIMain : LJUIData
    {
        private static LJUIDataUIMain handler = null;
        public static LJUIDataUIMain Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    // IsOpenMenu starts true on every newly built instance, including one rebuilt
                    // after disposal. The other flags start false.
                    handler = new LJUIDataUIMain() { IsOpenMenu = true};
                    
                }
                return handler;
            }
        }
        public bool IsPlayAddPhysicalSound { get; set; }
        public bool IsOpenMenu { get; set; }
        public bool IsGuideControlRightMenu { get; set; }
        public bool IsCurMenuOpen { get; set; }
   
    }
}
