/*
 * View for the generic confirm dialog. Its Ok and Close buttons only post string events, which
 * LJUILogicDialog handles. SetData with an LJUIDataDialog decides which buttons are visible from
 * Style and lays them out. It then sets the button captions, falling back to localized "Yes"/"No",
 * and the message text, and either adds auto-close or disables an existing close controller.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel {
	/// <summary>
	/// 确定框
	/// </summary>
	public class LJUIPanelDialog : LJUIPanel {
		/// <summary>
		/// Matched by LJUILogicDialog to run the Ok path.
		/// </summary>
		public const string OkBtnClickEvent = "OkBtnClickEvent";
		/// <summary>
		/// 信息
		/// </summary>
		private LJUILabel infoLabel;
		/// <summary>
		/// 确定按钮
		/// </summary>
		private LJUIButton okBtn;
		/// <summary>
		/// 关闭按钮
		/// </summary>
		private LJUIButton closeBtn;

		public LJUIPanelDialog(int id)
			: base(id) {
		}



		public override void IntialValues() {
			this.infoLabel = FindWidget<LJUILabel>("LJUILabelInfo");
			this.okBtn = FindWidget<LJUIButton>("LJUIButtonOk");
			this.closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");

			okBtn.AddMsgHandler(OnOkBtnClick);
			closeBtn.AddMsgHandler(OnCloseBtnClick);

			// Fallback captions, used whenever the data leaves OKStr or CancelStr empty.
			defaultOkStr = LJUIUtils.Instance.GetString("Yes");
			defalutCancelStr = LJUIUtils.Instance.GetString("No");
			// Fixed depth 207 and a render queue starting at 9000, the same values the titled
			// dialog uses.
			SetPanelDepth(207);
			this.nguiPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			this.nguiPanel.startingRenderQueue = 9000;
		}

		/// <summary>
		/// 关闭按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnCloseBtnClick(object obj) {
			this.SendMessage(LJUIPanelDialog.CloseBtnClickEvent);
		}

		/// <summary>
		/// 确定按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnOkBtnClick(object obj) {
			this.SendMessage(LJUIPanelDialog.OkBtnClickEvent);
		}

		string defaultOkStr = string.Empty;
	
		string defalutCancelStr = string.Empty;


		public override bool SetData(LJUIData data) {
			if (base.SetData(data)) {
				// Data of any other type is accepted by the base but leaves the widgets unchanged.
				if (data is LJUIDataDialog) {
					UpdateInfo((LJUIDataDialog)data);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 更新信息
		/// </summary>
		/// <param name="data"></param>
		private void UpdateInfo(LJUIDataDialog data) {
			// A style other than the three handled leaves button visibility as it was.
			if (data.Style == DialogStyle.OK) {//确定
				okBtn.Visible = true;
				closeBtn.Visible = false;
			}
			else if (data.Style == DialogStyle.CLOSE) {//关闭
				okBtn.Visible = false;
				closeBtn.Visible = true;
			}
			else if (data.Style == DialogStyle.OK_CLOSE) {//都要
				okBtn.Visible = true;
				closeBtn.Visible = true;
			}
			// The LJUIAdjust child is laid out after visibility is set, so the layout runs on the
			// buttons this style shows.
			GameObject layoutChild = FindChild("LJUIAdjust", cachedTransform).gameObject;
			UIUtils.LayoutChild(layoutChild);
			
			if (!string.IsNullOrEmpty(data.OKStr)) {
				okBtn.SetText(data.OKStr);
			}
			else {
				okBtn.SetText(defaultOkStr);
			}
			if (!string.IsNullOrEmpty(data.CancelStr)) {
				closeBtn.SetText(data.CancelStr);
			}
			else {
				closeBtn.SetText(defalutCancelStr);
			}
			infoLabel.SetText(data.info);
			// With auto-close the panel hides itself through OnPanelAutoClose; without it, any
			// UIPanelCloseCtrl on the panel is disabled.
			if (data.IsAutoClose) {
				UIUtils.AddAutoClose(new Vector2(533, 360), cachedTransform, OnPanelAutoClose);
			}
			else {
				UIPanelCloseCtrl closeCtrl = cachedTransform.GetComponent<UIPanelCloseCtrl>();
				if (closeCtrl != null) {
					closeCtrl.enabled = false;
				}
			}
		}
		/// <summary>
		/// 关闭面板
		/// </summary>
		/// <param name="obj"></param>
		private void OnPanelAutoClose(object obj) {
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIDialog);
		}

		public override bool Show(LJMsgUIShow.MsgArg arg) {
			if (base.Show(arg)) {
				// Each successful show resets the panel to z = -1000.
				cachedTransform.localPosition = new Vector3(0, 0, -1000);

				return true;
			}
			return false;
		}
	}
}
