/*
 * Handles messages for the plunder status panel. A handler is registered after base
 * initialization. Lifecycle messages are accepted but not acted on. The close event hides the
 * status panel itself through a UI message, and the other plunder panels hide it the same way.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;


namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 掠夺赛面板  第二列信息界面状态的牌面处理类
    /// </summary>
    public class LJUILogicPlunderStatus : LJUILogic
    {

        public LJUILogicPlunderStatus(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            // The close event is only handled when base initialization succeeds.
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
            // All four lifecycle cases are empty branches. Showing or hiding the status panel has
            // no side effects here.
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
                    // Self-hide by panel id. The main and map logic send this same hide message
                    // when they close.
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPlunderStatus));     // 隐藏基础UI, 为了做特效时UI不受影响
                    break;
            }
        }
    }
}
