/*
 * Handles messages for the plunder main panel. When the base class initializes, a handler is
 * registered that sends enum lifecycle messages and string events to separate methods. Lifecycle
 * messages are accepted but not acted on. The close event swaps this panel for the plunder map and
 * the status panel.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 掠夺主界面的详细逻辑实现
    /// </summary>
    public class LJUILogicPlunderMain : LJUILogic
    {
        public LJUILogicPlunderMain(byte id, LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            // Registration depends on base initialization. When it fails, no messages reach this
            // logic.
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
            // Every lifecycle case is an empty branch here, so show, hide, auto-hide and destroy
            // change nothing.
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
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
                case "CloseBtnClickEvent":
                    // 隐藏"显示掠夺资源界面"
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPlunderMain));
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = false;
                    arg.IsCloseAuto = false;
                    arg.IsShowBlurBg = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPlunderMap, arg));
                    // Unlike the map, the status panel is opened through the utility helper with a
                    // second argument of false, not through a show message.
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderStatus, false);
                    break;
            }
        }
    }
}
