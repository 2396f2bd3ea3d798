/*
 * Holds the one eagerly created game object, which builds the message, data, main, UI, story,
 * guide, recharge and resource-update managers and registers each as the handler for its
 * MsgTarget. Initialize runs at startup. Update does nothing until LJResGameUrl.Url is set; on
 * that first ready frame it creates the resource manager, marks the game inited and starts
 * loading, and after that it ticks every manager each frame. SendMessage drops every message until
 * inited is set, so anything sent earlier is lost. Pause, focus and quit callbacks go to SDKs and
 * sound, and ReLogin tears down session state and returns to the login state.
 */
using UnityEngine;
using System;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message.Manager;
using Cymevel.Mercenary2.Resource.Manager;
using Cymevel.Mercenary2.Data.Manager;
using Cymevel.Mercenary2.Main.Manager;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.Story;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Entity.UI;
using Cymevel.Mercenary2.UI.Guide;
using Cymevel.Mercenary2.Resource.Internal;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Recharge;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.Load;

namespace Cymevel.Mercenary2
{
	public sealed class LJGame
	{
		public bool initAccounted = false;
		/// <summary>
		/// Each manager stays null until its Init step runs, which is why Update null-checks every
		/// one; res is created only later by InitRes from Update.
		/// </summary>
		private LJMsgManager msg = null;
		private LJResManager res = null;
		private LJDataManager data = null;
		private LJMain main = null;
		private LJUIManager ui = null;
		private LJStoryManager story = null;
        private LJUIGuideManager guide = null;
		private LJResUpdateManager mResUpdateManager = null;
        private LJRechargeManager recharge = null;
		private LJGame()
		{
            // A new game starts in the Connecting information state.
            GetInformationState = EGetInformation.Connecting;
		}
		
		/// <summary>
		/// The instance is built when the type is first used, so Instance never returns null.
		/// </summary>
		private static LJGame instance = new LJGame();
		public static LJGame Instance
		{
			get { return instance; }
		}
		/// <summary>
		/// Only Update sets this to true, after the resource URL arrives; it gates SendMessage,
		/// OnPause, OnFocus, Quit and OnGUI.
		/// </summary>
		public bool inited
		{
			get;
			protected set;
		}

        public EGetInformation GetInformationState { get; set; }

        public string ChatServerIp = string.Empty;

        public int ChatServerPort = 0;

        public string ValidateKey = string.Empty;

        public bool ChatConnected = false;

        public int ServerID = 0;

		public bool Initialize(MonoBehaviour starter)
		{
            // These two calls come before the inited check, so they run again on every call to
            // Initialize, including repeat calls.
            LJNoticePushManager.Instance.Init();
            LJNoticePushManager.Instance.Awake();
			if (inited)
                return true;
			// A null starter fails before any SDK is started, because the coroutine host below
			// needs it.
			if (starter == null)
				return false;
			//相关第三方SDK初始化
            LJTalkingDataShareSdkScript.Instance.Init();
			SDKScript.Init ();
			LJAppsFlyer.Instance.Init ();
			LJUnityAds.Instance.InitializeSDK ();
            ADWordsSDK.Instance.Init();
			LJLoginManager.Instance.Activate ();

            
			// The coroutine host must be set before the StartCoroutine call below.
			LJCoroutiner.SetCoroutiner(starter);

			// The message manager is created first, since every later handler registration,
			// including InitRes, goes through msg.
			if (!InitMsg())
				return false;
            
			//等待资源文件下载链接获取
			LJCoroutiner.StartCoroutine(LJResGameUrl.LoadGameUrlAysnc());

			// Order matters: data, main, UI, story, guide, recharge, then resource update, because
			// data.SetNetMgr below needs mResUpdateManager to exist.
			if (!InitData())
				return false;
			if (!InitMain())
				return false;
			if (!InitUI())
				return false;
			if (!InitStory())
				return false;
			if (!InitGuide())
				return false;
			
			if (!InitRecharge())
				return false;
			

			if (!InitResUpdateMng())
				return false;

            LJRemotePushManager.Instance.Init();

			data.SetNetMgr(mResUpdateManager);

			// Handlers are registered only once every manager exists; the Resource target is
			// registered later, in InitRes.
			msg.SetMsgHandler(MsgTarget.Data, data);
			msg.SetMsgHandler(MsgTarget.Main, main);
			msg.SetMsgHandler(MsgTarget.UI, ui);
			msg.SetMsgHandler(MsgTarget.Story, story);
			msg.SetMsgHandler(MsgTarget.Guide, guide);
			msg.SetMsgHandler (MsgTarget.Regcharge, recharge);
			
			return true;
		}
		
