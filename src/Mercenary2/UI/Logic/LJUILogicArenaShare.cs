/*
 * Handles messages from the arena share panel. After a successful base Initial, OnPanelMsgHandler
 * is attached to the panel. It forwards PanelBaseMessage values to the lifecycle switch and string
 * events to ProcessPanelMessage.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaShare : LJUILogic
    {
        public LJUILogicArenaShare(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// The handler is registered only after base setup reports success; otherwise false is
        /// returned.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A message that is neither a PanelBaseMessage nor a string is ignored.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string msg = (string)obj;
                ProcessPanelMessage(msg);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:

                    // Auto-hide closes the share panel, identified by IdUIArenaShare, via the
                    // shared UI utility.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaShare);
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }
    }
}
