/*
 * Ties the rating prompt panel to the rating flow. Initial registers a handler for the panel's
 * messages. A close message hides the panel, and the OK message hides it and then asks UniRate to
 * prompt. Both paths increase GameRateTime in the player settings, because HidePanelAndRate goes
 * through HidePanel.
 */
using System;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicEvaluate : LJUILogic
    {
        private LJUIPanelEvaluate thisPanel = null;

        public LJUILogicEvaluate(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        //Public:
        #region
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast needs the constructor's panel to be an LJUIPanelEvaluate; any other
                // panel type throws here.
                thisPanel = (LJUIPanelEvaluate)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        #endregion

        //Private:
        #region
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // The boxed message is unboxed through int before it is cast back to the enum.
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                // Strings other than the close and OK events are ignored.
                if (message.CompareTo(LJUIPanel.CloseBtnClickEvent) == 0)
                {
                    HidePanel();
                }
                else if (message.CompareTo(LJUIPanelEvaluate.OkBtnClickEvent) == 0)
                {
                    HidePanelAndRate();
                }
            }
        }

        /// <summary>
        /// Base panel messages are accepted but have no effect for this panel.
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
        }

        private void HidePanel()
        {
            // Counts each dismissal, including one made through OK.
            LJPlayerSetting.Instance.GameRateTime++;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEvaluate);
        }

        private void HidePanelAndRate()
        {
            HidePanel();
            // The panel is hidden before the rating prompt is requested, so the two do not
            // overlap.
            UniRate.Instance.PromptIfNetworkAvailable();
        }
        #endregion
    }
}
