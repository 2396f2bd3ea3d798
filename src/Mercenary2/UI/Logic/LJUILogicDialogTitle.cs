/*
 * Logic for the titled confirm dialog, which shares the LJUIDataDialog singleton with the plain
 * dialog. Unlike LJUILogicDialog, it pushes no data on PanelShow. It still reports false to
 * OnDialgShow on hide or destroy. Ok and Close events hide IdUIDialogTitle, set operate and run
 * the singleton's callBack.
 */
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
namespace Cymevel.Mercenary2.UI.Logic {
	/// <summary>
	/// 确认框 logic
	/// </summary>
	public class LJUILogicDialogTitle : LJUILogic {
		/// <summary>
		/// Panel
		/// </summary>
		LJUIPanelDialogTitle dialogPanel = null;

		public LJUILogicDialogTitle(byte id, LJUIPanel panel)
			: base(id, panel) {

		}

		protected override bool Initial() {
			if (base.Initial()) {
				// The cast throws if the panel is not an LJUIPanelDialogTitle.
				dialogPanel = (LJUIPanelDialogTitle)Panel;
				Panel.AddMsgHandler(OnPanelMsgHandler);
				return true;
			}
			return false;
		}


		void OnPanelMsgHandler(object obj) {
			if (obj is LJUIDefine.PanelBaseMessage) {
				switch ((LJUIDefine.PanelBaseMessage)obj) {
					case LJUIDefine.PanelBaseMessage.PanelShow:
						// Showing needs no work here: the titled panel has no data to fill.
						break;
					case LJUIDefine.PanelBaseMessage.PanelHide:
					case LJUIDefine.PanelBaseMessage.PanelDestory:
						if (LJUIDataDialog.Instance.OnDialgShow != null) {
							LJUIDataDialog.Instance.OnDialgShow(false);
						}
						break;
				}
			}
			else if (obj is string) {
				switch ((string)obj) {
					case LJUIPanelDialogTitle.CloseBtnClickEvent:
						OnCloseBtnClick();
						break;
					case LJUIPanelDialogTitle.OkBtnClickEvent:
						OnOkBtnClick();
						break;
				}


				// Runs after any string message, matched or not.
				dialogPanel.IsInital();

			}
		}

		void OnCloseBtnClick() {
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIDialogTitle));
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			// Set before SendMessage so the callback sees which button closed the dialog.
			uiDataDialog.operate = OperateType.Close;
			
			SendMessage();
		}

		void OnOkBtnClick() {
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIDialogTitle));
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			uiDataDialog.operate = OperateType.Ok;
			SendMessage();
		}

		void SendMessage() {
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			// Checks the singleton as well as the callback before invoking it.
			if (uiDataDialog != null && uiDataDialog.callBack != null) {
				uiDataDialog.callBack(uiDataDialog);
			}
		}


		void UpdateInfo() {
		}


	}
}
