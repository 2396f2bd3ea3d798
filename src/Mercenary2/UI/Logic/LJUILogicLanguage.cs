/*
 * Runs the language selection panel. When the panel is shown, it records the saved language and
 * gives the panel the master table's flag IDs and language count. On the panel's button-click
 * string it compares the clicked index with the recorded one. A different choice either just
 * closes the panel in alliance mode or asks for confirmation, and on Ok it saves the language and
 * does a full relogin; choosing the same language closes the panel.
 */
using Cymevel.Mercenary2.Resource.Manager;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicLanguage : LJUILogic
    {
        private UI.Show.Panel.LJUIPanelLanguage lanPanel;
        /// <summary>
        /// This stays -1 until the first show, then holds the language saved at that moment.
        /// </summary>
        private int oldKeyVal = -1;

        public LJUILogicLanguage(byte id, UI.Show.Panel.LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast assumes the panel passed to the constructor is an LJUIPanelLanguage;
                // any other panel type throws here.
                lanPanel = (UI.Show.Panel.LJUIPanelLanguage)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string szMessage = (string)obj;
                // Only this exact string counts as a click; other string messages are ignored.
                if (szMessage == "LanguageBtnClickEvent")
                {
                    OnLanguageClick();
                }
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    OnShow();
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
					// Hiding clears alliance mode, so the next opening works on the player's own
					// language.
					LJUIDataLanguage.Instance.SelectAllianceLanguage = false;
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    OnAutoClose();
                    LJUIDataLanguage.Instance.SelectAllianceLanguage = false;
                    break;
                default:
                    break;
            }
        }

        private void OnShow()
        {
            
            oldKeyVal = LJLanguageSetting.Instance.GetLanguage();
            LJDtGameMasterTab tab = LJUIUtils.Instance.GetGameMasterTab();
            if (tab != null)
            {
                LJUIDataLanguage.Instance.IconIds = tab.MultiFlagID;
                // The count comes from ShowLanguageName, the same list GetLanguageKeyWordByIndex
                // reads for the confirmation text.
                LJUIDataLanguage.Instance.LanguageCount = tab.ShowLanguageName.Count;

                lanPanel.SetData(LJUIDataLanguage.Instance);

            }
		}

        private void OnAutoClose()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILanuageSetting);
        }

        private void OnCallBackDialog(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // SetLanguage queues its change message first, and ReLogin runs the message queue
                // before destroying data, so the change is handled.
                LJLanguageSetting.Instance.SetLanguage(LJUIDataLanguage.Instance.CurLanguageClickKey);
                LJGame.Instance.ReLogin();
            }
        }

        private void OnLanguageClick()
        {
            if (oldKeyVal != LJUIDataLanguage.Instance.CurLanguageClickKey)
            {
				// In alliance mode a different choice only closes the panel, without the dialog
				// and without changing the player's language.
				if(LJUIDataLanguage.Instance.SelectAllianceLanguage)
				{
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILanuageSetting);
					return;
				}
                string strYes = LJUIUtils.Instance.GetString("Yes");
                string strNo = LJUIUtils.Instance.GetString("No");
                // The chosen index's display-name key is localized first and then passed as the
                // argument of the "SureChangeLanguage" text.
                string str = LJUIUtils.Instance.GetString("SureChangeLanguage", LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex (LJUIDataLanguage.Instance.CurLanguageClickKey)));
                LJUIUtils.Instance.ShowUIDialogYesNo(str, strYes, strNo, OnCallBackDialog);
            }
            else
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILanuageSetting);
            }
        }
    }
}
