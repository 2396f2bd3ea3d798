/*
 * Handles a hero-selection panel. After base initialization it listens for panel messages, hides
 * itself on auto-hide, and toggles a tips panel when the tips button event arrives. The toggle
 * keys off LJUIDataSign.Instance.TipsShow, a flag shared through that singleton rather than kept
 * in this class. Other logic classes in this namespace flip the same flag, so the toggle stays in
 * step with them.
 */
namespace Cymevel.Mercenary2.UI.Logic {
	/*
	专属选择界面逻辑
	*/
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;
	public class LJUILogicExclusiveSelectHero : LJUILogic {
		
    	#region 构造函数
    	public LJUILogicExclusiveSelectHero(byte id, LJUIPanel panel) : base(id, panel)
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
                    HidePanel();
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {	
            // Only the tips button event is handled; any other string falls through the switch.
            case "TipsBtnClickEvent":
				OnTipsBtnClick();
                break;
            }
        }

		private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(ID));
        }
		/// <summary>
		/// 提示按钮被点击时回调
		/// </summary>
        private void OnTipsBtnClick()
        {
			// TipsShow is flipped before each message is sent, so two clicks in a row first hide
			// and then show the tips panel, or the reverse.
			if (LJUIDataSign.Instance.TipsShow) {
				LJUIDataSign.Instance.TipsShow = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIHide((byte)LJUIGlobal.IdUISignTips));
			}
			else {
				LJUIDataSign.Instance.TipsShow = true;
				LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
				// IsModel and IsCloseAuto are both false here, whereas the plunder-fail logic
				// shows its refresh panel with IsModel true.
				msgArg.IsModel = false;
				msgArg.IsCloseAuto = false;
				// ShowCanEquipHeros is set to false before the show message goes out, not after
				// it.
				LJUIDataSign.Instance.ShowCanEquipHeros = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIShow((byte)LJUIGlobal.IdUISignTips, msgArg));
			}
		}
		#endregion
    }
}
