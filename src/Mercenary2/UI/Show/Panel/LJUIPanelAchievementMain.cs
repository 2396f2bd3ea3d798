using System;
using GooglePlayGames;
using Cymevel.Mercenary2.UI.Show.Widget;
using Message = Cymevel.Mercenary2.Message;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// Shows one of two sub-views: a login view while Google Play Games is not authenticated, and a
	/// show-achievements view once it is. Logging in re-authenticates and switches views on
	/// success. The show and close buttons only post string events to the panel's listeners;
	/// LJUILogicAchievementMain turns them into opening the achievements UI or hiding the dialog.
	/// </summary>
	public class LJUIPanelAchievementMain : LJUIPanel
	{
		/// <summary>
		/// Posted by the show-achievements button; the logic layer compares messages against this
		/// exact string.
		/// </summary>
		public const string showAchievementEvent = "showAchievementEvent";
		
		private LJUIButton loginInBtn;
		private LJUIButton showAchievementUIBtn;
		private Transform loginPanel;
		private Transform showAchievementPanel;
		private LJUIButton closeBtn;
		
		public LJUIPanelAchievementMain(int id)
			: base(id) {
		}
		
		public override void IntialValues()
		{
			base.IntialValues();
			// Both child views are looked up under the panel's own transform, and the visible one
			// is chosen from the authentication state at initialization.
			loginPanel = FindChild("LJUIAchienements1", cachedTransform, false);
			showAchievementPanel = FindChild("LJUIAchienements2", cachedTransform, false);
			closeBtn = FindWidget<LJUIButton>("LJUIButtonBack", null, true);
			loginInBtn = FindWidget<LJUIButton>("LJUIButtonBuy", null, true);
			showAchievementUIBtn = FindWidget<LJUIButton>("LJUIButtonBuyNew", null, true);
			
			loginInBtn.AddMsgHandler(LoginIn);
			closeBtn.AddMsgHandler(OnClose);
			showAchievementUIBtn.AddMsgHandler(ShowUI);
			
			if(((PlayGamesPlatform)UnityEngine.Social.Active).IsAuthenticated())
			{
				showAchievementPanel.gameObject.SetActive(true);
				loginPanel.gameObject.SetActive(false);
			}
			else
			{
				showAchievementPanel.gameObject.SetActive(false);
				loginPanel.gameObject.SetActive(true);
			}
			
			SetPanelDepth(206);
		}
		
		private void ShowUI(System.Object obj)
		{
			SendMessage(showAchievementEvent);
		}
		
		private void LoginIn(System.Object obj)
		{
			LJLoginManager.Instance.ReAuthenticateGoogle(LoginCallBack);
		}
		
		/// <summary>
		/// On failure nothing changes and the login view stays visible.
		/// </summary>
		private void LoginCallBack()
		{
			if(((PlayGamesPlatform)UnityEngine.Social.Active).IsAuthenticated())
			{
				showAchievementPanel.gameObject.SetActive(true);
				loginPanel.gameObject.SetActive(false);
			}
		}
		
		private void OnClose(System.Object obj)
		{
			SendMessage(CloseBtnClickEvent);
		}
		
		public override void Destroy()
		{
			base.Destroy();
		}
		
		public override bool Show(Message.LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			return true;
		}
	}
}