		public void Run()
		{
		}
		
		public void Update()
		{
			// Until the URL coroutine has filled LJResGameUrl.Url, nothing is ticked, not even the
			// message queue.
			if (string.IsNullOrEmpty (LJResGameUrl.Url))
				return;
			
			if (!inited)
			{
				InitRes();
		   		// inited must be true before the two sends below, because SendMessage ignores
		   		// everything while it is false; moving this line after them would drop both the
		   		// language query and the StartLoading state change.
		   		inited = true;
				InitErrorPrompt();
				SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState() { NextState = MainStateEnum.StartLoading });
			}
			
			if (!inited)
				return;
			
			try {
				if (null != main) main.Update();
				if (null != msg) msg.Update();
				if (null != data) data.Update();
				if (null != ui) ui.Update();
				if (null != story) story.Update();
				if (null != guide) guide.Update();
				if (null != recharge) recharge.Update ();
				if (null != mResUpdateManager) mResUpdateManager.Update();
				
				if(null != res) res.Update ();
				LJUICDTimeManager.Instance.Update ();
				// The reset manager is the only one here that is given the frame's delta time.
				LJResetManager.Instance.Update(Time.deltaTime);
				LJPerformanceManager.Instance.Update ();

                LJLoadTaskManager.Instance.Update ();
			}catch(Exception e) {
                throw e;
			}
		}
		
		public void OnPause(bool pause)
		{
            if (!inited)
                return;
            if (pause)
            {
                LJUIManager.OnPause();
                LJTalkingDataShareSdkScript.Instance.OnEnd();
            }
            else
            {
                LJUIManager.OnResume();
                //验证该方式统计不明显，增加一个是否有渠道号的判断
                if (!string.IsNullOrEmpty(LJTalkingDataShareSdkScript.ChannelId))
                {
                    LJTalkingDataShareSdkScript.Instance.Start();
                }
                LJAppsFlyer.Instance.Active ();
            }

            LJNoticePushManager.Instance.OnApplicationPause(pause);

			UpsightSDK.Instance.OnApplicationPause(pause);
			
			LJMain main =Instance.GetMain ();
			// On resume while the exact run state is LJMSCity (a subclass would not match), the
			// client's tick count is sent with Refresh, and OnGetServerTime stores the reply.
			if(null != main && main.GetRunState().GetType() == typeof(LJMSCity) && !pause)
			{
				LJDtLogin.QPCheckServerTime cmd =new LJDtLogin.QPCheckServerTime();
				cmd.ClientTime =DateTime.Now.Ticks;
				cmd.Refresh =true;
				Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtQuery((ushort)LJDataGlobal.IdDtLogin,OnGetServerTime,cmd));
			}

