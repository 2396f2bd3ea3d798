/*
 * Runs a code-entry panel. The OK button stores the typed text in LJUIDataSetting.GiftCode, raises
 * OkBtnClickEvent, shows a reconnect indicator, disables the UI and starts a five-second timer.
 * Either that timer firing OnTimeStart, or outside code calling the OnEnableGiftPanel callback
 * wired in IntialValues, re-enables the UI, cancels the timer and hides the indicator.
 */
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelActive : LJUIPanel {
        #region --事件名--
        public const string OkBtnClickEvent = "OkBtnClickEvent";
        #endregion

        #region --字段--

        private LJUIInput _inputNumber;
        private LJUIButton _btnOk;
        private LJUIButton _btnCancel;
        private Transform ConnectTxTran;
        /// <summary>
        /// Holds the id returned by SetTimer; -1 means no timer has been started yet.
        /// </summary>
        int appTimer = -1;
        #endregion

        #region --构造函数 --

        public LJUIPanelActive (int id) : base (id) {
        }
        #endregion

        #region -- 虚方法 --

        public override void IntialValues () {
            _inputNumber = FindWidget<LJUIInput>("LJUIInputSignNumber");
            _btnOk = FindWidget<LJUIButton>("LJUIButtonOk");
            _btnCancel = FindWidget<LJUIButton>("LJUIButtonCancel");

            ConnectTxTran = FindChild ("TX_UI_Reconnect", cachedTransform, false);
            if (ConnectTxTran != null) {
                ConnectTxTran.gameObject.SetActive (false);
            }

            _btnOk.AddMsgHandler(OnClickOkBtn);
            _btnCancel.AddMsgHandler(OnClickCanelBtn);

            // The data singleton keeps this callback until Destroy clears it, which lets code
            // outside the panel end the waiting state early.
            LJUIDataSetting.Instance.OnEnableGiftPanel = EnableGiftPanel;
        }

        public override void Destroy() {
            // While the scale animation is unfinished, destruction is deferred by setting
            // delayDestroy and returning without releasing anything.
            if (!isScaleDone) {
                delayDestroy = true;
                return;
            }

            _inputNumber = null;
            _btnOk = null;
            _btnCancel = null;

            LJUIDataSetting.Instance.OnEnableGiftPanel = null;

            base.Destroy();
        }
        #endregion

        private void OnTimeStart (object obj) {

            LJUIUtils.Instance.EnableUI ();

            CancelTimer (appTimer);

            if (ConnectTxTran != null) {
                ConnectTxTran.gameObject.SetActive (false);
            }
        }

        //* 确认 
        private void  OnClickOkBtn(object obj) {

            string signNumber = _inputNumber.GetText ();

            // An empty or null entry shows error 150 and returns before anything is stored or
            // sent.
            if(string.IsNullOrEmpty(signNumber)){
                LJUIUtils.Instance.ShowUIErrorInfo(150, string.Empty);  
            return;
            }

            LJUIDataSetting.Instance.GiftCode = signNumber;

            SendMessage(OkBtnClickEvent);

            if (ConnectTxTran != null) {
                ConnectTxTran.gameObject.SetActive (true);
            }

            LJUIUtils.Instance.DisableUI ();

            // The timer is the fallback: if EnableGiftPanel is not called within five seconds,
            // OnTimeStart unlocks the UI and hides the indicator.
            appTimer = SetTimer(5.0f, OnTimeStart, false);
        }

        public void EnableGiftPanel(){
            LJUIUtils.Instance.EnableUI();
            CancelTimer(appTimer);

            if (ConnectTxTran != null) {
                ConnectTxTran.gameObject.SetActive (false);
            }
        }

        //* 取消
        private void  OnClickCanelBtn(object obj) {
            SendMessage(CloseBtnClickEvent);
        }
    }
}
