/*
 * Handles the plunder hero-selection panel. Once base initialization succeeds it registers a
 * handler that acts only on string button events, either toggling the shared tips panel or
 * closing. Close hides the panel by the global refresh-panel id rather than this logic's ID. The
 * tips toggle reads and flips LJUIDataSign.Instance.TipsShow exactly as the exclusive-select logic
 * does.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
	/*
	   掠夺战斗--选择英雄
	   */
	using UnityEngine;
	using Cymevel.Mercenary2.UI.Data;
	using Cymevel.Mercenary2.UI.Show.Panel;
	using Cymevel.Mercenary2.UI.Utils;
	using Cymevel.Mercenary2.UI.Show.Widget;
	using Cymevel.Mercenary2.Message;
	using Cymevel.Mercenary2.UI.Show;
	public class LJUILogicPlunderFightSelectHero : LJUILogic {
		
    	#region 构造函数
    	public LJUILogicPlunderFightSelectHero(byte id, LJUIPanel panel) : base(id, panel)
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
                // All three lifecycle cases are empty; unlike the exclusive-select logic,
                // auto-hide does not hide this panel.
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {	
            case "TipsBtnClickEvent":
				OnTipsBtnClick();
                break;
			case "CloseBtnClickEvent":
				OnCloseBtnClick();
				break;
            }
        }
		/// <summary>
		/// 关闭按钮被点击时回调
		/// </summary>
		private void OnCloseBtnClick()
        {
			// Hides LJUIGlobal.IdUIExclusiveRefresh, the same panel id the plunder-fail logic
			// shows; HidePanel below sends the identical message.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveRefresh));
		}

		private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveRefresh));
        }
		/// <summary>
		/// 提示按钮被点击时回调
		/// </summary>
        private void OnTipsBtnClick()
        {
			// Ids are passed uncast here, while the exclusive-select logic casts IdUISignTips to
			// byte; the toggle otherwise matches it step for step.
			if (LJUIDataSign.Instance.TipsShow) {
				LJUIDataSign.Instance.TipsShow = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIHide(LJUIGlobal.IdUISignTips));
			}
			else {
				LJUIDataSign.Instance.TipsShow = true;
				LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
				msgArg.IsModel = false;
				msgArg.IsCloseAuto = false;
				LJUIDataSign.Instance.ShowCanEquipHeros = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI,  new LJMsgUIShow(LJUIGlobal.IdUISignTips, msgArg));
			}
		}
		#endregion
    }
}
