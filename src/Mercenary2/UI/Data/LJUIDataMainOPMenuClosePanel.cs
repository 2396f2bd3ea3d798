/*
 * Singleton with no members of its own. Instance returns the cached object, or a new one when none
 * exists or the cached one is disposed.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 主菜单操作点击其他面板关闭数据
    /// </summary>
    public class LJUIDataMainOPMenuClosePanel:LJUIData
    {

        private static LJUIDataMainOPMenuClosePanel handler = null;
        public static LJUIDataMainOPMenuClosePanel Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMainOPMenuClosePanel();
                }
                return handler;
            }
        }
    }
}
