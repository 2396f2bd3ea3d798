/*
 * Manages the snatch-notes panel, which has no buttons to handle. After base initialization
 * succeeds it listens for panel messages and responds only to auto-hide. String messages still
 * reach ProcessPanelMessage, whose body is empty, so they have no effect.
 */
namespace Cymevel.Mercenary2.UI.Logic {
	/* 闯关笔记 */
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;

	public class LJUILogicSnatchTakeNotes : LJUILogic {
		
    	#region 构造函数
    	public LJUILogicSnatchTakeNotes(byte id, LJUIPanel panel) : base(id, panel)
        {
            
        }
        #endregion

        #region  函数
        protected override bool Initial()
        {
            if (base.Initial())
            {	
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }

            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            else if (obj is string)
            {
                string message = (string)obj;

                ProcessPanelMessage(message);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
					
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
					
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    // Show and hide notifications are ignored; auto-hide is the only case that
                    // sends a message.
                    HidePanel();
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
        }
        #endregion


        #region 第二部分--界面逻辑
        /*
        This part is for the Panel's logic.
        */

        
        private void HidePanel()
        {
            // Hides by the global IdUIExclusiveSnatchTakeNotes id rather than this logic's own ID.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveSnatchTakeNotes));
        }
        #endregion
    }
}
