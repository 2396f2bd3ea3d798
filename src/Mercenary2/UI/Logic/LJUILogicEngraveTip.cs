/*
 * Connects the engrave tip panel to its shared data. After base initialisation succeeds, it keeps
 * a typed reference to the panel and listens for the panel's base messages. On PanelShow it passes
 * the LJUIDataEngraveTip singleton to the panel. On PanelHide it clears the singleton's timerStart
 * flag.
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
    public class LJUILogicEngraveTip : LJUILogic
    {
        // Notes: 成员列表
        private LJUIPanelEngraveTip thisPanel;
        public LJUILogicEngraveTip(byte id, LJUIPanel panel)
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
                // The cast requires the panel to be an LJUIPanelEngraveTip; any other panel type
                // throws InvalidCastException here.
                thisPanel = (LJUIPanelEngraveTip)Panel;
                thisPanel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Only enum base messages are handled; string messages from the panel are ignored.
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            
        }
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                thisPanel.SetData(LJUIDataEngraveTip.Instance);
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                // Clears the flag on the shared data rather than on the panel, so its state
                // remains for whichever panel reads it next.
                LJUIDataEngraveTip.Instance.timerStart = false;
            }
        }
       
    }
}
