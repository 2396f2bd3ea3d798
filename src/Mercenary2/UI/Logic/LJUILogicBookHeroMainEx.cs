/*
 * Logic behind the hero main-ex panel, which the other book panels return to. After base
 * initialisation it handles panel messages, mirrors show and hide into the shared book flag, and
 * answers two buttons. Back closes this panel without opening another; change swaps it for the
 * equipment main panel.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 图鉴 英雄主界面
    /// </summary>
    public class LJUILogicBookHeroMainEx : LJUILogic
    {
        #region 变量
        #endregion //变量

        #region 方法区
        public LJUILogicBookHeroMainEx(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// Returns the base result; the message handler is added only on success.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        #region 事件
        /// <summary>
        /// 面板消息处理
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            // Base messages and string messages are routed by type; anything else is dropped.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        /// <summary>
        /// 面板基类消息处理
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                LJUIDataBook.Instance.OnBookOpen();
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                LJUIDataBook.Instance.OnBookClose();
            }
        }

        /// <summary>
        /// 面板自身消息处理
        /// </summary>
        private void ProcessPanelMessage(string message)
        {
            // Only the close and change strings act; anything else is ignored.
            if (message == "CloseBtnClickEvent")
            {
                OnClickBackBtn();
            }
            else if (message == "ClickChangeBtnEvent")
            {
                OnClickChangeBtn();
            }
        }
        #endregion //事件


        /// <summary>
        /// 右上角Back按钮
        /// </summary>
        private void OnClickBackBtn()
        {
            // Back opens nothing after hiding, unlike the hero main panel's back.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroMainEx);
        }

        private void OnClickChangeBtn()
        {
            // Change hides this panel before showing the equipment main panel.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroMainEx);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipMain, true, false, false, null);
        }

        #endregion //方法区
    }
}
