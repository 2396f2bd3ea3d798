/*
 * Handles the mall panel's messages. Once base initialisation succeeds it subscribes to the panel
 * and ignores base lifecycle messages. The close event sends a hide request for the mall panel,
 * and the cash event requests the VIP panel with IsModel set and IsCloseAuto cleared; the mall
 * panel is not hidden in that case.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Logic
{

    /// <summary>
    /// 商城逻辑类
    /// </summary>
    public class LJUILogicMall : LJUILogic
    {        
        public LJUILogicMall(byte id, Show.Panel.LJUIPanel panel)
            : base(id, panel)
        { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The handler is attached only when base.Initial succeeds; otherwise false is
                // passed up and no panel messages reach this class.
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
        { }

        // 处理面板其他消息
        void ProcessPanelMessage(string message)
        {
            // Only these two exact strings act; any other string message is ignored.
            if (message == "CloseBtnClickEvent")
            {
                OnBackButtonClick();
            }
            else if (message == "CashBtnEvent")
            {
                OnCashButtonClick();
            }
        }

        private void OnBackButtonClick()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMall));
        }
        private void OnCashButtonClick()
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIVip, arg));
        }
    }
}
