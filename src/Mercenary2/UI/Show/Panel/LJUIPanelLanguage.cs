/*
 * Shows a scrollable list of language buttons and records the choice. IntialValues finds the
 * widgets and sets the title and description texts by whether the alliance language is being
 * chosen. SetData builds one flag button per language from LJUIDataLanguage. A click stores the
 * button's index into either the player or the alliance key of the shared LJUIDataLanguage, then
 * raises LanguageBtnClickEvent.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelLanguage : LJUIPanel
    {
        public const string LanguageBtnClickEvent = "LanguageBtnClickEvent";

        private LJUIScrollist scroll;
        private LJUILabel titleLabel;
        private LJUILabel descLabel;

        public LJUIPanelLanguage(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            scroll = FindWidget<LJUIScrollist>("ScrollPanel");
            titleLabel = FindWidget<LJUILabel>("LJUILabelChangeCaption");
            descLabel = FindWidget<LJUILabel>("LJUILabelCountry1");

            LJUIDataLanguage dt = LJUIDataLanguage.Instance;
            // The same flag steers OnLanguageBtnClick, so the texts and the key written agree only
            // while it is unchanged.
            if (dt.SelectAllianceLanguage)
            {
                titleLabel.SetTextByKeyWord("ChangeAllianceLanguageCaption");
                descLabel.SetTextByKeyWord("ChoiceAllianceLanguage");
            }
            else
            {
                titleLabel.SetTextByKeyWord("ChangeLanguageCaption");
                descLabel.SetTextByKeyWord("ChoiceLanguage");
            }
        }

        public override bool SetData(LJUIData data)
        {
            if (data is LJUIDataLanguage)
            {
                LJUIDataLanguage d = (LJUIDataLanguage)data;
                UpdateLanguageList(d);
            }
            // Returns true even for other data types, which are ignored.
            return true;
        }

        private void UpdateLanguageList(LJUIDataLanguage data)
        {
            int count = data.LanguageCount;
            int offset = 0;

            // If item creation fails, no buttons are set up and the list stays as it was.
            bool success = scroll.CreateItems(count, "LJUIButtonFlag");

            if (success == true)
            {
                for (int i = 0; i < count; i++)
                {
                    // Each item is found by the template name plus its index, and its button has
                    // the same name as the item.
                    string key = "LJUIButtonFlag" + i;
                    LJUIButton plyImgBtn = scroll.FindWidget<LJUIButton>(key, key);
                    LJUILabel plyDetailLab = scroll.FindWidget<LJUILabel>(key, "LJUILabelCountry");

                    // With offset 0, item 0 shows sprite GongHui1 and the keyword for language
                    // index 0.
                    int flagIndex = i + 1 + offset;
                    plyImgBtn.SetButtonSpriteByName("GongHui" + flagIndex);
                    plyDetailLab.SetTextByKeyWord(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(i + offset));
                    // The index is kept as a string and parsed back by OnLanguageBtnClick.
                    plyImgBtn.userData = (i + offset).ToString();
                    plyImgBtn.AddMsgHandler(OnLanguageBtnClick);
                }
            }
        }

        private void OnLanguageBtnClick(object obj)
        {
            LJUIButton curBtn = (LJUIButton)obj;
            // userData always holds a number written by UpdateLanguageList, so the parse succeeds
            // for these buttons.
            int key = int.Parse(curBtn.userData);
            if (!LJUIDataLanguage.Instance.SelectAllianceLanguage)
            {
                LJUIDataLanguage.Instance.CurLanguageClickKey = key;
            }
            else
            {
                LJUIDataLanguage.Instance.CurAllianceLanguageClickKey = key;
            }
            SendMessage(LanguageBtnClickEvent);
        }
    };
}
