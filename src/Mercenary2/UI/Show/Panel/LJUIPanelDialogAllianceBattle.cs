/*
 * Yes/No dialog with a toggle whose results are kept in static fields. Yes hides the panel, sets
 * Operate to Ok and invokes CallBack. No posts CloseBtnClickEvent, and
 * LJUILogicDialogAlliaceBattle answers by calling OnClickBtnNo, which does the same with Close.
 * SetCallBack must be called before either button is pressed, since a null CallBack throws on
 * Invoke. ToggleState outlives the panel and is restored on each initialization.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelDialogAllianceBattle : LJUIPanel {

        #region var    
        
        private LJUIButton _btnNo;
        private LJUIButton _btnYes;
        private LJUIToggleButton _btnToggle;
        public delegate void UICallBack();
        /// <summary>
        /// Static, so it is shared by every instance and holds only the last callback set.
        /// </summary>
        public static UICallBack CallBack;
        public static OperateType Operate;

        public static bool ToggleState = false;
        #endregion

        public LJUIPanelDialogAllianceBattle(int id) : base(id) {
        }

        public static void SetCallBack(UICallBack callBack) {
            CallBack = callBack;
        }

		public override void IntialValues() {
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
            this.SendMessage(LJUIPanelDialogAllianceBattle.CloseBtnClickEvent);
		}

		/// <summary>
		/// 关闭按钮点击事件
		/// </summary>
		public void OnClickBtnNo() {
			// Hides first, then sets Operate, then invokes, so the callback reads the current
			// choice.
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIDialogAllaianceBattle);
			Operate = OperateType.Close;
            CallBack.Invoke();
		}

		/// <summary>
		/// 确定按钮点击事件
		/// </summary>
		/// <param name="obj"></param>
		private void OnClickBtnYes(object obj) {
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIDialogAllaianceBattle);
			Operate = OperateType.Ok;
			CallBack.Invoke();
		}

        private void OnClickBtnToggle(object obj) {
            LJUIToggleButton button = obj as LJUIToggleButton;
            // Assumes the message object is the toggle itself; any other object makes the cast
            // null and this line throw.
            ToggleState = button.GetToggleState();
        }
		#endregion


	}
}
