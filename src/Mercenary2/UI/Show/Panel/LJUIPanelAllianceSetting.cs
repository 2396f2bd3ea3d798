/*
 * Lets the player edit alliance settings: join type, minimum join level, logo and language. Show
 * sends a data query for the alliance, and OnDataQuery loads the result into local working fields
 * through FillData. The arrow buttons change those fields and clamp them. The flag and language
 * buttons open other panels, whose results come back through the shared alliance icon callback and
 * the shared language key. OK packs the working values into one settings operation, sends it, then
 * swaps this panel for the alliance main panel.
 */
using System;
using UnityEngine;
using LJMsgArg = Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg;
using LJMsgDtOperation = Cymevel.Mercenary2.Message.LJMsgDtOperation;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJMsgDtQuery = Cymevel.Mercenary2.Message.LJMsgDtQuery;
using LJUIDataAlliance = Cymevel.Mercenary2.UI.Data.LJUIDataAlliance;
using Object = UnityEngine.Object;
using LJData = Cymevel.Mercenary2.Data.LJData;
using LJGame = Cymevel.Mercenary2.LJGame;
using MsgTarget = Cymevel.Mercenary2.Message.MsgTarget;
using LJDtAlliance = Cymevel.Mercenary2.Data.LJDtAlliance;
using LJDataGlobal = Cymevel.Mercenary2.Data.LJDataGlobal;
using LJDtQueryParam = Cymevel.Mercenary2.Data.LJDtQueryParam;
using LJDtOperationParam = Cymevel.Mercenary2.Data.LJDtOperationParam;
using DataQueryHandler = Cymevel.Mercenary2.Data.DataQueryHandler;
using LJUIImage = Cymevel.Mercenary2.UI.Show.Widget.LJUIImage;
using LJUILabel = Cymevel.Mercenary2.UI.Show.Widget.LJUILabel;
using LJUIButton = Cymevel.Mercenary2.UI.Show.Widget.LJUIButton;
using LJUIDataLanguage = Cymevel.Mercenary2.UI.Data.LJUIDataLanguage;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceSetting : LJUIPanel
    {
        #region  field
        // 公会图标
        private LJUIImage _imgAllianceIcon;
        // 加入类型
        private LJUILabel _labelAllianceJoinType;
        // 等级限制
        private LJUILabel _labelAllianceJoinLevel;

        private LJUIButton _btnTypeLeft;
        private LJUIButton _btnTypeRight;
        private LJUIButton _btnLevelLeft;
        private LJUIButton _btnLevelRight;
        private LJUIButton _btnOk;
        private LJUIButton _btnSelectLanguage;
        private LJUIButton _btnFlag;
        private LJUILabel lanageLabel;

        /// <summary>
        /// Holds the last alliance data received; FillData reads it, so it must be set before
        /// FillData runs.
        /// </summary>
        private LJDtAlliance _dtAlliance;

        /// <summary>
        /// Working copies edited by the buttons and sent by OnClickOkBtn; they hold 0 until the
        /// query result arrives.
        /// </summary>
        private int _curJoinType;
        private int _curJoinLevel;
        private int _curAllianceIcon;

        private int _language;
        #endregion

        #region constructor
        public LJUIPanelAllianceSetting(int id)
            : base(id)
        {

        }
        #endregion
        #region extern method
        public override void IntialValues()
        {

            // Widgets are looked up by their names in the panel, and each button then gets its own
            // click handler.
            _imgAllianceIcon = FindWidget<LJUIImage>("LJUIImageAlterIcon");
            _labelAllianceJoinType = FindWidget<LJUILabel>("LJUILabelTypeInfo");
            _labelAllianceJoinLevel = FindWidget<LJUILabel>("LJUILabelLimitLevel");

            _btnTypeLeft = FindWidget<LJUIButton>("LJUIButtonTypeSubtract");
            _btnTypeRight = FindWidget<LJUIButton>("LJUIButtonTypeAdd");
            _btnLevelLeft = FindWidget<LJUIButton>("LJUIButtonLevelSubtract");
            _btnLevelRight = FindWidget<LJUIButton>("LJUIButtonLevelAdd");
            _btnOk = FindWidget<LJUIButton>("LJUIButtonOk");
            _btnFlag = FindWidget<LJUIButton>("LJUIButtonAlterIcon");
            lanageLabel = FindWidget<LJUILabel>("LJUILabelLanguage");
            _btnSelectLanguage = FindWidget<LJUIButton>("LJUIButtonLanguage");

            _btnTypeLeft.AddMsgHandler(OnClickTypeLeftBtn);
            _btnTypeRight.AddMsgHandler(OnClickTypeRightBtn);
            _btnLevelLeft.AddMsgHandler(OnClickLevelLeftBtn);
            _btnLevelRight.AddMsgHandler(OnClickLevelRightBtn);
            _btnOk.AddMsgHandler(OnClickOkBtn);
            _btnFlag.AddMsgHandler(OnClickFlag);
            _btnSelectLanguage.AddMsgHandler(OnSelectLanguageBtn);

            // Subscribes to the shared icon-change callback; Destroy later clears that callback.
            LJUIDataAlliance.Instance.ChangeIconCb += OnChangeIcon;
        }

        public override void SwitchTop()
        {
            base.SwitchTop();

            // Re-reads the shared language key each time the panel is switched to the top, so a
            // change made to the key while another panel was on top appears here. The button
            // sprite name adds 1 to the key, so key 0 gives "GongHui1".
            string text = LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(LJUIDataLanguage.Instance.CurAllianceLanguageClickKey));
            lanageLabel.SetText(text);
            _btnSelectLanguage.SetButtonSpriteByName("GongHui" + (LJUIDataLanguage.Instance.CurAllianceLanguageClickKey + 1));
        }

        public override bool Show(LJMsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            // The query reply comes back through the OnDataQuery handler, not as a return value.
            // If base.Show fails, no query is sent.
            LJDtAlliance.QPAllianceAfter setting = new LJDtAlliance.QPAllianceAfter();
            LJGame.Instance.SendMessage(this,
                                    MsgTarget.Data,
                                    new LJMsgDtQuery(LJDataGlobal.IdDtAlliance,
                                         new DataQueryHandler(OnDataQuery),
                                         setting)
            );
            return true;
        }

        /// <summary>
        /// 销毁本UI
        /// </summary>
        public override void Destroy()
        {
            // While scaling is not done, the panel only sets delayDestroy and returns, leaving all
            // widgets and the callback in place.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            if (_imgAllianceIcon != null)
            {
                _imgAllianceIcon.Destroy();
                _imgAllianceIcon = null;
            }

            _labelAllianceJoinType = null;
            _labelAllianceJoinLevel = null;

            _btnTypeLeft = null;
            _btnTypeRight = null;
            _btnLevelLeft = null;
            _btnLevelRight = null;
            _btnOk = null;
            _btnFlag = null;
            _dtAlliance = null;
            lanageLabel = null;

            // Assigning null removes every handler on ChangeIconCb, not only OnChangeIcon.
            LJUIDataAlliance.Instance.ChangeIconCb = null;
            base.Destroy();
        }
        #endregion

        #region method
        private void OnDataQuery(LJData data)
        {
            // Data of another type leaves _dtAlliance unchanged, so an earlier alliance result, if
            // any, is filled again.
            if (data is LJDtAlliance)
            {
                _dtAlliance = data as LJDtAlliance;
            }

            if (_dtAlliance != null)
            {
                FillData();
            }
        }

        private void FillData()
        {
            _curJoinType = (int)_dtAlliance.AllianceData.JoinType;
            _curJoinLevel = _dtAlliance.AllianceData.JoinLevel;
            _curAllianceIcon = _dtAlliance.AllianceData.LogoId;
            _language = _dtAlliance.AllianceData.Language;

            _imgAllianceIcon.SetIcon(_curAllianceIcon);

            // 语言改变
            LJUIDataLanguage.Instance.CurAllianceLanguageClickKey = _language;

            // The language was just copied into the shared key; the label and sprite are built
            // from that key, and OnClickOkBtn sends the key rather than _language.
            string text = LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(LJUIDataLanguage.Instance.CurAllianceLanguageClickKey));
            lanageLabel.SetText(text);
            _btnSelectLanguage.SetButtonSpriteByName("GongHui" + (LJUIDataLanguage.Instance.CurAllianceLanguageClickKey + 1));

            // Both update methods clamp the loaded values before showing them, so an out-of-range
            // loaded value is shown, and later sent, at the nearest bound.
            UpdateUIJoinType();
            UpdateUIJoinLevel();
        }

        private void UpdateUIJoinType()
        {
            // Keeps the type between 1 and 3, so pressing left at 1 or right at 3 leaves it
            // unchanged.
            if (_curJoinType < 1)
                _curJoinType = 1;

            if (_curJoinType > 3)
                _curJoinType = 3;

            string str1 = LJUIUtils.Instance.GetString("AllianceJoinType1");
            string str2 = LJUIUtils.Instance.GetString("AllianceJoinType2");
            string str3 = LJUIUtils.Instance.GetString("AllianceJoinType3");

            // The mapping is not in numeric order: type 1 shows AllianceJoinType1, type 3 shows
            // AllianceJoinType2 and type 2 shows AllianceJoinType3. Stepping right from 1
            // therefore shows the third string.
            if (_curJoinType == 1)
                _labelAllianceJoinType.SetText(str1);
            if (_curJoinType == 3)
                _labelAllianceJoinType.SetText(str2);
            if (_curJoinType == 2)
                _labelAllianceJoinType.SetText(str3);

        }

        private void UpdateUIJoinLevel()
        {
            // The lower bound comes from GetAllianceMasterTab and the upper bound is 80. With a
            // minimum of 10, a loaded 5 becomes 10 and a loaded 81 becomes 80.
            int min = LJUIUtils.Instance.GetAllianceMasterTab().MinJoinLevel;

            if (_curJoinLevel < min)
                _curJoinLevel = min;

            if (_curJoinLevel > 80)
                _curJoinLevel = 80;

            _labelAllianceJoinLevel.SetText(_curJoinLevel.ToString());
        }

        #endregion

        #region  callback
        private void OnClickTypeLeftBtn(object obj)
        {
            _curJoinType--;
            UpdateUIJoinType();
        }

        private void OnClickTypeRightBtn(object obj)
        {
            _curJoinType++;
            UpdateUIJoinType();
        }

        /// <summary>
        /// The level is decremented first and clamped afterwards, so at the minimum it drops by one
        /// and is raised straight back.
        /// </summary>
        private void OnClickLevelLeftBtn(object obj)
        {
            _curJoinLevel--;
            UpdateUIJoinLevel();
        }

        private void OnClickLevelRightBtn(object obj)
        {
            _curJoinLevel++;
            UpdateUIJoinLevel();
        }

        /// <summary>
        /// The operation is sent without waiting for a reply, and the panel switches to the
        /// alliance main panel right away.
        /// </summary>
        private void OnClickOkBtn(object obj)
        {
            LJDtAlliance.OPAllianceSetting data = new LJDtAlliance.OPAllianceSetting();
            data.LogoId = _curAllianceIcon;
            // The join type number kept in 1 to 3 above is cast straight to the protocol setting
            // type and sent as is.
            data.SettingType = (Cymevel.MercenarySoldier2.Protocols.LJAllianceSettingType)_curJoinType;
            data.MinLevelLimit = _curJoinLevel;
            data.Lanaguage = LJUIDataLanguage.Instance.CurAllianceLanguageClickKey;

            LJGame.Instance.SendMessage(this,
                                        MsgTarget.Data,
                                        new LJMsgDtOperation(LJDataGlobal.IdDtAlliance,
                                             data));

            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceSetting);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain);
        }

        private void OnClickFlag(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceIcon);
        }

        /// <summary>
        /// Runs through the shared ChangeIconCb callback. The new logo id is read from
        /// ChangedIconId and becomes the value OK sends.
        /// </summary>
        private void OnChangeIcon(object obj)
        {
            _curAllianceIcon = LJUIDataAlliance.Instance.ChangedIconId;
            _imgAllianceIcon.SetIcon(_curAllianceIcon);
        }

        /// <summary>
        /// Sets SelectAllianceLanguage on the shared language data before opening the language
        /// panel; SwitchTop later reads CurAllianceLanguageClickKey to show the choice.
        /// </summary>
        private void OnSelectLanguageBtn(object obj)
        {
            LJUIDataLanguage.Instance.SelectAllianceLanguage = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILanuageSetting);
        }

        #endregion

    }
}
