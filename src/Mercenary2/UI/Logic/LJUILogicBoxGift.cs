/*
 * Runs the chest gift popup's panel logic. Once the base setup succeeds, it subscribes to the
 * panel's messages. Only the auto-hide message does anything: it hides this popup, clears the
 * sign-in data's TipsShow flag and sends a UI hide message for the sign tips panel, so the popup
 * and its tips close together. Show, hide and string messages are received but cause no action.
 */
using UnityEngine;


using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.CameraManager;

using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Behaviour;



namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicBoxGift : LJUILogic
    {
        public LJUILogicBoxGift(byte id, LJUIPanel panel)
            : base(id, panel)
        {

            

        }
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The handler is added only after the base setup succeeds; on failure nothing is
                // subscribed and false is returned.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Panel messages arrive untyped: enum values are lifecycle events and strings are widget
        /// events; other types are ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    {
                        {
                            // Hides the popup first, then resets the tips flag and tells the UI to
                            // hide the sign tips panel, so no tip stays on screen without its
                            // popup.
                            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBoxGift);
                            LJUIDataSign.Instance.TipsShow = false;
                            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
                        }
                        break;
                    }
            }
        }
        private void ProcessPanelMessage(string message)
        {
            
        }


    }
}
