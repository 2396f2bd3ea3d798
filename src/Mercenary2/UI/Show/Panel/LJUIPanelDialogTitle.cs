/*
 * View for the titled confirm dialog, with Affirm and Cancel buttons. The buttons only post
 * OkBtnClickEvent or CloseBtnClickEvent, which LJUILogicDialogTitle handles. It uses the same
 * depth and render queue as LJUIPanelDialog and resets to z = -1000 on each show.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel {
	/// <summary>
	/// 确定框
	/// </summary>
	public class LJUIPanelDialogTitle : LJUIPanel {
		/// <summary>
		/// The logic switches on these strings, so any change must keep both sides equal.
		/// </summary>
		public const string CloseBtnClickEvent = "CloseBtnClickEvent";

		public const string OkBtnClickEvent = "OkBtnClickEvent";

		private LJUIButton btnYes;
		private LJUIButton btnNo;

		public LJUIPanelDialogTitle(int id)
			: base(id) {
		}

		public override void IntialValues() {
			
			this.btnYes = FindWidget<LJUIButton>("LJUIButtonAffirm");
			this.btnNo = FindWidget<LJUIButton>("LJUIButtonCancel");

			btnYes.AddMsgHandler(OnOkBtnClick);
			btnNo.AddMsgHandler(OnCloseBtnClick);

			// Depth 207 with a render queue starting at 9000, the same values as LJUIPanelDialog.
			this.SetPanelDepth(207);
			this.nguiPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			this.nguiPanel.startingRenderQueue = 9000;
		}

		/// <summary>
		/// 关闭按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnCloseBtnClick(object obj) {
			this.SendMessage(LJUIPanelDialogTitle.CloseBtnClickEvent);
		}

		/// <summary>
		/// 确定按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnOkBtnClick(object obj) {
			this.SendMessage(LJUIPanelDialogTitle.OkBtnClickEvent);
		}
	

		public override bool Show(LJMsgUIShow.MsgArg arg) {
			if (base.Show(arg)) {
				cachedTransform.localPosition = new Vector3(0, 0, -1000);
				return true;
			}
			return false;
		}
	}
}
