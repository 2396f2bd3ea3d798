/*
 * Turns the find/join/create panel's string events into panel changes through LJUIUtils. The
 * alliance-screen event hides this panel first and then shows the alliance screen. The close event
 * only hides it. The emblem event shows the emblem picker over this panel and passes this panel as
 * the last argument.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The find/join/create screen: a joined or created alliance opens the alliance screen in its
    /// place; the emblem button opens the emblem picker.
    /// </summary>
    public class LJUILogicAllianceBegin : LJUILogic
    {
        public LJUILogicAllianceBegin(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Life-cycle messages are enum values, so `obj as string` gives null for them and they
            // match no case.
            switch (obj as string)
            {
                case LJUIPanelAllianceBegin.ShowAllianceMain:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, true);
                    break;
                case LJUIPanel.CloseBtnClickEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
                    break;
                case LJUIPanelAllianceBegin.ChangeAllianceIconEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceIcon, true, true, false, Panel);
                    break;
            }
        }
    }
}
