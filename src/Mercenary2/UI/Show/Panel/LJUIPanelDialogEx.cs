/*
 * Yes/No dialog with a toggle whose results are kept in static fields. Yes hides IdUIDialogEx,
 * sets Operate to Ok and invokes CallBack. No posts CloseBtnClickEvent, which LJUILogicDialogEx
 * turns into a call to OnClickBtnNo, which does the same with Close. IntialValues also picks one
 * of two message labels from a one-shot flag on LJUIDataAllianceBattle. CallBack must be set
 * through SetCallBack before a button is pressed.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelDialogEx : LJUIPanel {

        #region var
        
        private LJUIButton _btnNo;
        private LJUIButton _btnYes;
        private LJUIToggleButton _btnToggle;
        public delegate void UICallBack();
        public static UICallBack CallBack;
        public static OperateType Operate;

        public static bool ToggleState = false;
        #endregion

        public LJUIPanelDialogEx(int id) : base(id) {
        }

        public static void SetCallBack(UICallBack callBack) {
            CallBack = callBack;
        }

		public override void IntialValues() {
            LJUILabel _info = FindWidget<LJUILabel>("LJUILabelInfo");
            LJUILabel _infoAdjust = FindWidget<LJUILabel>("LJUILabelAdjust");

            // One-shot flag: it is cleared here, so only the first initialization after it is set
            // shows the adjust text.
            if (LJUIDataAllianceBattle.Instance.fromAllianceBattle) {
                _info.Visible = false;
                LJUIDataAllianceBattle.Instance.fromAllianceBattle = false;
                // Puts ChangeCharName into the localized AllianceMemberAdjust template; the plain
                // info label is hidden in this case.
                string _value = string.Format(LJUIUtils.Instance.GetString("AllianceMemberAdjust"), LJUIDataAllianceBattle.Instance.ChangeCharName); ;
                _infoAdjust.SetText(_value);
            }
            else {
                _infoAdjust.Visible = false;
            }




            _btnNo = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnYes = FindWidget<LJUIButton>("LJUIButtonOk");
            _btnToggle = FindWidget<LJUIToggleButton>("LJUIToggleNotice");

            _btnNo.AddMsgHandler(OnCancelBtnClick);
            _btnYes.AddMsgHandler(OnClickBtnYes);
            _btnToggle.AddMsgHandler(OnClickBtnToggle);
            // Restores the last toggle state chosen on any instance.
            _btnToggle.SetToggleState(ToggleState);
            SetPanelDepth(207);
		}

	

        public override bool Show(LJMsgUIShow.MsgArg arg) {
            if (base.Show(arg)) {
                cachedTransform.localPosition = new Vector3(0, 0, -1000);
                return true;
            }
            return false;
        }

		#region 事件处理
        
        private void OnCancelBtnClick(object obj) {
            this.SendMessage(LJUIPanelDialogEx.CloseBtnClickEvent);
		}

		/// <summary>
		/// 关闭按钮点击事件
		/// </summary>
		public void OnClickBtnNo() {
			// Hides first, then sets Operate before invoking, so the callback sees Close.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIDialogEx);
			Operate = OperateType.Close;
            CallBack.Invoke();
		}

		/// <summary>
		/// 确定按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnClickBtnYes(object obj) {
			// Operate is set before the callback runs so it reads Ok.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIDialogEx);
			Operate = OperateType.Ok;
			CallBack.Invoke();
		}

        private void OnClickBtnToggle(object obj) {
            LJUIToggleButton button = obj as LJUIToggleButton;
            // The cast yields null, and this line throws, if the message object is not the toggle.
            ToggleState = button.GetToggleState();
        }
		#endregion


	}
}
