/*
 * Closes a resource-update panel when that panel sends the string "CloseBtnClickEvent" to this
 * logic object, and reports download completion from the panel's state.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
    using Cymevel.Mercenary2.UI.Show.Panel;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.Mercenary2.UI.Show.Widget;

    public class LJUILogicResUpdate : LJUILogic
    {
        public LJUILogicResUpdate(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (!base.Initial())
            {
                return false;
            }
            // The handler is attached only after base initialisation succeeds, so a failed base
            // setup leaves no handler on the panel.
            Panel.AddMsgHandler(OnPanelMsgHandler);
            return true;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is string)
            {
                string typeValue = (string)obj;
                if (typeValue.CompareTo("CloseBtnClickEvent") == 0)
                {
                    OnCloseBtnClick();
                }
            }
        }
        public bool CheckResourceIsDownFinish()
        {
            LJUIPanelResUpdate curPanel = Panel as LJUIPanelResUpdate;
            // Completion is judged only by whether the panel currently shows its OK button.
            return curPanel.mOKButton.Visible;
        }

        private void OnCloseBtnClick()
        {
            LJUIPanelResUpdate curPanel = Panel as LJUIPanelResUpdate;
            curPanel.ClosePanel();
        }
    }
}
