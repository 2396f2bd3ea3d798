/*
 * Runs the window shown after a successful sign-in, which LJUILogicSign opens from its change
 * handler. Initial registers the panel message handler only when base initialisation succeeds. The
 * only string event acted on is "CloseBtnClickEvent", which sends a hide message for IdUISignGain.
 * Base panel messages are routed to ProcessPanelBaseMessage, which has an empty body, so show and
 * destroy events cause no action here.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Logic
{
    //每日签到获得物品
    public class LJUILogicSignGain : LJUILogic
    {
        public LJUILogicSignGain(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            // When base initialisation fails, no handler is registered and false is returned, so
            // the panel's messages reach nothing.
            if (base.Initial())
            {
                // 接受面板消息
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        #region 消息接受处理
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage) // 面板消息=>进行逻辑处理
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else
            {
                if (obj is string)// Panel的自定义消息做处理
                {
                    string strBtnName = (string)obj;
                    // Any other string is ignored; CompareTo returning 0 is the equality test.
                    if (strBtnName.CompareTo("CloseBtnClickEvent") == 0)
                    {
                        HidePanel();
                    }
                }
            }
        }
        // 面板消息处理
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {

        }



        // 界面的显示与隐藏操作
        #region 窗口显示与隐藏

        // 隐藏界面
        private void HidePanel()
        {
            // 发送隐藏签到获得物品窗口消息
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignGain));
        }
		#endregion
        #endregion
    }
}
