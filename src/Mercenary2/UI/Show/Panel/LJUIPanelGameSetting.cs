/*
 * Builds the game settings panel. IntialValues looks up each button, toggle and label by name and
 * wires it to a handler; it then sets the account-link button state and shows or hides the
 * activate button according to the game info. Show copies the current LJPlayerSetting flags into
 * the toggles each time the panel opens, and each wired toggle handler writes its new state
 * straight back to LJPlayerSetting. The button handlers only raise event strings for a logic
 * object to act on. EnalbeStartRotate and OnTimeStart drive a connection tip with an eight-second
 * timer; when the timer expires, the tip is hidden and an error is shown, chosen by
 * LJGlobal.SaveServerState.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelGameSetting : LJUIPanel {
        #region --事件名--

        public const string ActivateBtnEvent = "ActivateBtnEvent";
        public const string BlackBtnClickEvent = "BlackBtnClickEvent";
        public const string BackBtnClickEvent = "BackBtnClickEvent";
        public const string ChangeIdBtnClickEvent = "ChangeIdBtnClickEvent";
        public const string LinkDeviceBtnClickEvent = "LinkDeviceBtnClickEvent";
        public const string SwitchServerBtnClickEvent = "SwitchServerBtnClickEvent";
        public const string ForumBtnClickEvent = "ForumBtnClickEvent";
        public const string TribuneBtnClickEvent = "TribuneBtnClickEvent";
        #endregion

        #region --字段--

        private LJUIScrollist _scroll;
        private LJUIButton _btnClose;
        private LJUIButton _btnActive;
        private LJUIButton _btnBlack;
        private LJUIButton _btnBack;
        private LJUIButton _btnChangeId;
        private LJUIButton _btnLinkDevice;
        private LJUIButton _btnSwitchServer;
        private LJUIButton _btnForum;
        private LJUIButton _btnTribune;
        private LJUIToggleButton _toggleVoice;
        private LJUIToggleButton _toggleGetStren1Hint;
        private LJUIToggleButton _toggleGetShop1Hint;
        private LJUIToggleButton _toggleSkillHint;
        private LJUIToggleButton _toggleStrengthHint;
        private LJUIToggleButton _toggleAniAliasing;
        private LJUIToggleButton _toggleSilverBoxHint;
        private LJUILabel _labelLinkAccount;
        private Transform ConnectTipsTran;
        /// <summary>
        /// Id of the connection-tip timer; -1 means none is pending, and both EnalbeStartRotate and
        /// OnTimeStart set it back to -1 after cancelling.
        /// </summary>
        int appTimer = -1;
        #endregion

        #region --构造函数 --

        public LJUIPanelGameSetting (int id) : base (id) {
        }
        #endregion

        #region -- 虚方法 --

        public override void IntialValues () {
            _scroll = FindWidget<LJUIScrollist>("ScrollPanel");
            _btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnActive = FindWidget<LJUIButton>("LJUIButtonActivate");
            _btnBlack = FindWidget<LJUIButton>("LJUIButtonBlack");
            _btnLinkDevice = FindWidget<LJUIButton>("LJUIButtonDevice");
            _btnSwitchServer = FindWidget<LJUIButton>("LJUIButtonSwitch");
            _btnBack = FindWidget<LJUIButton>("LJUIButtonBack");
            _btnChangeId = FindWidget<LJUIButton>("LJUIButtonChangeID");
            _btnForum = FindWidget<LJUIButton>("LJUIButtonForum");
            _btnTribune = FindWidget<LJUIButton>("LJUIButtonTribune");
            _toggleVoice = FindWidget<LJUIToggleButton>("LJUIToggleVoice");
            _toggleGetStren1Hint = FindWidget<LJUIToggleButton>("LJUIToggleGetStrength1");
            _toggleGetShop1Hint = FindWidget<LJUIToggleButton>("LJUIToggleShop2");
            _toggleSkillHint = FindWidget<LJUIToggleButton>("LJUIToggleSkillMax");
            _toggleStrengthHint = FindWidget<LJUIToggleButton>("LJUIToggleStrengthMax");
            _toggleAniAliasing = FindWidget<LJUIToggleButton>("LJUIToggleGear");
            _toggleSilverBoxHint = FindWidget<LJUIToggleButton>("LJUIToggleGetSliverCase");
            _labelLinkAccount = FindWidget<LJUILabel>("LJUILabelChangeID");

            // The tip transform is optional, because each later use checks it for null; it starts
            // hidden.
            ConnectTipsTran = FindChild ("LJUITips2", cachedTransform, false);
            if (ConnectTipsTran != null) {
                ConnectTipsTran.gameObject.SetActive (false);
            }

            // The anti-aliasing toggle is hidden here, but it is still wired below and still set
            // from the saved flag in Show.
            _toggleAniAliasing.Visible = false;
            _toggleVoice.AddMsgHandler(OnVoiceToggle);
            _toggleGetStren1Hint.AddMsgHandler(OnGetStrength1HintToggle);
            _toggleGetShop1Hint.AddMsgHandler(OnGetShop1HintToggle);
            _toggleSkillHint.AddMsgHandler(OnSkillHintToggle);
            _toggleStrengthHint.AddMsgHandler(OnStrengthHintToggle);
            _toggleAniAliasing.AddMsgHandler(OnAntiAliasing);
            _toggleSilverBoxHint.AddMsgHandler(OnSilverBoxHintToggle);

            _btnClose.AddMsgHandler(OnCloseBtnClick);
            _btnActive.AddMsgHandler(OnActiveBtnClick);
            _btnBlack.AddMsgHandler(OnBlackBtnClick);
            _btnBack.AddMsgHandler(OnBackBtnClick);
            _btnLinkDevice.AddMsgHandler(OnLinkDeviceBtnClick);
            _btnSwitchServer.AddMsgHandler(OnSwitchServerBtnClick);
            _btnChangeId.AddMsgHandler(OnChangeIdBtnClick);
            _btnForum.AddMsgHandler(OnForumBtnClick);
            _btnTribune.AddMsgHandler(OnTribuneBtnClick);

            // This must run after the lookups above, because it writes to _btnChangeId and
            // _labelLinkAccount.
            SetLinkBtn();

            // If the game info is null, or MfaceResVersion is neither 0 nor 1, the activate button
            // keeps the visibility it already had.
            LJDtGameInfo gameInfo = LJUIUtils.Instance.GetGameInfo ();
            if (gameInfo != null) {
                if (gameInfo.MfaceResVersion == 1) {     //可激活
                    _btnActive.Visible = true;
                }
                else if (gameInfo.MfaceResVersion == 0) {
                    _btnActive.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns false without touching the widgets when the base refuses to show. Otherwise it
        /// refreshes the toggles from the saved settings, so reopening the panel reflects changes
        /// made elsewhere, and scrolls the list back to its start.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg) {
            if (!base.Show(arg))
                return false;

            _toggleVoice.SetToggleState(LJPlayerSetting.Instance.ToggleVoice);
            _toggleGetStren1Hint.SetToggleState(LJPlayerSetting.Instance.ToggleGetStren1Hint);
            _toggleGetShop1Hint.SetToggleState(LJPlayerSetting.Instance.ToggleGetShop1Hint);
            _toggleSkillHint.SetToggleState(LJPlayerSetting.Instance.ToggleSkillHint);
            _toggleStrengthHint.SetToggleState(LJPlayerSetting.Instance.ToggleStrengthHint);
            _toggleAniAliasing.SetToggleState(LJPlayerSetting.Instance.ToggleAniAliasing);
            _toggleSilverBoxHint.SetToggleState(LJPlayerSetting.Instance.ToggleSilverBoxHint);

            _scroll.ResetPosition();

            return true;
        }

        /// <summary>
        /// Clears the cached widget references, then lets the base class tear the panel down.
        /// </summary>
        public override void Destroy() {
            _toggleVoice = null;
            _toggleGetStren1Hint = null;
            _toggleGetShop1Hint = null;
            _toggleSkillHint = null;
            _toggleStrengthHint = null;
            _toggleAniAliasing = null;
            _toggleSilverBoxHint = null;
            _btnActive = null;
            _btnBlack = null;
            _btnBack = null;
            _btnChangeId = null;
            _btnClose = null;
            _btnLinkDevice = null;
            _btnSwitchServer = null;
            _scroll = null;
            _labelLinkAccount = null;
            _btnForum = null;
            _btnTribune = null;

            base.Destroy();
        }
        #endregion

        /// <summary>
        /// Keeps the change-id button and its label in step with LJGlobal.notLoginAccount: while no
        /// account is logged in, the button is enabled with the ConnectToGP text; otherwise it is
        /// disabled with the ConnectedToGP text.
        /// </summary>
        public void SetLinkBtn() {
            if (LJGlobal.notLoginAccount) {      //未登录状态
                _btnChangeId.SetEnable(true);
                _labelLinkAccount.SetTextByKeyWord("ConnectToGP", string.Empty, string.Empty);
            }
            else {
                _btnChangeId.SetEnable(false);
                _labelLinkAccount.SetTextByKeyWord("ConnectedToGP", string.Empty, string.Empty);
            }
        }

        //* 声音开关
        private void OnVoiceToggle(object obj) {
            // Voice is both saved in LJPlayerSetting and applied at once through LJSound.SoundOn.
            bool state = _toggleVoice.GetToggleState();
            LJPlayerSetting.Instance.ToggleVoice = state;
            LJSound.SoundOn = state;
        }

        private void OnAntiAliasing(object obj) {
            // Only the stored flag changes here; the quality setting itself is applied when the
            // settings logic handles the menu's close button.
            bool state = _toggleAniAliasing.GetToggleState ();        
            LJPlayerSetting.Instance.ToggleAniAliasing = state;     
        }


        //* 体力1
        private void OnGetStrength1HintToggle(object obj) {
            // Each hint toggle follows the same pattern: read the widget state and store it in the
            // matching LJPlayerSetting flag, with no other effect.
            bool state = _toggleGetStren1Hint.GetToggleState();
            LJPlayerSetting.Instance.ToggleGetStren1Hint = state;
        }

        //* 体力2
        private void OnGetStrength2HintToggle(object obj) {
        }

        //* 体力3
        private void OnGetStrength3HintToggle(object obj) {
        }

        //* 铜钱1
        private void OnGetShop1HintToggle(object obj) {
            bool state = _toggleGetShop1Hint.GetToggleState();
            LJPlayerSetting.Instance.ToggleGetShop1Hint = state;
        }

        //* 铜钱2
        private void OnGetShop2HintToggle(object obj) {
        }

        //* 技能点
        private void OnSkillHintToggle(object obj) {
            bool state = _toggleSkillHint.GetToggleState();
            LJPlayerSetting.Instance.ToggleSkillHint = state;
        }

        //* 体力值
        private void OnStrengthHintToggle(object obj) {
            bool state = _toggleStrengthHint.GetToggleState();
            LJPlayerSetting.Instance.ToggleStrengthHint = state;
        }

        //* 银箱
        private void OnSilverBoxHintToggle(object obj) {
            bool state = _toggleSilverBoxHint.GetToggleState();
            LJPlayerSetting.Instance.ToggleSilverBoxHint = state;
        }

        private void OnCloseBtnClick(object obj) {
            // Close raises CloseBtnClickEvent, which comes from the base panel rather than from
            // the constants declared here.
            SendMessage(CloseBtnClickEvent);
        }

        private void OnActiveBtnClick(object obj) {
            SendMessage(ActivateBtnEvent);
        }

        private void OnBlackBtnClick(object obj) {
            SendMessage(BlackBtnClickEvent);
        }

        private void OnBackBtnClick(object obj) {
            SendMessage(BackBtnClickEvent);
        }


        /// <summary>
        /// The event is raised only while no account is logged in, matching the enabled state that
        /// SetLinkBtn sets; a click while logged in does nothing.
        /// </summary>
        private void OnChangeIdBtnClick(object obj) {
            if (LJGlobal.notLoginAccount) {
                SendMessage(ChangeIdBtnClickEvent);
            }
        }

        private void OnLinkDeviceBtnClick(object obj) {

            SendMessage(LinkDeviceBtnClickEvent);
        }

        private void OnSwitchServerBtnClick(object obj) {

            SendMessage(SwitchServerBtnClickEvent);
        }

        private void OnForumBtnClick(object obj) {

            SendMessage(ForumBtnClickEvent);
        }

        private void OnTribuneBtnClick(object obj) {

            SendMessage(TribuneBtnClickEvent);
        }

        /// <summary>
        /// Passing true shows the tip and starts an eight-second timer, cancelling any pending one
        /// first so that only one is outstanding. Passing false cancels the timer and hides the
        /// tip. Nothing happens when the tip child was not found.
        /// </summary>
        public void EnalbeStartRotate (bool bStart) {
            if (ConnectTipsTran != null) {
                if (bStart) {
                    ConnectTipsTran.gameObject.SetActive (true);
                    if (appTimer == -1) {
                        appTimer = SetTimer (8f, OnTimeStart, false);
                    } else {
                        CancelTimer (appTimer);
                        appTimer = -1;
                        appTimer = SetTimer (8f, OnTimeStart, false);
                    }
                } else {
                    CancelTimer (appTimer);
                    appTimer = -1;
                    ConnectTipsTran.gameObject.SetActive (false);
                }

            }
        }

        /// <summary>
        /// Fires when eight seconds pass without a call to EnalbeStartRotate(false). It hides the
        /// tip, clears the timer id, then shows error 137 when SaveServerState is 4 and error 149
        /// otherwise.
        /// </summary>
        private void OnTimeStart (object obj) {
            if (ConnectTipsTran != null) {
                ConnectTipsTran.gameObject.SetActive (false);
            }

            CancelTimer (appTimer);
            appTimer = -1;
            if (LJGlobal.SaveServerState == 4) {
                LJUIUtils.Instance.ShowUIErrorInfo (137, string.Empty);
            } else {
                LJUIUtils.Instance.ShowUIErrorInfo (149, string.Empty);
            }

        }


    }
}
