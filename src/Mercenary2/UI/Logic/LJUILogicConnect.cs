/*
 * Handles the reconnect panel. On show it gives the panel the shared LJUIDataRelogin instance.
 * Pressing OK sends two login data queries in a fixed order: first a disconnect, then a relogin
 * that reuses the request saved in LJUIDataRelogin.Req.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
        public class LJUILogicConnect : LJUILogic
        {
		    private LJUIPanelConnect connectPanel;

            public LJUILogicConnect(byte id, LJUIPanel panel)
                : base(id, panel) {
            }

            protected override bool Initial()
            {
               if (base.Initial())
               {
				   connectPanel = (LJUIPanelConnect)Panel;
                   Panel.AddMsgHandler(OnPanelMsgHandler);
                   return true;
               }
               return false;
            }

		private void OnPanelMsgHandler(object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
			}
             else if(obj is string)
            {
                string evt=(string)obj;
                if(evt.Equals("OkBtnEvent"))
                {
                    OnOkBtnClick();
                }
            }
		}


		private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                // Base messages other than show, hide included, are ignored here.
                Panel.SetData(LJUIDataRelogin.Instance);
            }
        }

        private void OnOkBtnClick()
        {
            // The disconnect query goes out before the relogin query. Both pass no callback and
            // set Refresh, and the relogin carries whatever Req holds, which is null if it was
            // never set.
            LJDtLogin.QPDisConnect req = new LJDtLogin.QPDisConnect();
            req.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, req));

            LJDtLogin.QPReLogin req2 = new LJDtLogin.QPReLogin();
            req2.Res = LJUIDataRelogin.Instance.Req;
            req2.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, req2));
        }
    }
}
