/*
 * Routes the alliance-battle dialog's close string event back to the panel's OnClickBtnNo. That
 * method hides the panel and fires the panel's static callback. Any other message, including base
 * panel messages, is ignored.
 */
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;


namespace Cymevel.Mercenary2.UI.Logic {
    public class LJUILogicDialogAlliaceBattle : LJUILogic {

        public LJUILogicDialogAlliaceBattle(byte id, LJUIPanel panel) : base(id, panel) {
            
        }

        protected override bool Initial() {
            if (base.Initial()) {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }


        void OnPanelMsgHandler(object obj) {


            if (obj is string) {
                string str = (string)obj;
                ProcessPanelMessage(str);
            }
        }

        #region Message Handler
        void ProcessPanelMessage(string message)
        {
            switch (message) {
                case LJUIPanelDialogAllianceBattle.CloseBtnClickEvent:
                    OnCancelBtnClick();
                    break;
			}
        }
        #endregion

        #region Event handler

        void OnCancelBtnClick()
        {
            // The as-cast gives null for any other panel type, and the following call would then
            // throw a NullReferenceException.
            LJUIPanelDialogAllianceBattle realPanel = Panel as LJUIPanelDialogAllianceBattle;
            realPanel.OnClickBtnNo();
        }

		#endregion

	}
}