            // On resume, sound follows the player's voice toggle; pausing always mutes. OnFocus
            // applies the same rule.
            if (!pause)
            {
                LJSound.SoundOn = LJPlayerSetting.Instance.ToggleVoice;
            }
            else
            {
                LJSound.SoundOn = false;
            }
		}
		
		private void OnGetServerTime(LJData data)
		{
			LJDtLogin datas = data as LJDtLogin;
			// The method returns when the reply is not an LJDtLogin, including when it is null;
			// otherwise ServerTime is read as a DateTime binary value.
			if(datas is LJDtLogin == false)
				return;
			LJTime.SetServerTime(DateTime.FromBinary(datas.ServerTime));
		}
		
		public bool GetNetWorkState()
		{
			// Only NotReachable counts as offline; both carrier and local-network reachability
			// return true.
			const NetworkReachability networkNotReachable = NetworkReachability.NotReachable;
			if(Application.internetReachability == networkNotReachable)
			{
				return false;
			}
			return true;
		}
		
		
		public void ReDepth()
		{
			if (ui != null)
			{
				ui.ReDepth();
			}
		}
		
		public void OnFocus(bool focus)
		{
			if (!inited)
                return;

            if (focus)
            {
                LJSound.SoundOn = LJPlayerSetting.Instance.ToggleVoice;
            }
            else
            {
                LJSound.SoundOn = false;
            }
		}
		
		public void Quit()
		{
            if (!inited)
                return;

            LJNoticePushManager.Instance.OnApplicationPause(true);
            
            UpsightSDK.Instance.StopSession();
			LJTalkingDataShareSdkScript.Instance.OnEnd();
			// A disconnect operation is queued, followed by a disconnect query with Refresh and no
			// callback.
			SendMessage( this, MsgTarget.Data, new LJMsgDtOperation( (ushort)LJDataGlobal.IdDtLogin, new LJDtLogin.OPDisConnect() ) );
			LJDtLogin.QPDisConnect cmd = new LJDtLogin.QPDisConnect();
			cmd.Refresh =true;
			Instance.SendMessage( this, MsgTarget.Data, new LJMsgDtQuery( (ushort)LJDataGlobal.IdDtLogin, null, cmd));
		}
		
		public void ReleaseAB()
		{
            if(res != null)
                res.ReleaseAB();
		}

		public void ReLogin()
		{
			// Saved credentials are cleared so the login screen starts empty.
			LJUIDataLoginAccount.Instance.account = string.Empty;
            LJUIDataLoginAccount.Instance.password = string.Empty;

			LJHelperCheckOpen.Instance = null;
			LJMapManager.Instance = null;
			LJUIUtils.Instance = null;
			LJUICDTimeManager.Instance = null;
            LJUIHelperFight.Instance = null;
            LJResetManager.Instance = null;
			//UI全部销毁
			LJUIManager.ClearAllUIData();
			LJNoticePushManager.Instance.firstEnter = true;
            UpsightSDK.Instance.StopSession();
			//Story
			story.Relogin();
			//Data全部销毁 (what the old session still has queued, e.g. the language change, is handled first)
			msg.Update();
			data.DestroyData();
            //充值离开
            if (recharge != null)
            {
                recharge.Leave();
            }
			// These specific panels are disposed by message, and every remaining panel is disposed
			// at the end.
			Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose((byte)LJUIGlobal.IdUIAllianceRewardList));
			Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose((byte)LJUIGlobal.IdUIAllianceMain));
			Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose((byte)LJUIGlobal.IdAllianceBattleSingUp));
			Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose((byte)LJUIGlobal.IdUIActivityPanelMain));

            // The language configuration is queried again, as InitErrorPrompt does at first start.
            SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((ushort)LJDataGlobal.IdDtCfgLanguage, null, new LJData.QPAll()));

            Singleton<LJGuideEventManager>.GetSingleton.FInit();

            LJDtLogin.QPDisConnect cmd = new LJDtLogin.QPDisConnect();
            cmd.Refresh = true;
            Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((ushort)LJDataGlobal.IdDtLogin, null, cmd));
			// The Login state change is queued after the disconnect query.
			Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState() { NextState = MainStateEnum.Login });

			Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose(LJUIGlobal.AllExistPanels));
		}
		
		public void OnGUI()
		{
            if (!inited)
                return;

			LJPerformanceManager.Instance.OnGUI ();
		}
		
		private bool InitMsg()
		{
			msg = new LJMsgManager();
			return msg.Initialize();
		}
		
		public void SendMessage(object sender, MsgTarget target, LJMsgArgs args)
		{
			// Messages sent before the first ready Update are dropped silently rather than queued.
			if (!inited)
				return;
			
			msg.SendMessage(sender, target, args);
		}
		
		public LJResManager ResMgr()
		{
			return res;
		}
		
		/// <summary>
		/// InitRes needs msg to exist, so Initialize must already have run; Update calls it once.
		/// </summary>
		public bool InitRes()
		{
			res = new LJResManager();
			msg.SetMsgHandler(MsgTarget.Resource, res);
			return res.Initialize();
		}
		
		private bool InitData()
		{
			data = new LJDataManager();
			return data.Initialize();
		}
		
		public LJMain GetMain()
		{
			return main;
		}
		
		private bool InitMain()
		{
			main = new LJMain();
			return main.Initialize();
		}
		
		private bool InitUI()
		{
			ui = new LJUIManager();
			return ui.Initialize();
		}
		
		private bool InitStory()
		{
			// The story and guide managers use their shared instances instead of new objects.
			story = LJStoryManager.Instance;
			return story.Initialize();
		}
		
		/// <summary>
		/// Called by Initialize after the story manager; the guide handles MsgTarget.Guide.
		/// </summary>
		private bool InitGuide()
		{
			guide = LJUIGuideManager.Instance;
			return guide.Initialize();
		}
		
		private void InitErrorPrompt()
		{
			// This queries every language configuration entry with no callback.
			SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((ushort)LJDataGlobal.IdDtCfgLanguage, null, new LJData.QPAll()));
		}
		
		public LJResUpdateManager ResUpdateManager
		{
			get{return mResUpdateManager;}
		}
		
		/// <summary>
		/// The resource-update manager is only constructed, so this step always succeeds.
		/// </summary>
		private bool InitResUpdateMng()
		{
			mResUpdateManager = new LJResUpdateManager();
			return true;
		}
		
		private bool InitRecharge()
		{
			// The shared recharge instance is taken as it is, so this step always succeeds.
			recharge = LJRechargeManager.Instance;
			return true;
		}
		


	}
}
