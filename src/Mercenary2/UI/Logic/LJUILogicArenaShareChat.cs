/*
 * Handles messages from the arena share chat panel. After base initialisation succeeds, Initial
 * subscribes OnPanelMsgHandler to the panel. That handler sorts each message by type, sending
 * lifecycle enum values to ProcessPanelBaseMessage and strings to ProcessPanelMessage.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIDataBag = Cymevel.Mercenary2.UI.Data.LJUIDataBag;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using LJUIDataChat = Cymevel.Mercenary2.UI.Data.LJUIDataChat;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaShareChat : LJUILogic
    {

        public LJUILogicArenaShareChat(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// Registration is skipped and false returned when base.Initial fails.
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
        /// Other object types reach neither processing method.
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

        /// <summary>
        /// Unlike the other arena logic classes, the auto-hide case here does not call HidePanel.
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }
    }
}
