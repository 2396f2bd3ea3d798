/*
 * Drives the mall purchase-success panel. After base initialisation succeeds it listens to the
 * panel, and both the panel's auto-hide notice and the buy-button event send a hide request for
 * the mall-buy panel, so either one closes it.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 商城购买成功界面逻辑类
    /// </summary>
    public class LJUILogicMallBuy : LJUILogic
    {        
        public LJUILogicMallBuy(byte id, Show.Panel.LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // Attached only when base.Initial returns true, so a failed base initialisation
                // leaves the panel without this handler.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // 处理面板基础消息
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
                // 处理面板其他消息
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        // 处理面板基础消息
        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            // Only PanelAutoHide is acted on; other base messages are ignored.
            if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
            {
                HidePanel();
            }
        }

        // 处理面板其他消息
        void ProcessPanelMessage(string message)
        {
            if (message.CompareTo("BuyBtnEvent") == 0)
            {
                OnClickOkBtn();
            }
        }

        private void OnClickOkBtn()
        {
            HidePanel();
        }

        private void HidePanel()
        {
            // Hides by the fixed mall-buy panel ID rather than this logic's own ID.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMallBuy));
        }
    }
}
