/*
 * Handles the string messages that the settings panel raises and turns each into an action:
 * showing or hiding other panels, opening the help screens, or applying the anti-aliasing choice
 * on close. Initial registers OnPanelMsgHandler on the panel once the base setup succeeds. That
 * handler splits incoming objects into panel lifecycle enums and button event strings, and
 * ProcessPanelMessage matches the string against fixed event names. The actions go out through
 * LJUIUtils panel calls, UI messages sent via LJGame, or the data and help singletons.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic {
    public class LJUILogicSetting : LJUILogic {
        #region --构造函数--
        public LJUILogicSetting(byte id, LJUIPanel panel) : base(id, panel) {
        }
        #endregion

        #region --方法--

        #region
        /// <summary>
        /// The handler is attached only when base initialisation returns true, so a failed base
        /// setup leaves the panel's messages unhandled and reports false to the caller.
        /// </summary>
        protected override bool Initial() {
            if (base.Initial()) {
                Panel.AddMsgHandler(this.OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Objects of any other type are ignored; strings carry the button events and
        /// PanelBaseMessage values carry panel lifecycle notices.
        /// </summary>
        private void  OnPanelMsgHandler (object obj) {
            if (obj is LJUIDefine.PanelBaseMessage) {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string) {
                var message = (string)obj;
                ProcessPanelMessage(message);
            }

        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message) {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow) {
            }
            
        }

        /// <summary>
        /// Each string must match the event name the panel sends; a string that matches none of
        /// these falls through with no action.
        /// </summary>
        private void ProcessPanelMessage(string message) {
            //关闭按钮
            if (message.CompareTo("CloseBtnClickEvent") == 0) {
                OnClickCloseBtn();
            }
            //更换头像
            else if (message.CompareTo("ChangePhotoBtnEvent") == 0) {
                OnClickChangeIconBtn();
            }
            //更换名字
            else if (message.CompareTo("ChangeNameBtnEvent") == 0) {
                OnClickChangeName();
            }
            //进入游戏设置面板
            else if (message.CompareTo("GameSettingBtnClickEvent") == 0) {
                OnGameSettingBtnClick();
            }
            //进入语言面板
            else if (message.CompareTo("GameLanguageBtnClickEvet") == 0) {
                OnLanguageBtnClick();
            }
            //进游戏公告界面
            else if (message.CompareTo("NoticeBtnClickEvent") == 0) {
                OnNoticeBtnClick();
            }
            //进入帮助界面
            else if (message.CompareTo("HelpBtnClickEvent") == 0) {
                OnHelpBtnClick();
            }
        }

        //选择游戏语言
        private void OnLanguageBtnClick() {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILanuageSetting, true, true, false, null);
        }

        //关闭菜单
        private void OnClickCloseBtn() {
            // The quality setting is applied here on close rather than when the toggle changes,
            // because the game setting panel only stores the flag; 8 turns on multisample
            // anti-aliasing and 0 turns it off.
            if (LJPlayerSetting.Instance.ToggleAniAliasing) {
                QualitySettings.antiAliasing = 8;
            }
            else {
                QualitySettings.antiAliasing = 0;
            }

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMainInfo));
            // The coroutine is started only when the stored last value differs from the current
            // toggle, so closing without a change skips it.
            if (LJPlayerSetting.Instance.lastAniAliasing != LJPlayerSetting.Instance.ToggleAniAliasing) {
                  LJCoroutiner.StartCoroutine(LJPlayerSetting.Instance.SetLastAniAliasing());
            }
        }

        //点击更换头像
        private void OnClickChangeIconBtn () {
            // The head panel request sets IsCloseAuto to true, while the rename request below sets
            // it to false; apart from the panel id, that is the only difference between the two
            // show requests.
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;

            LJGame.Instance.SendMessage (this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMainHead, arg));   //显示头像面板
        }

        //点击更换名字
        private void OnClickChangeName () {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = false;

            LJGame.Instance.SendMessage (this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMainName, arg));   //显示改名面板
        }

        //进入游戏设置界面
        private void OnGameSettingBtnClick() {
            // The main info panel is hidden before the game setting panel is shown, so the two are
            // not on screen together.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMainInfo);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIGameSetting, true, false, true, null);
        }

        //显示游戏公告
        private void OnNoticeBtnClick() {
            // Whether a notice actually appears is decided inside CheckGameNoticeState; this
            // handler only triggers the check.
            LJUIDataGameNotice.Instance.CheckGameNoticeState();
        }

        private void OnHelpBtnClick() {
            // When showNotice is set, the conversation view opens and both the flag and the unread
            // count are reset, so the next click shows the FAQ list until something sets the flag
            // again.
            if (LJHelpshift.Instance.showNotice) {
                LJHelpshift.Instance.ShowConversation ();
                LJHelpshift.Instance.showNotice = false;
                LJHelpshift.Instance.unreadCount = 0;
            }
            else {
                LJHelpshift.Instance.ShowFAQs ();
            }
            
        }

        #endregion
    }
}
