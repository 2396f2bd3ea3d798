/*
 * Runs the sign-in detail tips window, which LJUILogicSign opens with IsCloseAuto set when a day
 * can be neither signed nor paid. Initial registers a panel handler that reacts only to base panel
 * messages. Of those, only PanelAutoHide is handled, and it sends a hide message for IdUISignTips.
 * String events from the panel are ignored entirely.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Logic
{
    //签到详细信息
    public class LJUILogicSignTips : LJUILogic
    {
        public LJUILogicSignTips(byte id, LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // 接受面板消息
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        #region 消息接受处理
        // 处理面板消息
        private void OnPanelMsgHandler(object obj)
        {
            // Only base panel messages are handled; button strings from the panel fall through
            // with no effect.
            if (obj is LJUIDefine.PanelBaseMessage) // 面板消息=>进行逻辑处理
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
        }
        // 面板消息处理
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                // Auto-hide from the panel is turned into an explicit hide request; other base
                // messages such as show or destroy are ignored.
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
            }
        }
        // 界面的显示与隐藏操作
        #region 窗口显示与隐藏

        // 隐藏界面
        private void HidePanel()
        {
            // 发送隐藏签到详细信息窗口消息
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
        }
		#endregion
        #endregion
    }
}
