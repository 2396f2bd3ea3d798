/*
 * Shows the in-battle pause panel with continue, quit and a voice toggle. IntialValues finds the
 * widgets by name and binds their handlers. Show refreshes the toggle from LJPlayerSetting each
 * time the panel opens, and toggling writes the new state back to both the setting and LJSound.
 * Continue and quit reach listeners as string messages, and Destroy is put off until the scale
 * animation finishes.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Logic.Battle;
    using Cymevel.Mercenary2.Sound;
    using Cymevel.Mercenary2.UI.Show.Widget;

    public class LJUIPanelFightPause : LJUIPanel
    {
        public const string ContinueBtnEvent = "ContinueBtnEvent";
        private LJUIButton _btnContinue;
        private LJUIButton _btnQuit;
        private LJUIToggleButton _toggleVoice;
        public const string QuitBtnEvent = "QuitBtnEvent";

        public LJUIPanelFightPause(int id) : base(id)
        {
        }

        public override void Destroy()
        {
            // Until isScaleDone is true, only delayDestroy is set. Widget references are cleared
            // and base.Destroy runs on a later call.
            if (!isScaleDone)
            {
                delayDestroy = true;
            }
            else
            {
                _btnQuit = null;
                _btnContinue = null;
                _toggleVoice = null;
                base.Destroy();
            }
        }

        public override void IntialValues()
        {
            this._btnQuit = base.FindWidget<LJUIButton>("LJUIButtonBack", null, true);
            this._btnContinue = base.FindWidget<LJUIButton>("LJUIButtonContinue", null, true);
            this._toggleVoice = base.FindWidget<LJUIToggleButton>("LJUIButtonVoice", null, true);
            this._btnQuit.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnQuit));
            this._toggleVoice.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnVoice));
            this._btnContinue.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickBtnContinue));
        }

        private void OnClickBtnContinue(object obj)
        {
            base.SendMessage("ContinueBtnEvent");
        }

        private void OnClickBtnQuit(object obj)
        {
            // Both branches send QuitBtnEvent. Only in an LJExpeditionBattle is the current UI
            // camera disabled first, so it stops handling UI events.
            LJExpeditionBattle battle = LJBattle.Instance as LJExpeditionBattle;
            if (battle != null)
            {
                UICamera.currentCamera.enabled = false;
                this.SendMessage("QuitBtnEvent");
            }
            else
            {
                this.SendMessage("QuitBtnEvent");
            }
        }

        private void OnClickBtnVoice(object obj)
        {
            // The same toggle value goes to the saved setting and to LJSound.SoundOn, so the
            // stored preference and the live sound state match.
            bool ret = this._toggleVoice.GetToggleState();
            LJPlayerSetting.Instance.ToggleVoice = ret;
            LJSound.SoundOn = ret;
        }

        public override bool Show(Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // This runs only after the base Show succeeds. The toggle then shows the stored
            // setting rather than any state left from an earlier showing.
            this._toggleVoice.SetToggleState(LJPlayerSetting.Instance.ToggleVoice);
            return true;
        }
    }
}
