/*
 * Handles messages for the plunder map panel. A handler is registered only after base
 * initialization succeeds. Hiding the map also hides the plunder record panel. The close event
 * switches from the resource camera back to the city camera, then hides the map and the status
 * panel.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 掠夺地图界面的详细逻辑实现
    /// </summary>
    public class LJUILogicPlunderMap : LJUILogic
    {
        public LJUILogicPlunderMap(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            // Without a successful base initialization, neither the close event nor the hide
            // cascade runs.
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
                    // The record panel is tied to the map. Whenever the map is hidden, the record
                    // goes with it, and the map's own close path also triggers this.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderRecord);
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
                    // Cameras are looked up by name string, so these names must match the
                    // registered cameras. The resource camera goes off before the city camera
                    // comes on.
                    CameraManager.LJCameraManager.Instance.SetVisible("ResourceCamera", false);
                    CameraManager.LJCameraManager.Instance.SetVisible("CityMainCamera", true);
                    // The map is hidden through the utility helper. The status panel is hidden
                    // through a UI message.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMap);
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPlunderStatus));
                    break;
            }
        }
    }
}
