/*
 * Holds what a dialog panel shows: message text, button labels, style, an auto-close flag and two
 * callbacks. All of it sits on one lazily created shared instance, which is replaced once the old
 * one reports disposed.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataDialog : LJUIData
    {
        public string info = string.Empty;
        public UICallBack callBack;
        public OperateType operate;
 
        static LJUIDataDialog handler = null; //单间对象
        public static LJUIDataDialog Instance
        {
            get
            {
                // A disposed instance is dropped here, so the next read builds a fresh one with
                // default fields instead of returning the old state.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                    handler = new LJUIDataDialog();
                return handler;
            }
        }

        public LJUIDataDialog()
        {
            
        }
        public string OKStr { get; set; }
        public string CancelStr { get; set; }
        public DialogStyle Style { get; set; }
        public bool IsAutoClose { get;set; }

        public UICallBack OnDialgShow;
    }
}
