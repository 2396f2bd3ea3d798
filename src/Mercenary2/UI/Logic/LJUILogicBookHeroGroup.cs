/*
 * Logic behind the book's hero group panel. After base initialisation it handles panel messages,
 * mirrors show and hide into the shared book flag, and turns three button messages into panel
 * switches. Where back leads depends on LJUIDataBook.OnlyShowHeroDesc. Change goes to the
 * equipment main panel, and the exclusive button goes to the hero main-ex panel in its exclusive
 * show type.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 图鉴-单位组信息
    /// </summary>
    public class LJUILogicBookHeroGroup : LJUILogic
    {
        #region 变量
        #endregion //变量

        #region 方法区
        public LJUILogicBookHeroGroup(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// The handler is added only if base initialisation returns true.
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
            // Unrecognised strings fall through with no effect.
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
                OnClickSwitchToExclusiveBtn();
            }
        }
        #endregion //事件

        /// <summary>
        /// 关闭
        /// </summary>
        private void OnClickBackBtn()
        {
            //关闭单位组界面
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroGroup);
            
            //打开图鉴系统主界面
            if (!LJUIDataBook.Instance.OnlyShowHeroDesc)
            {
                // Reached when the flag is clear: back returns to the hero main-ex panel with no
                // argument.
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, false, null);
            }
            else
            {
                // The flag acts once: this back opens nothing further and clears it. The next back
                // from this panel then returns to the hero main-ex panel.
                LJUIDataBook.Instance.OnlyShowHeroDesc = false;
            }
        }

        /// <summary>
        /// 换一批
        /// </summary>
        private void OnClickChangeBtn()
        {
            // Hide comes before show, as in the other book panels.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroGroup);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipMain, true, false, false, null);
        }

        private void OnClickSwitchToExclusiveBtn()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookHeroGroup);
            // Same target as the equipment main panel's exclusive button, opened in the exclusive
            // show type.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, false, LJUIPanelBookHeroMainEx.MainBookShowType.enum_ShowType_Exclusive);
        }
        #endregion //方法区
    }
}
