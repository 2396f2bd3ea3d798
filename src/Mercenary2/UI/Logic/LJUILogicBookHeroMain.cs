/*
 * Logic behind a hero main panel of the book. After base initialisation it handles panel messages,
 * mirrors show and hide into the shared book flag, and answers two button messages. Unlike the
 * hero main-ex panel, its back button opens the hero main-ex panel instead of just closing. Its
 * change button opens the equipment main panel.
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
    public class LJUILogicBookHeroMain : LJUILogic
    {
        #region 方法区
        public LJUILogicBookHeroMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// Registration depends on the base result; a failed base leaves no handler.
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

        #region 信息事件
        /// <summary>
        /// 面板消息处理
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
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
            // Only the close and change strings are handled. Unlike the equipment main and group
            // panels, no exclusive message is handled here, and other strings are ignored.
            if (message == "CloseBtnClickEvent")
            {
                OnClickBackBtn();
            }
            else if (message == "ClickChangeBtnEvent")
            {
                OnClickChangeBtn();
            }
        }
        #endregion //信息事件


        /// <summary>
        /// 右上角Back按钮
        /// </summary>
        private void OnClickBackBtn()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroMain);
            // Back leads to the hero main-ex panel, with no argument, after hiding this one.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, false, null);
        }

        private void OnClickChangeBtn()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroMain);
            // Change hides this panel, then opens the equipment main panel.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipMain, true, false, false, null);
        }

        #endregion //方法区
    }
}
