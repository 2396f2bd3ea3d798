/*
 * Sets up the rating prompt panel. On initialization it fills UniRate's dialog title, message and
 * three button labels from localized strings, and it wires the OK and close buttons. The presses
 * are not acted on here: each becomes a string message sent to LJUILogicEvaluate, which hides the
 * panel and, for OK, starts the prompt.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelEvaluate : LJUIPanel
    {
        /// <summary>
        /// LJUILogicEvaluate compares incoming strings with this constant, so the two must refer to
        /// the same value.
        /// </summary>
        public const string OkBtnClickEvent = "OkBtnClickEvent";
        LJUIButton okBtn;
        LJUIButton closeBtn;
        public LJUIPanelEvaluate(int id)
            : base(id)
        {

        }

        public override void IntialValues()
        {
            base.IntialValues();
            // The labels are set here, before any OK press can lead to PromptIfNetworkAvailable,
            // so the dialog uses the localized texts.
            UniRate.Instance.messageTitle = LJUIUtils.Instance.GetString("GameName");
            UniRate.Instance.message = LJUIUtils.Instance.GetString("RateInfo");
            UniRate.Instance.cancelButtonLabel = LJUIUtils.Instance.GetString("NoRate");
            UniRate.Instance.remindButtonLabel = LJUIUtils.Instance.GetString("RateLater");
            UniRate.Instance.rateButtonLabel = LJUIUtils.Instance.GetString("RateNow");

            // The widgets are used without a null check, so the panel must contain both named
            // buttons.
            okBtn = FindWidget<LJUIButton>("LJUIButtonOk");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");

            okBtn.AddMsgHandler(OnOkBtnClick);
            closeBtn.AddMsgHandler(OnCloseBtnClick);
        }

        void OnCloseBtnClick(object obj)
        {
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }

        void OnOkBtnClick(object obj)
        {
            SendMessage(LJUIPanelEvaluate.OkBtnClickEvent);
        }
    }
}
