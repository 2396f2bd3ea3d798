/*
 * Wires a panel's messages to its close and auto-hide actions. Initial registers OnPanelMsgHandler
 * on the panel only after the base initialization succeeds, and the handler routes enum lifecycle
 * messages and string button events to separate switches. Closing sends a UI hide message for the
 * exclusive-equipment panel id. It then resets three selection fields on the shared
 * LJUIDataExclusiveEquip singleton, so values stored there do not carry over past the close.
 */
namespace Cymevel.Mercenary2.UI.Logic{
	/*
	专属装备
	*/
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;

	public class LJUILogicExclusiveEquip : LJUILogic {

    	#region 构造函数
    	public LJUILogicExclusiveEquip(byte id, LJUIPanel panel) : base(id, panel)
        {
            
        }
        #endregion

        #region  函数
        protected override bool Initial()
        {
            if (base.Initial())
            {	
                // Registering here, only after base.Initial() returns true, means a failed base
                // setup leaves the panel without this handler and Initial reports false.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }

            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Messages arrive untyped; anything that is neither a PanelBaseMessage nor a string is
            // ignored.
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
                // Only the auto-hide case acts; show and hide notifications fall through with no
                // effect.
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {	
            case "CloseBtnClickEvent":
                OnCloseBtnClick();
                break;
            }
        }
        #endregion

        #region 第一部分--事件回调
        /*
        This part is for the event handling.
        */



		/// <summary>
		/// 关闭按钮被点击时回调
		/// </summary>
        private void OnCloseBtnClick()
        {
			// Hides by the global exclusive-equipment id rather than this logic's own ID, unlike
			// HidePanel below.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide((byte)LJUIGlobal.IdUIExclusiveEquip));
			// The three ids are zeroed after the hide message is sent, and all three use 0 as the
			// cleared value.
			LJUIDataExclusiveEquip.Instance.clickHeroId = 0;//清空融合界面已选装备ID
			LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId = 0;
			LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = 0;
		}
		#endregion


        #region 第二部分--界面逻辑
        /*
        This part is for the Panel's logic.
        */

        
        private void HidePanel()
        {
            // Hides using this logic's own ID, so it acts on whichever panel id this instance was
            // constructed with.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(ID));
        }
        #endregion
    }
}
