/*
 * Shows the panel for a lost battle. IntialValues finds its buttons and lose sound by widget name
 * and binds click handlers. Show plays the sound once the base panel has shown, and Destroy waits
 * for the scale animation. Data and Quit clicks go out as string messages, Again ends the fight as
 * a PVE repeat, and all four guide buttons record a skip target before sending the quit message.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Logic.Battle;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.MercenarySoldier2.Protocols;
    using UnityEngine;

    public class LJUIPanelFightLose : LJUIPanel
    {
        /// <summary>
        /// Message names sent through SendMessage. The handlers pass the same literal strings, so
        /// listeners can match on these constants.
        /// </summary>
        public const string DataBtnEvent = "DataBtnEvent";
        private LJUIButton _btnAgain;
        private LJUIButton _btnData;
        private LJUIButton _btnQuit;
        private LJUIButton _buttonGuideSkill;
        private LJUIButton _buttonGuideStar;
        private LJUIButton _buttonGuideSumUp;
        private LJUIButton _buttonGuideUpgrade;
        private LJUISound _loseSound;
        public const string GuideEvent = "GuideEvent";
        public const string QuitBtnEvent = "QuitBtnEvent";

        public LJUIPanelFightLose(int id) : base(id)
        {
        }

        public override void Destroy()
        {
            // While the scale animation is still running, the panel only sets delayDestroy and
            // keeps its widgets. The references are cleared and base.Destroy runs only once
            // isScaleDone is true.
            if (!isScaleDone)
            {
                delayDestroy = true;
            }
            else
            {
                _btnData = null;
                _btnQuit = null;
                _btnAgain = null;
                _loseSound = null;
                base.Destroy();
            }
        }

        public override void IntialValues()
        {
            this._btnData = base.FindWidget<LJUIButton>("LJUIButtonData", null, true);
            this._btnQuit = base.FindWidget<LJUIButton>("LJUIButtonQuit", null, true);
            this._btnAgain = base.FindWidget<LJUIButton>("LJUIButtonAgain", null, true);
            this._loseSound = base.FindWidget<LJUISound>("LJUILoseSound", null, true);
            // All four guide buttons are bound to OnClickGuideSkillBtn below, so any of them takes
            // the same path. The digit prefixes are part of the widget names as the lookup expects
            // them.
            this._buttonGuideSkill = base.FindWidget<LJUIButton>("1LJUIButtonGuideSkill", null, true);
            this._buttonGuideStar = base.FindWidget<LJUIButton>("2LJUIButtonGuideStar", null, true);
            this._buttonGuideSumUp = base.FindWidget<LJUIButton>("4LJUIButtonGuideSumUp", null, true);
            this._buttonGuideUpgrade = base.FindWidget<LJUIButton>("3LJUIButtonGuideUpgrade", null, true);
            this._btnData.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnData));
            this._btnQuit.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnQuit));
            this._btnAgain.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnAgain));
            this._buttonGuideSkill.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickGuideSkillBtn));
            this._buttonGuideStar.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickGuideSkillBtn));
            this._buttonGuideSumUp.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickGuideSkillBtn));
            this._buttonGuideUpgrade.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickGuideSkillBtn));
            LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.EquipMagic);
        }

        private void OnClickBtnAgain(object obj)
        {
            // Unlike Data and Quit, the retry is not sent as a panel message. It goes straight to
            // the fight helper with the PVE repeat action.
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PveFightRepeat);
        }

        private void OnClickBtnData(object obj)
        {
            base.SendMessage("DataBtnEvent");
        }

        private void OnClickBtnQuit(object obj)
        {
            base.SendMessage("QuitBtnEvent");
        }

        private void OnClickGuideSkillBtn(object obj)
        {
            // The value 7 is stored in fightLoseSkipToPanel before QuitBtnEvent is sent, so it is
            // already set for whatever handles the quit message.
            LJUIDataFight.Instance.fightLoseSkipToPanel = 7;
            base.SendMessage("QuitBtnEvent");
        }

        public override bool Show(Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg))
            {
                // The sound plays only when the base Show succeeds and the sound widget was found.
                // On a failed show nothing plays and false is returned.
                if (this._loseSound != null)
                {
                    this._loseSound.Play();
                }
                return true;
            }
            return false;
        }
    }
}
