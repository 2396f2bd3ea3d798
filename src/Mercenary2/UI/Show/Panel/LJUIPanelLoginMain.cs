/*
 * Controls the main login screen: the account label and button, the server label, the start
 * button, a connecting tip and an 8-second timeout. Button clicks become string events for the
 * screen's listeners, and the start and server clicks are ignored unless LJGame's information
 * state is Success. SetData routes LJUIDataLoginMain or LJUIDataLoginAccount into the labels and
 * then reapplies the per-platform account layout; the bIsNeedUpdateAccout flag makes OnUpdate
 * redraw the server label until SetSelServerInfo clears it. A wait starts with
 * EnalbeStartButton(false) or EnalbeStartRotate(true) and ends with OnLoginSuccess; if the timer
 * fires first, OnTimeStart unlocks the UI and reports an error.
 */
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using UnityEngine;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Resource.Internal;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelLoginMain : LJUIPanel
	{
		public const string LoginBtnClickEvent = "LoginBtnClickEvent";
		public const string ServerBtnClickEvent = "ServerBtnClickEvent";
		public const string AccountBtnClickEvent = "AccountBtnClickEvent";
		
		private LJUILabel userAccount;
		private LJUIButton gameStartBtn;
		private LJUILabel gameStartLabel;
		private LJUIButton accountBtn;
		private LJUIButton serverBtn;
		private LJUILabel versionLabel;
		private LJUILabel selSerName;
		private LJUIImage backImage;
		private LJUIImage imageIdBg;

		//waiting
		UnityEngine.Transform ConnectTipsTran;

		private LJUIButton replayBtn;

		private LJUIPanel serverPanel;

		public LJUIPanelLoginMain (int id) : base (id)
		{
		}

		public override void IntialValues ()
		{
			userAccount = this.FindWidget<LJUILabel> ("LJUILabelTopLoginNumber", null, true);
			gameStartBtn = this.FindWidget<LJUIButton> ("LJUIButtonStart");
			gameStartLabel = this.FindWidget<LJUILabel> ("LJUIImageStartBackground");
			versionLabel = this.FindWidget<LJUILabel> ("LJUILabelGameNumber");
			accountBtn = this.FindWidget<LJUIButton> ("LJUIButtonLoginControl");
			serverBtn = this.FindWidget<LJUIButton> ("LJUIButtonSelect");
			selSerName = this.FindWidget<LJUILabel> ("LJUILabelServers");
			backImage = this.FindWidget<LJUIImage> ("LJUIImageBg");
			imageIdBg = this.FindWidget<LJUIImage> ("LJUIImageIdBg");

			replayBtn = this.FindWidget<LJUIButton> ("LJUIPanelButtonPlay");
			serverPanel = this.FindWidget<LJUIPanel> ("LJUIPanelServers");
			
			replayBtn.AddMsgHandler (OnReplayBtnClick);
			// The replay button starts hidden, and nothing in this class shows it again.
			replayBtn.Visible = false;

			gameStartBtn.AddMsgHandler (OnGameStartBtnClick);
			accountBtn.AddMsgHandler (OnAccountBtnClick);
			serverBtn.AddMsgHandler (OnServerBtnClick);
			
			if (accountBtn != null) {
				accountBtn.SetText ("LoginAccountNumber");
			}
			
			userAccount.SetText (string.Empty);
			selSerName.SetText (string.Empty);

			ConnectTipsTran = this.FindChild ("LJUIConnect", this.cachedTransform);
			
			if (gameStartLabel != null) {
				gameStartLabel.SetTextByKeyWord ("EnterTheGame");
			}
			
			if (versionLabel != null ) {
				versionLabel.SetText(LJResGameUrl.urlInfo.ShowVersion);
			}

			// Until server information has loaded with state Success, the start button stays
			// hidden; the start and server handlers also ignore clicks in that state.
			if (LJGame.Instance.GetInformationState != EGetInformation.Success) {
				gameStartBtn.Visible = false;
			}
		}

		public override void SwitchBack ()
		{
			base.SwitchBack ();
			if (ConnectTipsTran != null) {
				ConnectTipsTran.gameObject.SetActive (false);
			}
		}
	
		void OnReplayBtnClick(object obj)
		{
			LJUIUtils.isPlayedVideo = false;
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILoginMain);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFirstMovie);
		}

		public void SetStartBtnVisible (bool visible)
		{
			gameStartBtn.Visible = visible;
		}
		
		public void EnalbeStartButton (bool bStart)
		{
			gameStartBtn.Visible = bStart;
			if (bStart) {
				LJUIUtils.Instance.EnableUI ();
			} else {
				LJUIUtils.Instance.DisableUI ();		
			}			
			
			// The connecting tip is the inverse of the start button: hidden while the button shows
			// and shown while the screen is waiting.
			ConnectTipsTran.gameObject.SetActive (!bStart);
			if(!bStart){
				// Each wait gets a fresh 8-second timeout. An existing timer is cancelled before a
				// new one is set, so repeated false calls restart the countdown rather than
				// stacking timers.
				if (appTimer == -1) {
					appTimer = this.SetTimer (8f, OnTimeStart);
				} else {
					this.CancelTimer (appTimer);
					appTimer = -1;
					appTimer = this.SetTimer (8f, OnTimeStart);
				}
			} else {
				// appTimer keeps the cancelled id here; a later false call cancels that id again
				// before setting a new timer.
				if (appTimer != -1) {
					this.CancelTimer (appTimer);
				}
			}
		}
		
		/// <summary>
		/// Toggles the button, the UI lock and the tip the same way as EnalbeStartButton, but
		/// leaves the timeout timer alone.
		/// </summary>
		public void StartConnectButton (bool bStart)
		{
			gameStartBtn.Visible = bStart;
			if (bStart) {
				LJUIUtils.Instance.EnableUI ();
			} else {
				LJUIUtils.Instance.DisableUI ();		
			}			
			ConnectTipsTran.gameObject.SetActive (!bStart);
		}

		public void SetAccountButtonVisible(bool bStart)
		{
			accountBtn.Visible = bStart;
		}
		
		public void OnLoginSuccess() 
		{
			this.CancelTimer (appTimer);
			appTimer = -1;
			
			ConnectTipsTran.gameObject.SetActive (false);
			LJUIUtils.Instance.EnableUI ();			
		}
		
		public void OnRequestServerInfos() 
		{
			this.CancelTimer (appTimer);
			reqTimer = -1;
		}

		int appTimer = -1;
		int reqTimer = -1;
		/// <summary>
		/// Timeout path, reached 8 seconds after a wait began unless it was cancelled first: the UI
		/// is unlocked and an error is shown. SaveServerState 4 matches the state that
		/// SetSelServerInfo labels Repairing, so it selects SERVER_REPAIR; every other value
		/// selects LOGIN_ERROR.
		/// </summary>
		void OnTimeStart (object obj)
		{			
			gameStartBtn.Visible = true;
			ConnectTipsTran.gameObject.SetActive (false);
			LJUIUtils.Instance.EnableUI ();
			
			this.CancelTimer (appTimer);
			appTimer = -1;
			if (LJGlobal.SaveServerState == 4) {
				LJUIUtils.Instance.ShowUIErrorInfo (ServerErrInfo.SERVER_REPAIR);
			} else {
				LJUIUtils.Instance.ShowUIErrorInfo (ServerErrInfo.LOGIN_ERROR);
			}
		}
		
		void OnLoginBtnClick (object obj)
		{
			SendMessage (LoginBtnClickEvent);
		}

		public override bool SetData (LJUIData data)
		{
			if (base.SetData (data)) {
				if (data is LJUIDataLoginMain) {
					UpdateUIData ((LJUIDataLoginMain)data);
				} else if(data is LJUIDataLoginAccount) {
					UpdateAccountInfo ((LJUIDataLoginAccount)data);
				}
				
				// InitialUI runs for every data type the base accepts, not only the two handled
				// above.
				InitialUI ();
				return true;
			}
			
			return false;
		}

		void OnGameStartBtnClick (object obj)
		{
			if (LJGame.Instance.GetInformationState != EGetInformation.Success) {
				return;
			}
			
			// selData must already be set, or this read throws NullReferenceException. A state of
			// 4 blocks the login event and shows the repair error instead.
			if (LJUIDataLoginMain.Instance.selData.state == 4) {
				LJUIUtils.Instance.ShowUIErrorInfo (ServerErrInfo.SERVER_REPAIR);
				return;
			}
			
			SendMessage (LoginBtnClickEvent);
		}

		void OnAccountBtnClick (object obj)
		{
			SendMessage (AccountBtnClickEvent);
		}

		void OnServerBtnClick (object obj)
		{
			if (LJGame.Instance.GetInformationState != EGetInformation.Success) {
				return;
			}
			SendMessage (ServerBtnClickEvent);
		}

		private void SetOperateCtrlVisble (bool isVisible)
		{
			SetTranVisible ("LJLoginBg", isVisible);
		}

		private void UpdateUIData (LJUIDataLoginMain data)
		{
			SetOperateCtrlVisble (data.opCtrlVisible);
			SetSelServerInfo (data.selData);
		}
	
		private void SetSelServerInfo (ServerData data)
		{
			// A null server leaves both the label and bIsNeedUpdateAccout untouched, so OnUpdate
			// keeps calling here on every update until a server is selected.
			if (data == null) {
				return;
			}
			
			if (selSerName != null) {
				// Clearing the flag here is what stops OnUpdate from redrawing the label every
				// update; if selSerName was not found, the flag stays set.
				LJUIDataLoginMain.Instance.bIsNeedUpdateAccout = false;
				
				string stateStr = string.Empty;
				
				// States 1 to 4 map to the Busy, Introduce, Full and Repairing text keys; any
				// other state adds an empty string.
				if (data.state == 1) {
					stateStr = LJUIUtils.Instance.GetString ("Busy");
				} else if (data.state == 2) {
					stateStr = LJUIUtils.Instance.GetString ("Introduce");
				} else if (data.state == 3) {
					stateStr = LJUIUtils.Instance.GetString ("Full");
				} else if (data.state == 4) {
					stateStr = LJUIUtils.Instance.GetString ("Repairing");
				}
				// Example: DisplayId "S3", name "Alpha" and state 3 give "S3 Alpha " followed by
				// the Full text. With no DisplayId the result is "Alpha ", the Full text and a
				// trailing space.
				if (string.IsNullOrEmpty (data.DisplayId)) {
					stateStr = string.Format ("{0} {1} ", data.name, stateStr);
				} else {
					stateStr = string.Format ("{0} {1} {2}", data.DisplayId, data.name, stateStr);
				}
				
				selSerName.SetTextByKeyWord (stateStr);
				
			}
		}
		
		private void UpdateAccountInfo (LJUIDataLoginAccount data)
		{
			userAccount.SetText (data.account);
		}
		
		
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (base.Show (arg)) {
				return true;
			}
			
			return false;
		}

		private void InitialUI ()
		{
			
			// Each platform branch sets AccountBtnIsUse and the account label, except the GLP_JOYO
			// branch, which changes nothing. On that platform the flag keeps its earlier value,
			// including one set by LJUILogicServer.SetSelServer.
			if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa) {
				string account = LJPlayerSetting.Instance.GetField<string> ("userName", false);
				string password = LJPlayerSetting.Instance.GetField<string> ("userPassword", false);
				
				// Saved credentials mean a logged-in user: the logout text, a visible account name
				// and AccountBtnIsUse false. If either value is missing, the screen resets to the
				// logged-out layout.
				if (string.IsNullOrEmpty (account) || string.IsNullOrEmpty (password)) {
					accountBtn.SetText ("LoginAccountNumber");
					userAccount.SetText (string.Empty);
					userAccount.SetVisible (false);
					imageIdBg.SetVisible (false);
					LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
				} else {
					accountBtn.SetText ("LogoutAccountNumber");
					userAccount.SetText (account);
					userAccount.SetVisible (true);
					imageIdBg.SetVisible (true);
					LJUIDataLoginMain.Instance.AccountBtnIsUse = false;
				}								
			} else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO) {

			} else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_ANDROID) {
				// On this platform the SDK session is copied into the shared account data, but the
				// account label stays hidden even when the user is logged in.
				if (SDKScript.isLogin) {
					LJUIDataLoginAccount.Instance.account = SDKScript.Session;
					accountBtn.SetText ("LogoutAccountNumber");
					userAccount.SetVisible (false);
					imageIdBg.SetVisible (false);
					LJUIDataLoginMain.Instance.AccountBtnIsUse = false;
				} else {
					accountBtn.SetText ("LoginAccountNumber");
					userAccount.SetText (string.Empty);
					userAccount.SetVisible (false);
					imageIdBg.SetVisible (false);
					LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
				}
			} else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER) {
				LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
				accountBtn.SetText ("LoginAccountNumber");
				userAccount.SetText (string.Empty);
				userAccount.SetVisible (false);
				imageIdBg.SetVisible (false);
				SetAccountButtonVisible(false);
			} else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY) {
				LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
				accountBtn.SetText ("LoginAccountNumber");
				userAccount.SetText (string.Empty);
				userAccount.SetVisible (false);
				imageIdBg.SetVisible (false);
				SetAccountButtonVisible(false);
			} else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_CYMEVEL 
			           || LJGlobal.PlatformType == GameLoginPlatform.GLP_HUAWEI) {
				LJUIDataLoginMain.Instance.AccountBtnIsUse = true;
			}
			
			// AccountBtnIsUse true hides the account button and false shows it. For example, saved
			// credentials in the first platform branch give false, so the logout button is shown.
			if (LJUIDataLoginMain.Instance.AccountBtnIsUse) {
				SetAccountButtonVisible (false);
			} else {
				SetAccountButtonVisible (true);
			}
		}

		private void ScaleBackImage ()
		{
			LJUIUtils.Instance.MakeFullBackImage (backImage);
		}

		public override void Destroy ()
		{
			if (!this.isScaleDone) {
				this.delayDestroy = true;
				return;
			}
			userAccount = null;
			gameStartBtn = null;
			gameStartLabel = null;
			versionLabel = null;
			accountBtn = null;
			serverBtn = null;
			selSerName = null;
			backImage = null;
			imageIdBg = null;
			ConnectTipsTran = null;
			replayBtn = null;
			
			base.Destroy ();
		}

		public override void OnUpdate ()
		{
			base.OnUpdate ();
			// Checked on every update; SetSelServerInfo clears the flag, so a set flag normally
			// causes a single redraw.
			if (LJUIDataLoginMain.Instance.bIsNeedUpdateAccout) {
				SetSelServerInfo (LJUIDataLoginMain.Instance.selData);
			}
		}
		
		
		
		public void ShowHideServerPanel (bool bShow)
		{
			if (serverPanel != null) {
				if (bShow) {
					serverPanel.Visible = true;
				} else {
					serverPanel.Visible = false;
				}
			}
		}
		
		public void EnalbeStartRotate (bool bStart)
		{
			// Does nothing when the connecting tip was not found. Unlike EnalbeStartButton, this
			// leaves the start button and the UI lock alone, and stopping resets appTimer to -1.
			if (ConnectTipsTran != null) {
				if (bStart) {
					ConnectTipsTran.gameObject.SetActive (true);
					if (appTimer == -1) {
						appTimer = this.SetTimer (8f, OnTimeStart);
					} else {
						this.CancelTimer (appTimer);
						appTimer = -1;
						appTimer = this.SetTimer (8f, OnTimeStart);
					}

				} else {
					this.CancelTimer (appTimer);
					appTimer = -1;
					ConnectTipsTran.gameObject.SetActive (false);
				}
			}
		}
	}
}
