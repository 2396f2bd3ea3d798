/*
 * Drives the login server-list panel. When the panel is shown, it fills it from the server-list
 * and login-main data singletons, and it reacts to two string messages from the panel. Picking a
 * server copies the chosen entry into LJUIDataLoginMain and flags the main screen's server label
 * for a refresh. If the server id differs from LJGlobal.SaveServerId, a coroutine posts the change
 * to an identity server and calls LJGame.Instance.ReLogin when that succeeds. Both string messages
 * end by hiding the IdUILoginServer panel.
 */
using UnityEngine;
using System;
using System.Collections;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicServer : LJUILogic
	{
		private Cymevel.Mercenary2.UI.Show.Panel.LJUIPanelLoginServer serverPanel;
		private DateTime beginTime = DateTime.MinValue;

		public LJUILogicServer (byte id, Cymevel.Mercenary2.UI.Show.Panel.LJUIPanel panel) : base(id, panel)
		{
		}

		override protected bool Initial ()
		{
			if (base.Initial ()) {
				// The panel given to the constructor must be an LJUIPanelLoginServer; any other
				// panel type makes this cast throw InvalidCastException.
				this.serverPanel = (Cymevel.Mercenary2.UI.Show.Panel.LJUIPanelLoginServer)this.Panel;
				this.Panel.AddMsgHandler (new Cymevel.Mercenary2.UI.Show.Widget.LJUIEventWidget.MessageListener (this.OnPanelMsgHandler));
				return true;
			}
			return false;
		}

		void OnPanelMsgHandler (object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage) {
				ProcessPanelBaseMessage ((LJUIDefine.PanelBaseMessage)obj);
			} else if (obj is string) {
				string msg = (string)obj;
				// CompareTo returns 0 for equal strings; the two checks are separate ifs, and a
				// message can match at most one of them.
				if (msg.CompareTo ("ServerBtnClickEvent") == 0) {
					SetSelServer ();
				}
				if (msg.CompareTo ("ReturnServerBtnClick") == 0) {
					ReturnClickEvent ();
				}
			}
		}

		void ProcessPanelBaseMessage (LJUIDefine.PanelBaseMessage message)
		{
			switch (message) {
			case LJUIDefine.PanelBaseMessage.PanelShow:
				OnGetServerData ();
				break;
			case LJUIDefine.PanelBaseMessage.PanelAutoHide:
				break;
			}
		}
		
		void OnGetServerData ()
		{
			this.serverPanel.SetData (Cymevel.Mercenary2.UI.Data.LJUIDataLoginServer.Instance);
			this.serverPanel.SetData (Cymevel.Mercenary2.UI.Data.LJUIDataLoginMain.Instance);
		}

		void ReturnClickEvent ()
		{
			LJUIUtils.Instance.HidePanel (LJUIGlobal.IdUILoginServer);
		}

		void SetSelServer ()
		{
			Cymevel.Mercenary2.UI.Data.LJUIDataLoginMain loginData = Cymevel.Mercenary2.UI.Data.LJUIDataLoginMain.Instance;
			Cymevel.Mercenary2.UI.Data.LJUIDataLoginServer serverData = Cymevel.Mercenary2.UI.Data.LJUIDataLoginServer.Instance;
			
			int selIndex = loginData.selServerIndex;
			
			Cymevel.Mercenary2.Data.LJDtGameInfo gameInfo = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetGameInfo ();

			// The flag is set before the range check, so LJUIPanelLoginMain.OnUpdate redraws its
			// server label from the current selData even when no new server is picked.
			LJUIDataLoginMain.Instance.bIsNeedUpdateAccout = true;
			// Out-of-range example: with 5 servers, an index of 5 or -1 leaves selData unchanged,
			// but the panel is still hidden below.
			if (selIndex >= 0 && selIndex < serverData.serversData.Count) {
				loginData.selData = serverData.serversData [selIndex];
				this.serverPanel.SetData (serverData);
				this.serverPanel.SetData (loginData);
				
				Cymevel.Mercenary2.UI.Data.LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
				if (loginData.selData.Id != LJGlobal.SaveServerId) {
					int ServerId = loginData.selData.Id;
					LJGlobal.DonotClickLoginBtn = true;
					LJCoroutiner.StartCoroutine (SendChangeInfoToIdServer (ServerId));
				}
			}
			
			LJUIUtils.Instance.HidePanel (LJUIGlobal.IdUILoginServer);
		}
		
		void OnCloseServerListClick ()
		{
			LJUIUtils.Instance.HidePanel (LJUIGlobal.IdUILoginServer);
		}
		
		IEnumerator SendChangeInfoToIdServer (int newId)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("token", Cymevel.Mercenary2.Data.LJPlayerSetting.Instance.CaldaLioIdentityServerToken);
			form.AddField ("serverid", newId);				
			form.AddField ("pt", 0);
			WWW www = new WWW (LJGlobal.ChangeCaldaLioIdentifyServerUrl, form);
			
			yield return www;
			
			// Relogin happens only when the request finished with no error text; a failed request
			// ends the coroutine without further action.
			if (www.isDone && string.IsNullOrEmpty (www.error)) {
				
				LJGame.Instance.ReLogin ();
			}
		}
	}
}
