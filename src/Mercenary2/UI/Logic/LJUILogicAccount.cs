/*
 * Drives the account login panel. When the panel shows, it reads the saved user name and password
 * from player settings into the shared LJUIDataLoginAccount instance and hands that instance to
 * the panel. A login click copies the panel's values back into the shared instance and asks the UI
 * to hide the panel; close and auto-hide send the same hide request. When the panel reports that
 * it is hidden, the login main data's accountCloseCallBack runs. Initial has to succeed first,
 * because it sets accountPanel and registers the message handler.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
        /**
         * 账号
         */
        public class LJUILogicAccount : LJUILogic
        {
		/// <summary>
		/// 账户面板
		/// </summary>
		    private LJUIPanelLoginAccount accountPanel;

            public LJUILogicAccount(byte id, LJUIPanel panel)
                : base(id, panel) {
            } 

            protected override bool Initial()
            {
               if (base.Initial())
               {
				   // The cast throws if the bound panel is of another type. It runs before the
				   // handler is added, so every handler call finds accountPanel already set.
				   accountPanel = (LJUIPanelLoginAccount)Panel;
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
                // Events are matched by exact text. Any other string, and any base message not
                // handled below, is ignored.
                if(evt.CompareTo("LoginBtnEvent")==0)
                {
                    OnLoginClick();
                }
                else if (evt.CompareTo("SigninBtnEvent") == 0)
                {
                    OnSigninClick();
                }
                else if (evt.CompareTo("ForgetBtnEvent") == 0)
                {
                    OnForgetClick();
                }
                else if (evt.CompareTo("CloseBtnClickEvent") == 0)
                {
                    OnCloseBtnClick();
                }
            }
		}


		private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			switch (message)
			{
				case LJUIDefine.PanelBaseMessage.PanelShow:     //面板WIDGET初始化后获取动态数据
                    UpdateInfo();
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:    
                    OnHide();
					break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILoginAccount));
					break;
        	}
		}

        private void OnLoginClick()
        {
            var data = accountPanel.GetData(typeof(LJUIDataLoginAccount)) as LJUIDataLoginAccount;
            
            // The entered values are stored in the shared instance before the hide message is
            // sent.
            LJUIDataLoginAccount.Instance.account = data.account;
            LJUIDataLoginAccount.Instance.password = data.password;

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILoginAccount));
        }

        private void OnSigninClick()
        {
            LJUIDataLoginAccount data = (LJUIDataLoginAccount)Panel.GetData(typeof(LJUIDataLoginAccount));
            if (data != null)
            {
            }
        }

        private void OnForgetClick()
        {
        }

        private void OnCloseBtnClick()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILoginAccount));
        }
        private void OnHide()
        {
            // Instance builds a fresh object if the old one was disposed; that object's callback
            // is null, so nothing is called.
            LJUIDataLoginMain main = LJUIDataLoginMain.Instance;
            if(main.accountCloseCallBack!=null)
                main.accountCloseCallBack(this);
        }

        private void UpdateInfo()
        {
            // A missing key reads as an empty string, so the fields show blank on first run.
            string  account = Cymevel.Mercenary2.Data.LJPlayerSetting.Instance.GetField<string>("userName", false);
            string password = Cymevel.Mercenary2.Data.LJPlayerSetting.Instance.GetField<string>("userPassword", false);
            LJUIDataLoginAccount accountInfo = LJUIDataLoginAccount.Instance;
            accountInfo.account = account;
            accountInfo.password = password;
            
            accountPanel.SetData(accountInfo);
        }
        
    }
}
