/*
 * Handles messages from the arena history-rank panel. Initial hooks OnPanelMsgHandler onto the
 * panel after base setup succeeds. The handler passes on only PanelBaseMessage values; string
 * events are not routed anywhere in this class.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;


namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaHistoryRank : LJUILogic
    {
        public LJUILogicArenaHistoryRank(byte id, LJUIPanel panel)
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

        /// <summary>
        /// Anything that is not a PanelBaseMessage, including string button events, falls through
        /// with no effect.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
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
                    // On auto-hide it closes the panel registered as IdUIArenaTipsHistory through
                    // the shared UI utility.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaTipsHistory);
                    break;
            }
        }
    }
}
