/*
 * Routes the extended dialog's close string event back to the panel's OnClickBtnNo. That method
 * hides the panel, records Close and fires the panel's static callback. Any other message is
 * ignored.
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
    public class LJUILogicDialogEx : LJUILogic {

        public LJUILogicDialogEx(byte id, LJUIPanel panel) : base(id, panel) {
            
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
                case LJUIPanelDialogEx.CloseBtnClickEvent:
                    OnCancelBtnClick();
                    break;
				}
        }
        #endregion

        #region Event handler
        void OnCancelBtnClick()
        {
            // The as-cast gives null for any other panel type, and the call would then throw.
            LJUIPanelDialogEx realPanel = Panel as LJUIPanelDialogEx;
            realPanel.OnClickBtnNo();
        }
		
			#endregion

	}
}
