/*
 * Handles messages for the mall box panel. Panel lifecycle messages go to ProcessPanelBaseMessage
 * and string messages go to ProcessPanelMessage. Of the lifecycle messages, only auto-hide acts,
 * by hiding the panel through its UI id, while show and hide need no work here.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;


namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicMallBox : LJUILogic
    {
        public LJUILogicMallBox(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // No data change handler is registered, so this logic reacts only to its own
                // panel's messages.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Messages of any other type are ignored.
            if (obj is LJUIDefine.PanelBaseMessage)
            {// 面板消息
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {// 字符串消息
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }
        /// <summary>
        /// 处理固定的面板按钮触发消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    {
                        // An auto-hide becomes an explicit hide by UI id, as the other logics in
                        // this set do with their own ids.
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBagMallBox);

                        break;
                    }
            }
        }
        /// <summary>
        /// 处理特定的面板按钮触发消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {

        }
    }
}
