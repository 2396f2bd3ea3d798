/*
 * Logic side of the confirm dialog, which shares its state through the LJUIDataDialog singleton.
 * On PanelShow it reports true to OnDialgShow and pushes the singleton into the panel. On hide or
 * destroy it reports false. On an Ok or Close string event it hides the dialog, records the choice
 * in operate and then runs the data's callBack.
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
	public class LJUILogicDialog : LJUILogic {

		LJUIPanelDialog dialogPanel = null;

		public LJUILogicDialog(byte id, LJUIPanel panel)
			: base(id, panel) {

		}

		protected override bool Initial() {
			if (base.Initial()) {
				// The cast throws if this logic is paired with a panel that is not an
				// LJUIPanelDialog.
				dialogPanel = (LJUIPanelDialog)Panel;
				Panel.AddMsgHandler(OnPanelMsgHandler);
				return true;
			}
			return false;
		}


		void OnPanelMsgHandler(object obj) {
			if (obj is LJUIDefine.PanelBaseMessage) {
				switch ((LJUIDefine.PanelBaseMessage)obj) {
					case LJUIDefine.PanelBaseMessage.PanelShow:
						UpdateInfo();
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
					case LJUIPanelDialog.CloseBtnClickEvent:
						OnCloseBtnClick();
						break;
					case LJUIPanelDialog.OkBtnClickEvent:
						OnOkBtnClick();
						break;
				}


				// Called after every string message, whether or not it matched a button event.
				dialogPanel.IsInital();

			}
		}

		void OnCloseBtnClick() {
			// operate must be set before SendMessage, because the callback reads it to tell Ok
			// from Close.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIDialog));
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			uiDataDialog.operate = OperateType.Close;
			SendMessage();
		}

		void OnOkBtnClick() {
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIDialog));
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			uiDataDialog.operate = OperateType.Ok;
			SendMessage();
		}

		void SendMessage() {
			LJUIDataDialog uiDataDialog = LJUIDataDialog.Instance;
			if (uiDataDialog.callBack != null) {
				uiDataDialog.callBack(uiDataDialog);
			}
		}


		void UpdateInfo() {
			if (LJUIDataDialog.Instance.OnDialgShow != null) {
				LJUIDataDialog.Instance.OnDialgShow(true);
			}
			dialogPanel.SetData(LJUIDataDialog.Instance);

		}
	}
}
