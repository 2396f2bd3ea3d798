/*
 * Handles messages for the plunder battle record panel. A handler is registered after base
 * initialization. Only one lifecycle message does anything: when the record panel is auto-hidden,
 * the plunder main panel is hidden too. The close event is recognized but does nothing here.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 掠夺战斗记录界面的详细逻辑实现
    /// </summary>
    public class LJUILogicPlunderRecord : LJUILogic
    {
        public LJUILogicPlunderRecord(byte id, LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            // Message handling depends on base initialization. If it fails, the auto-hide cascade
            // never runs.
            if (base.Initial())
            {
                // 用于处理Panel基础的消息(show, hide, autohide, destoy)
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string message = obj as string;
                ProcessPanelMessage(message);
            }
        }

        /// <summary>
        /// 处理UI Panel基础的消息(show, hide, autohide, destoy)
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    // Only an auto-hide takes the main panel along. A plain hide or destroy leaves
                    // the main panel alone.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
                    break;
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    break;
            }
        }

        /// <summary>
        /// 处理UI消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                // Listed so the event is recognized. Closing needs no extra step in this logic.
                case "CloseBtnClickEvent":
                    break;
            }
        }
    }
}
