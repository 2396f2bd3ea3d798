/*
 * Connects the stamina tip panel to LJUIDataPhysicalTip. On PanelShow it hands the singleton to
 * the panel's SetData, which fills the rows and starts the countdown timer only when timerStart is
 * false. On PanelHide it clears timerStart so that the next show can start a timer again.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{

    /// <summary>
    /// Notes: 由LJUIGenerator类生成模式类型“User”
    /// </summary>
    public class LJUILogicPhysicalTip : LJUILogic
    {
        // Notes: 成员列表
        private LJUIPanelPhysicalTip thisPanel;
        public LJUILogicPhysicalTip(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// 由LJUIManager.Start()调用，执行一次初始化动作。
        /// </summary>
        /// <returns>返回值表示初始化成功或者失败</returns>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast requires the panel to be an LJUIPanelPhysicalTip; any other panel type
                // throws InvalidCastException.
                thisPanel = (LJUIPanelPhysicalTip) Panel;
                thisPanel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
        
        }
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                // SetData shows either the alliance text or the stamina rows and computes the
                // recovery times, depending on the flags already set on the singleton.
                thisPanel.SetData(LJUIDataPhysicalTip.Instance);
            }
            else if(message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                // Without this reset, a later show would find timerStart still true, skip
                // SetTimer, and leave the countdown labels static after the first UpdateTime.
                LJUIDataPhysicalTip.Instance.timerStart = false;
            }
        }
       
    }
}
