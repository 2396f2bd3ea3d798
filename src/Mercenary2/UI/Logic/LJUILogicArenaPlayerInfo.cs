/*
 * Handles messages from the arena player-info panel. After a successful base Initial the logic
 * subscribes to the panel. OnPanelMsgHandler then forwards PanelBaseMessage values to
 * ProcessPanelBaseMessage and strings to ProcessPanelMessage.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;


namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaPlayerInfo : LJUILogic
    {
        public LJUILogicArenaPlayerInfo(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// If base setup fails, no handler is registered and false is returned.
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
        /// Objects of any other type are dropped without effect.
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
                    // Auto-hide closes this panel, identified by IdUIArenaPlayerInfo, through the
                    // shared UI utility.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaPlayerInfo);
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }
    }
}
