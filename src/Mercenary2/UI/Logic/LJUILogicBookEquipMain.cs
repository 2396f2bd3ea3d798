/*
 * Logic behind the book's equipment main panel. It registers a message handler after base
 * initialisation, mirrors panel show and hide into the shared book flag, and maps three button
 * messages to panel switches. Back only hides this panel. The change button opens the hero main-ex
 * panel with no argument, while the exclusive button opens the same panel with the exclusive show
 * type.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 图鉴 装备主界面
    /// </summary>
    public class LJUILogicBookEquipMain : LJUILogic
    {
        #region 方法区
        public LJUILogicBookEquipMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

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
            // The equipment main and detail panels write the same IsActive flag.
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
            // The strings must match the panel's messages exactly; any other string is ignored.
            if (message == "CloseBtnClickEvent")
            {
                OnClickBackBtn();
            }
            else if (message == "ClickChangeBtnEvent")
            {
                OnClickChangeBtn();
            }
            else if (message == "ClickSwitchToExclusiveBtn")
            {
                OnClickSwitchToExclusive();
            }
        }
        #endregion //信息事件
        
        /// <summary>
        /// 右上角Back按钮
        /// </summary>
        private void OnClickBackBtn()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookEquipMain);
        }

        /// <summary>
        /// 右下角换一批按钮
        /// </summary>
        private void OnClickChangeBtn()
        {
            // Hide comes before show; if both messages are handled in that order, the book flag
            // ends set.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookEquipMain);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, false, null);
        }

        /// <summary>
        /// 点击专属传说按钮
        /// </summary>
        private void OnClickSwitchToExclusive()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookEquipMain);
            // Passing the exclusive show type instead of null is the only difference from the
            // change button.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, false, LJUIPanelBookHeroMainEx.MainBookShowType.enum_ShowType_Exclusive);
        }
        #endregion //方法区
    }
}
