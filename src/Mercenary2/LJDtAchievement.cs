/*
 * Links a Google Play Games sign-in to the game account and reports finished main tasks as Play
 * Games achievements, through one lazily created shared instance. Initial registers a change
 * handler on the login data and queries the main task config. When the config arrives, a Google
 * re-authentication may start on its own. After authentication, LoadAchievementDescCallBack either
 * opens the achievements UI or sends a bind-account operation. The bind result comes back through
 * OnDataChange, which posts the device and account ids or offers to switch to the game account
 * already tied to that Google id. IncrementAchievement needs the task config, so it must not run
 * before the query has been answered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GooglePlayGames;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using UI = Cymevel.Mercenary2.UI;
using Data = Cymevel.Mercenary2.Data;
using Message = Cymevel.Mercenary2.Message;
using Protocol = Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2
{
	/// <summary>
	/// Completion state for one achievement, tied to its config tab; GetAchievementByID matches on
	/// the tab's Name.
	/// </summary>
	public class AchievementItem
	{
		public bool bCompleted = false;
		public double  percentCompleted = 0;
		public Data.LJDtAchievementTab  Tab = null;
	}
	
	public class LJDtAchievement : UI.Data.LJUIData
	{
		Data.ProtectedData.LJPDtAchievementCfg achievementCfg;
		/// <summary>
		/// Searched in order by GetAchievementByID.
		/// </summary>
		List<AchievementItem> mapAchievement = new List<AchievementItem>();
		/// <summary>
		/// Set only in OnDataQueried; IncrementAchievement reads it without a null check.
		/// </summary>
		private Data.LJDtTaskMainCfg _cfgTask;
		
		/// <summary>
		/// Guid of the existing game account returned by a failed bind, kept until the player
		/// answers the switch-account dialog.
		/// </summary>
		string tempGuid = string.Empty;
		/// <summary>
		/// Snapshot of !LJGlobal.notLoginAccount taken before each re-authentication;
		/// LoadAchievementDescCallBack skips the bind request when it is true.
		/// </summary>
		bool bHaveBind = false;
		/// <summary>
		/// True only after ShowAchievementPanel, so the automatic re-authentication at startup and
		/// a bind triggered by it do not open the achievements UI.
		/// </summary>
		bool showAchievementUI = false;

		bool	bHaveLoginGoogleSuccess = false;
		/// <summary>
		/// The setter also copies the value to LJGlobal.showGoogleLoginDialog, which OnDataQueried
		/// reads to decide whether to re-authenticate automatically.
		/// </summary>
		public bool HaveLoginGoogleSuccess
		{
			get {
				return bHaveLoginGoogleSuccess;
			} set{
				LJGlobal.showGoogleLoginDialog = value;
				bHaveLoginGoogleSuccess = value;
			}
		}
		
		private static LJDtAchievement instance = null;
		public static LJDtAchievement Instance
		{
			get{
				if(instance == null)
				{
					instance = new LJDtAchievement();
				}
				
				return instance;
			}
		}

		public LJDtAchievement()
		{

		}

		/// <summary>
		/// The login change handler is registered before the config query, so a bind result caused
		/// by the startup re-authentication is not missed.
		/// </summary>
		public void Initial()
		{
			LJGame.Instance.SendMessage(this, Message.MsgTarget.Data,
			new Message.LJMsgDtAddChangeHandler(
				Cymevel.Mercenary2.Data.LJDataGlobal.IdDtLogin, new Data.DataChangeHandler(OnDataChange)));
			
			LJGame.Instance.SendMessage(this, Message.MsgTarget.Data,
			    new Message.LJMsgDtQuery(Cymevel.Mercenary2.Data.LJDataGlobal.IdDtCfgTaskMain, new Data.DataQueryHandler(OnDataQueried), new Data.LJData.QPAll()));
		}
						
		private void OnDataQueried(Cymevel.Mercenary2.Data.LJData data)
		{
			if(data is Data.LJDtTaskMainCfg)
			{
				_cfgTask = data as Data.LJDtTaskMainCfg;
				showAchievementUI = false;
				bHaveBind = !(LJGlobal.notLoginAccount);
				// Re-authenticate only if an earlier session left the Google login flag set.
				if(LJGlobal.showGoogleLoginDialog){
					LJLoginManager.Instance.ReAuthenticateGoogle(LoadAchievementDescCallBack);
				}
			}
		}

		// 数据改变处理函数
		void OnDataChange(Data.LJData data, List<Data.LJDtOperationParam> changeParams)
		{
			Data.LJDtLogin dtLogin = data as Cymevel.Mercenary2.Data.LJDtLogin;
			if (dtLogin != null)
			{
				Data.LJDtOperationParam p = null;
				for (int i = 0; i < changeParams.Count; ++i)
				{	
					p = changeParams[i];
					if(p is Data.LJDtLogin.OPBindAccountRes)
					{
						Data.LJDtLogin.OPBindAccountRes res = p as Data.LJDtLogin.OPBindAccountRes;
						// ErrorCode 1 is handled as a completed bind; otherwise a non-null NewInfo
						// means the Google id already belongs to another game account, whose level
						// is shown in the prompt.
						if(res.Res.ErrorCode == 1)
						{
							LJGlobal.notLoginAccount = false;
							//token验证成功发送信息给idserver
							SendNewInfoToIdServer();
							
							if(showAchievementUI)
								((PlayGamesPlatform)UnityEngine.Social.Active).ShowAchievementsUI();
						}
						else if(res.Res.NewInfo != null)
						{
							tempGuid = res.Res.NewInfo.Guid;
							string sContent = string.Format(UI.Utils.LJUIUtils.Instance.GetString("LoadingWarning"), res.Res.NewInfo.Level);
							LJUIUtils.Instance.ShowUIDialog(sContent, UI.Utils.LJUIUtils.Instance.GetString("Yes"), UI.Utils.LJUIUtils.Instance.GetString("No"),
			                        DialogStyle.OK_CLOSE, OnCallBackDialogLoad);
						}
						
					}
				}
			}
		}
		
		/// <summary>
		/// 提示，账号已存在对话框事件处理
		/// </summary>
		/// <param name="obj">Object.</param>
		void OnCallBackDialogLoad(System.Object obj)
		{
			// Ok switches to the existing account by saving its guid as the login guid and logging
			// in again; any other answer clears the AccountId that LoadAchievementDescCallBack
			// stored before binding.
			if (LJUIDataDialog.Instance.operate == UI.Data.OperateType.Ok)
			{
				SendNewInfoToIdServer();
				
				Data.LJPlayerSetting.Instance.LoginGuid = tempGuid;
				
				LJGlobal.DonotClickLoginBtn = true;
				LJGlobal.notLoginAccount = false;
				// 发消息重登陆
				LJGame.Instance.ReLogin();
			}
			else
			{
				Data.LJPlayerSetting.Instance.AccountId = null;
			}
		}

		/// <summary>
		/// Stores the Google user id as AccountId and posts it with the device id to the identify
		/// URL; the response is not read.
		/// </summary>
		void SendNewInfoToIdServer()
		{
			if(UnityEngine.Social.localUser != null)
			{
				Data.LJPlayerSetting.Instance.AccountId = UnityEngine.Social.localUser.id;
				UnityEngine.WWWForm form = new UnityEngine.WWWForm();
				form.AddField("deviceid", Data.LJPlayerSetting.Instance.DeviceId);
				form.AddField("accountid", Data.LJPlayerSetting.Instance.AccountId);
				UnityEngine.WWW w = new UnityEngine.WWW(LJGlobal.ChangeCaldaLioIdentifyUrl, form);
				
			}
		}

		public void IncrementAchievement(int taskid)
		{
			// Tasks with no config tab or an empty AchievementId are skipped; otherwise progress
			// is reported as 100, which unlocks the achievement outright.
			Data.LJDtTaskMainTab taskCfg = _cfgTask.GetTab(taskid) as Data.LJDtTaskMainTab;
			if(taskCfg == null)
				return;

			if(String.IsNullOrEmpty(taskCfg.AchievementId))
				return;

			((PlayGamesPlatform)UnityEngine.Social.Active).ReportProgress(taskCfg.AchievementId, 100, IncrementAchievementCallBack);
		}

		public void ShowAchievementPanel()
		{
			bHaveBind = !(LJGlobal.notLoginAccount);
			showAchievementUI = true;
			LJLoginManager.Instance.ReAuthenticateGoogle(LoadAchievementDescCallBack);
		}

		/// <summary>
		/// Returns the first item whose tab Name equals id, or null when none matches.
		/// </summary>
		AchievementItem GetAchievementByID(string id)
		{
			for(int i = 0; i < mapAchievement.Count; i++)
			{
				if (mapAchievement[i].Tab.Name == id)
				{
					return mapAchievement[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// On resume, if Google sign-in had succeeded but the session is no longer authenticated,
		/// the global login flag is cleared so the next startup does not re-authenticate on its
		/// own.
		/// </summary>
		public void OnPause(bool pause)
		{
			if(!pause && bHaveLoginGoogleSuccess)
			{	
				if(!((PlayGamesPlatform)UnityEngine.Social.Active).IsAuthenticated())
					LJGlobal.showGoogleLoginDialog = false;
			}
		}

		public void OnClose()
		{
			if(bHaveLoginGoogleSuccess)
			{	
				if(!((PlayGamesPlatform)UnityEngine.Social.Active).IsAuthenticated())
					LJGlobal.showGoogleLoginDialog = false;
			}
		}

		/// <summary>
		/// A null array means loading failed; both outcomes are only logged.
		/// </summary>
		void LoadAchievementCallBack(UnityEngine.SocialPlatforms.IAchievement[] Achievements)
		{
			if (null == Achievements)
			{
				
				UnityEngine.Debug.Log("LoadAchievement failed! ");
				return ;			
			}
			UnityEngine.Debug.Log("GLP--LoadAchieveme6ntCallBack! ");
		}

		/// <summary>
		/// Runs after every re-authentication attempt: a bound account only opens the UI when
		/// asked, an unbound one sends a Google bind operation whose result reaches OnDataChange.
		/// </summary>
		void LoadAchievementDescCallBack()
		{
			if(((PlayGamesPlatform)UnityEngine.Social.Active).IsAuthenticated())
			{
				if(bHaveBind)
				{
					if(showAchievementUI)
						((PlayGamesPlatform)UnityEngine.Social.Active).ShowAchievementsUI();
				
					return;
				}
				Data.LJPlayerSetting.Instance.AccountId = UnityEngine.Social.localUser.id;
				
				Data.LJDtLogin.OPBindAccount param = new Cymevel.Mercenary2.Data.LJDtLogin.OPBindAccount();
				param.Account = UnityEngine.Social.localUser.id;
				param.AccountType = Protocol.LJAccountTypeEnum.Google;
				LJGame.Instance.SendMessage(
					this, 
					Message.MsgTarget.Data, 
					new Message.LJMsgDtOperation(Cymevel.Mercenary2.Data.LJDataGlobal.IdDtLogin, param));
			}
			else
			{
				// Not authenticated: shows error 162 and sends nothing.
				UI.Utils.LJUIUtils.Instance.ShowUIErrorInfo(162, string.Empty);	//Google+服务失效，验证token失败
			}
		}
		
		/// <summary>
		/// The report result is only logged.
		/// </summary>
		void IncrementAchievementCallBack(bool bSuccess)
		{
			UnityEngine.Debug.Log("GLP--IncrementAchievementCallBack! ");
		}
	}
}
