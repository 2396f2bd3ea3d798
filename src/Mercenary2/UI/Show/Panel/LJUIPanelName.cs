/*
 * Name-entry panel: it takes a player name, checks it and hands it on by raising OkBtnClickEvent
 * after storing it in LJUIDataSetting. IntialValues wires the buttons and queries the
 * character-creation config, which sets the maximum name length. SetData fills the input with the
 * current name when given setting data. The first time the panel is ever shown, it saves a
 * persistent marker and disables Cancel until a name is accepted.
 */
#region
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Logic.Guide;

#endregion

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelName : LJUIPanel
    {
        private const string FirstOpen = "FirstOpen";
        public const string OkBtnClickEvent = "OkBtnClickEvent";
        public const string RandomBtnClickEvent = "RandomBtnClickEvent";
        /// <summary>
        /// True when this opening is the first one recorded in LJPlayerSetting; set by FillData.
        /// </summary>
        public bool isFistOpen;

        #region UI对象

        private LJUIInput _intputName;
        private LJUIButton _btnOk;
        private LJUIButton _btnCancel;
        private LJUIButton _btnRandom;
        private LJUILabel _cdChangeNameLabel;

        #endregion

        #region 数据

        private LJDtCreateCharSettingCfg _cfgCharSetting;

        #endregion

        #region 构造，生命周期

        public LJUIPanelName(Int32 id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            _intputName = FindWidget<LJUIInput>("LJUIInputSignName");
            _btnOk = FindWidget<LJUIButton>("LJUIButtonOk");
            _btnCancel = FindWidget<LJUIButton>("LJUIButtonCancel");
            _btnRandom = FindWidget<LJUIButton>("LJUIButtonRandom");
            _cdChangeNameLabel = FindWidget<LJUILabel>("LJUILabelSignNameChange");
            // The change-name cooldown label is hidden while the change-name guide is running.
            _cdChangeNameLabel.SetVisible(!LJGuideEventManager.GetSingleton.IsInChangeNameGuideState());

            _btnOk.AddMsgHandler(OnOkBtnClick);
            _btnCancel.AddMsgHandler(OnCanelBtnClick);
            _btnRandom.AddMsgHandler(OnRandonBtnClick);


            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new LJMsgDtQuery(LJDataGlobal.IdDtCfgCreateCharSetting, OnDataQuery,
                                                         new LJData.QPAll()));
            // The banned-word list is asked for now, so the first name tried is checked against it.
            LJUIDataChatWorldsReplace replaceData = LJUIDataChatWorldsReplace.Instance;
        }

        /// <summary>
        /// Fills the input only when the base accepts the data and the data is LJUIDataSetting.
        /// Other accepted data still returns true without filling.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataSetting)
                {
                    FillData();
                }
                return true;
            }
            return false;
        }

        public override void Destroy()
        {
            // While the scale animation is not done, teardown is put off by setting delayDestroy
            // and returning, so no reference is cleared yet.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _intputName = null;
            _btnOk = null;
            _btnCancel = null;
            _btnRandom = null;
            _cfgCharSetting = null;
            _cdChangeNameLabel = null;
            base.Destroy();
        }

        #endregion

        #region 私有方法

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtCreateCharSettingCfg)
            {
                _cfgCharSetting = data as LJDtCreateCharSettingCfg;
            }
        }

        /// <summary>
        /// The FirstOpen field acts as a persistent flag. When it is missing, Cancel is disabled
        /// and the field is saved, so later openings leave Cancel enabled.
        /// </summary>
        private void FillData()
        {
            _intputName.SetText(LJUIDataSetting.Instance.PlayerName);
            if (!LJPlayerSetting.Instance.HasFields(FirstOpen))
            {
                isFistOpen = true;
                _btnCancel.SetEnable(false);
                LJPlayerSetting.Instance.SaveField(FirstOpen, FirstOpen);
            }
        }

        /// <summary>
        /// Checks in order: empty name (69), length over the config's NameLength (70, with the
        /// limit as argument), illegal word (51) and a space (128). The first check that fails
        /// stops the save.
        /// </summary>
        private void OnOkBtnClick(object obj)
        {
            // Clicks are ignored until the character settings config (IdDtCfgCreateCharSetting) has loaded.
            if (_cfgCharSetting == null)
            {
                return;
            }

            string strInputName = _intputName.GetText();
            if (string.IsNullOrEmpty(strInputName))
            {
                LJUIUtils.Instance.ShowUIErrorInfo(
                    69, string.Empty);
                return;
            }

            LJDtCreateCharSettingTab characterSettingTab = _cfgCharSetting.GetTab(0) as LJDtCreateCharSettingTab;
            // The length check is skipped when the config tab is missing. With NameLength 6,
            // "abcdefg" (7 characters) fails.
            if (characterSettingTab != null)
                if (strInputName.Length > characterSettingTab.NameLength)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(
                        70,characterSettingTab.NameLength.ToString());
                    return;
                }

            Boolean isIllegalWord = false;
            // Only the illegal-word flag is used here; the filtered string is discarded.
            LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(strInputName, out isIllegalWord);

            if (isIllegalWord)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(
                    51, string.Empty);
                return;
            }


			if (strInputName.Contains(" ")) 
			{
				LJUIUtils.Instance.ShowUIErrorInfo(
					128, string.Empty);
				return;
			}

            // On success the name is stored, Cancel is enabled again after a first-open disable,
            // OkBtnClickEvent is raised, and the listed guide events are ended.
            LJUIDataSetting.Instance.PlayerName = strInputName;
            _btnCancel.SetEnable(true);
            SendMessage(OkBtnClickEvent);
            LJGuideEventManager.GetSingleton.EndGuideEvent("900|901|902|903");
        }

        private void OnCanelBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnRandonBtnClick(object obj)
        {
            SendMessage(RandomBtnClickEvent);
        }

        #endregion
    }
}
