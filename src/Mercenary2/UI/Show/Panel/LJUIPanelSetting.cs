/*
 * Settings panel that shows the player's profile (icon, VIP frame, name, level, experience, hero
 * level cap, IDs, alliance, language) and a live server clock, and forwards each button press as a
 * string event to its logic class. IntialValues binds widgets, wires the buttons, queries the
 * level-setting config and player data, and subscribes to player changes; each Show queries player
 * data again. OnDataQuery caches whichever result arrives, and FillData runs only once both config
 * and player data are held, because the hero level cap comes from the config row for the player's
 * level. Show and Hide attach and detach the help notice handler in pairs, and Destroy drops the
 * change subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 设置界面
    /// </summary>
    public class LJUIPanelSetting : LJUIPanel
    {
        /// <summary>
        /// Event strings passed to SendMessage; the logic side must compare against these exact
        /// values.
        /// </summary>
        public const string ChangeNameBtnEvent = "ChangeNameBtnEvent";
        public const string ChangePhotoBtnEvent = "ChangePhotoBtnEvent";
        public const string GameSettingBtnClickEvent = "GameSettingBtnClickEvent";
        public const string GameLanguageBtnClickEvet = "GameLanguageBtnClickEvet";
        public const string NoticeBtnClickEvent = "NoticeBtnClickEvent";
        public const string HelpBtnClickEvent = "HelpBtnClickEvent";

        private LJUIImage _imgPhoto;
        private LJUIImage _imgSide;
        private LJUILabel _labelPlayerName;
        private LJUILabel _labelTeamLevel;
        private LJUILabel _labelTeamExp;
        private LJUILabel _labelHeroMaxLevel;
        private LJUILabel _labelPlayerId;
        private LJUILabel _labelAllianceName;
        private LJUILabel _labelAllianceId;
        private LJUILabel _labelLanguageInfo;
        private LJUILabel _labelSwitchServerTime;
        private LJUIButton _btnClose;
        private LJUIButton _btnChangeName;
        private LJUIButton _btnChangePhoto;
        private LJUIButton _btnGameSetting;
        private LJUIButton _btnLanuageSetting;
        private LJUIButton _btnNotice;
        private LJUIButton _btnHelp;
        private LJUIImage _imgHelpShiftNotice;

        private LJDtPCharLevelSettingCfg _levelSettingCfg = null;
        private LJDtPlayerMe _playerMe = null;

        public LJUIPanelSetting(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _imgPhoto = FindWidget<LJUIImage>("LJUIImageHeadIcon");
            _imgSide = FindWidget<LJUIImage>("LJUIImageHeadSide");
            _labelPlayerName = FindWidget<LJUILabel>("LJUILabelPeopleName");
            _labelTeamLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo");
            _labelTeamExp = FindWidget<LJUILabel>("LJUILabelExpInfo");
            _labelHeroMaxLevel = FindWidget<LJUILabel>("LJUILabelHeroLevelInfo");
            _labelPlayerId = FindWidget<LJUILabel>("LJUILabelGameIdInfo");
            _labelAllianceName = FindWidget<LJUILabel>("LJUILabelAllianceNameInfo");
            _labelAllianceId = FindWidget<LJUILabel>("LJUILabelAllianceIdInfo");
            _labelLanguageInfo = FindWidget<LJUILabel>("LJUILabelLanguageInfo");
            _labelSwitchServerTime = FindWidget<LJUILabel>("LJUILabelServersTimeInfo");
            _btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnChangeName = FindWidget<LJUIButton>("LJUIButtonChangeName");
            _btnChangePhoto = FindWidget<LJUIButton>("LJUIButtonChangeIcon");
            _btnGameSetting = FindWidget<LJUIButton>("LJUIButtonSystemSetting");
            _btnLanuageSetting = FindWidget<LJUIButton>("LJUIButtonChangeLanguage");
            _btnNotice = FindWidget<LJUIButton>("LJUIButtonNotice");
            _btnHelp = FindWidget<LJUIButton>("LJUIButtonSystemHelp");
            // The notice image is looked up under the help button's transform and starts hidden;
            // Show sets its real state.
            _imgHelpShiftNotice = FindWidget<LJUIImage>("LJUIImageNotice", _btnHelp.cachedTransform);
            _imgHelpShiftNotice.Visible = false;
            _btnClose.AddMsgHandler(OnCloseBtnClick);
            _btnChangeName.AddMsgHandler(OnChangeNameBtnClick);
            _btnChangePhoto.AddMsgHandler(OnChangePhotoBtnClick);
            _btnGameSetting.AddMsgHandler(OnGameSettingBtnClick);
            _btnLanuageSetting.AddMsgHandler(OnLanguageSettingBtnClick);
            _btnNotice.AddMsgHandler(OnNoticeBtnClick);
            _btnHelp.AddMsgHandler(OnHelpBtnClick);
            // With NoticeState 0 the notice button is hidden; any other value leaves its
            // visibility unchanged.
            if (LJUIDataLoginServer.Instance.NoticeState == 0)
                _btnNotice.Visible = false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgCharLevelSetting, 
                OnDataQuery, new LJDtPCharLevelSettingCfg.QPAll()));
            // This player query uses the chat-info parameter and is answered in OnDataQueried,
            // which only seeds the chat blacklist; the profile fields come from the base query
            // sent in Show.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
                OnDataQueried, new LJDtPlayerMe.QPChatInfo()));
            // Stays registered until Destroy, not Hide, so rename and photo changes update the
            // widgets even while the panel is hidden.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg)) return false;
            // Re-queried on every show so the profile reflects current player data; FillData still
            // waits for the config requested in IntialValues.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            // The handler is added here and removed in Hide, so red-dot changes drive the image
            // only while the panel is shown. Visibility is seeded from showNotice before
            // RefreshUnReadCount is called.
            LJHelpshift.Instance.changeRedPipEvnet += ShowRedPipNotice;
            _imgHelpShiftNotice.Visible = LJHelpshift.Instance.showNotice;
            LJHelpshift.Instance.RefreshUnReadCount();
            return true;
        }
        public override void Hide()
        {
            base.Hide();
            // Removes the handler added in Show; each Show adds one, so Show and Hide must stay
            // paired.
            LJHelpshift.Instance.changeRedPipEvnet -= ShowRedPipNotice;
        }
        public void ShowRedPipNotice(bool show)
        {
            _imgHelpShiftNotice.Visible = show;
        }
        public override void Destroy()
        {
            // While the scale animation has not finished, destruction is deferred by setting
            // delayDestroy and returning before anything is released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Unregisters the change handler from IntialValues so that later player changes are no
            // longer routed to this panel once its fields are cleared.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            // Only the three images are destroyed explicitly; labels and buttons are just
            // dereferenced before base.Destroy.
            if (_imgPhoto != null) { _imgPhoto.Destroy(); _imgPhoto = null; }
            if (_imgSide != null) { _imgSide.Destroy(); _imgSide = null; }
            if (_imgHelpShiftNotice != null) { _imgHelpShiftNotice.Destroy(); _imgHelpShiftNotice = null; }
            _labelPlayerName = null;
            _labelTeamLevel = null;
            _labelTeamExp = null;
            _labelHeroMaxLevel = null;
            _labelPlayerId = null;
            _labelAllianceName = null;
            _labelAllianceId = null;
            _labelLanguageInfo = null;
            _labelSwitchServerTime = null;
            _btnClose = null;
            _btnChangeName = null;
            _btnChangePhoto = null;
            _btnNotice = null;
            _btnHelp = null;
            _levelSettingCfg = null;
            _playerMe = null;
            base.Destroy();
        }
        // ------------------------------------------------------------
        #region data event
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                // Walks every change parameter. A rename result updates the name label and a photo
                // result updates the icon; other operations are ignored.
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    if (param is LJDtPlayerMe.OPCharRenameRes)
                    {
                        LJDtPlayerMe.OPCharRenameRes renameRes = param as LJDtPlayerMe.OPCharRenameRes;
                        _labelPlayerName.SetText(renameRes.Res.NewName);
                    }
                    if (param is LJDtPlayerMe.OPCharChangePhotoRes)
                    {
                        LJDtPlayerMe.OPCharChangePhotoRes changeIconRes = param as LJDtPlayerMe.OPCharChangePhotoRes;
                        _imgPhoto.SetIcon(changeIconRes.Res.NewIconId);
                    }
                }
            }
        }
        private void OnDataQueried(LJData data)
        {
            // Seeds the chat blacklist from player data only when none is set, so an existing list
            // is never replaced here.
            if (data is LJDtPlayerMe)
                if (LJUIDataChat.Instance.BlackList == null)
                    LJUIDataChat.Instance.BlackList = (data as LJDtPlayerMe).BlackList;
        }
        private void OnDataQuery(LJData data)
        {
            // Config and player results arrive separately and in either order; each is cached and
            // FillData runs only when both are held. Because Show re-queries player data, FillData
            // runs again on each show once the config is cached.
            if (data is LJDtPCharLevelSettingCfg)
            {
                _levelSettingCfg = data as LJDtPCharLevelSettingCfg;
            }
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe playerMe = data as LJDtPlayerMe;
                _playerMe = playerMe;
            }
            if (_levelSettingCfg != null && _playerMe != null)
            {
                FillData();
            }
        }

        #endregion

        private void FillData()
        {
            int teamLevel = _playerMe.Level;
            // The config row is looked up by player level, and HeroLevel is read from it directly,
            // so GetTab must return a row for that level.
            LJDtPCharLevelSettingTab levelST = _levelSettingCfg.GetTab(teamLevel) as LJDtPCharLevelSettingTab;
            int teamIconId = _playerMe.HeadIconResId;
            string teamName = _playerMe.Name;
            string teamLevelText = teamLevel.ToString();
            string teamExpText = _playerMe.Exp.ToString();
            string teamMaxHeroLevel = levelST.HeroLevel.ToString();
            string gameId = _playerMe.CharId;
            string allianceName = _playerMe.AllianceName;
            string allianceId = _playerMe.AllianceId.ToString();
            // VIP level 0 gets the plain quality frame; any other level gets the VIP frame.
            if (_playerMe.VipLevel == 0)
            {
                _imgSide.SetSpriteByName("UINewIconHeroQuality1");
            }
            else
            {
                _imgSide.SetSpriteByName("UINewIconVipSide");
            }
            _imgPhoto.SetIcon(teamIconId);
            _labelPlayerName.SetText(teamName);
            _labelTeamLevel.SetText(teamLevelText);
            // Shown as current over needed experience, e.g. Exp 350 and LevelUpExp 1000 give
            // "350/1000".
            _labelTeamExp.SetText(teamExpText + "/" + _playerMe.LevelUpExp);
            _labelHeroMaxLevel.SetText(teamMaxHeroLevel);
            _labelPlayerId.SetText(gameId);
            _labelAllianceName.SetText(allianceName);
            // An AllianceId of 0 is shown as an empty string rather than "0".
            _labelAllianceId.SetText(allianceId.Equals("0") ? string.Empty : allianceId);
            _labelLanguageInfo.SetTextByKeyWord(LJLanguageSetting.Instance.GetCurLanuageKeyWord());
        }
        public override void OnUpdate()
        {
            // Refreshes on every update until Destroy nulls the label. The format pads month, day,
            // hour, minute and second to two digits, e.g. month 3 prints as 03.
            if(_labelSwitchServerTime != null)
            {
                System.DateTime serverTime = LJTime.ServerTime;
                string timeText = string.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}",
                        serverTime.Year, serverTime.Month, serverTime.Day,
                        serverTime.Hour, serverTime.Minute, serverTime.Second);
                _labelSwitchServerTime.SetText(timeText);
            }
        }
        private void OnCloseBtnClick(object obj)
        {
            // Each button handler only forwards its event string; the logic class decides what
            // happens.
            SendMessage(CloseBtnClickEvent);
        }
        private void OnChangeNameBtnClick(object obj)
        {
            SendMessage(ChangeNameBtnEvent);
        }
        private void OnChangePhotoBtnClick(object obj)
        {
            SendMessage(ChangePhotoBtnEvent);
        }
        private void OnGameSettingBtnClick(object obj)
        {
            SendMessage(GameSettingBtnClickEvent);
        }
        private void OnLanguageSettingBtnClick(object obj)
        {
            SendMessage(GameLanguageBtnClickEvet);
        }
        private void OnNoticeBtnClick(object obj)
        {
            SendMessage(NoticeBtnClickEvent);
        }
        private void OnHelpBtnClick(object obj)
        {
            SendMessage(HelpBtnClickEvent);
        }
    }
}
