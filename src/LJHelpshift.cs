using System;
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2;
using Helpshiftandroid;
using Data = Cymevel.Mercenary2.Data;
using Message = Cymevel.Mercenary2.Message;

public class LJHelpshift {
	
	//API密钥
	private const string API_Key = "YOUR_HELPSHIFT_API_KEY";
	//域名
	private const string DomainName = "your-domain.helpshift.example";
	//APP ID
	private const string AppIdForAndroid = "YOUR_ANDROID_APP_ID";
	private const string AppIdForIOS = "YOUR_IOS_APP_ID";
	
	// 首次打开游戏时间
	private const string FirstOpenDateTime = "FirstOpenGame";
	
	// 未读信件数量
	private int _unreadCount = 0;
	public bool showNotice = false;
	private string installDateTime = null;
	
	// 是否初始化
	private bool bInit = false;
	Data.LJDtPlayerMe _playerMe = null;
	
	// 红点变化事件处理函数
	public delegate void ChangeNoticeEvent(bool show);
	public event LJHelpshift.ChangeNoticeEvent changeRedPipEvnet;
	
	private static LJHelpshift instatnce = null;
	public static LJHelpshift Instance
	{
		get{
			if(instatnce == null)
			{
				instatnce = new LJHelpshift();
			}
			return instatnce;
		}
	}
	
	Helpshift help;
	
	// 初始化
	public LJHelpshift()
	{
		// 设置首次打开日期
		string EmptyString = "Empty";
		installDateTime = PlayerPrefs.GetString (FirstOpenDateTime, EmptyString);
		if(installDateTime.CompareTo(EmptyString) == 0)
		{
			installDateTime = System.DateTime.Now.ToString("dd/MM/yyyy");
			PlayerPrefs.SetString(FirstOpenDateTime, installDateTime);
		}
		
		help = new Helpshift ();
	}
	
	// 未读信件数量
	public int unreadCount
	{
		get{
			return _unreadCount;
		}
		set{
			if(_unreadCount == value || value == -1)
				return;
			
			_unreadCount = value;
			
			if(changeRedPipEvnet != null)
				changeRedPipEvnet(_unreadCount != 0);
			
			showNotice = _unreadCount != 0;
		}
	}
	
	// 初始化
	public void Init(string receiveGameObject)
	{
		if (bInit)
			return;
		
		string GO_Path = receiveGameObject.Replace('\\', '/') ;
		Dictionary<string,string> map=new Dictionary<string,string>();    
        map.Add("unityGameObject",GO_Path );
		
		GameObject obj = GameObject.Find(GO_Path);
		if (obj != null && obj.GetComponent<HelpShiftCallBack>() == null)
		{
			obj.AddComponent<HelpShiftCallBack>();
		}
		
		bInit = true;
		
		help.install(API_Key, DomainName, AppIdForAndroid, map);
		help.registerSessionDelegates();
		// 获取玩家本人属性
		LJGame.Instance.SendMessage(this, Message.MsgTarget.Data,
			new Message.LJMsgDtQuery(Cymevel.Mercenary2.Data.LJDataGlobal.IdDtPlayerMe, new Data.DataQueryHandler(OnDataQuery), new Data.LJDtPlayer.QPBase()));
	}
	
	// 数据查询回调, 获取完玩家自身属性后设置ID
	// 1.	个人自定义身份
	private void OnDataQuery(Data.LJData data)
	{
		if(data is Data.LJDtPlayerMe)
		{
			_playerMe = data as Data.LJDtPlayerMe;
			help.setUserIdentifier(_playerMe.CharId);
			help.setNameAndEmail(_playerMe.Name, null);
		}
	}
	
	// 注册并接受推送
	public void registerDeviceToken(string token)
	{
		help.registerDeviceToken(token);
	}	
	// 推送处理
	public void handlePushNotification(string issueId)
	{
		help.handlePushNotification(issueId);
	}
	
	public void ShowConversation()
	{
		if (!bInit)
			return;

		Dictionary<string, object> customMetadata = new Dictionary<string, object>();
		Dictionary<string, object> configMap = new Dictionary<string, object>();
		
		customMetadata.Add("userName", _playerMe.Name);
		customMetadata.Add("userId", _playerMe.CharId);
		customMetadata.Add("Spender", _playerMe.VipLevel.ToString());
		customMetadata.Add ("teamLevel", _playerMe.Level.ToString ());
		customMetadata.Add ("installDate", installDateTime);
		string[] hsTags = {"vip", _playerMe.VipLevel.ToString().ToLower()};
		customMetadata.Add("hs-tags", hsTags);
		
		configMap.Add("hs-custom-metadata", customMetadata);
				
		help.showConversation(configMap);
	}
	
	public void ShowFAQs()
	{
		if (!bInit)
			return;
		
		Dictionary<string, object> config = new Dictionary <string, object>();
		help.showFAQs(config);
	}
	
	public void SetLanguage(string locale)
	{
		if (!bInit)
			return;

		help.setSDKLanguage(locale);
	}
	
	public void RefreshUnReadCount()
	{
		if (!bInit)
			return;
		
		help.getNotificationCount(true);	// Unity向 native layer 发出获取未读信件数量的请求。
	}
	
	public void Destory()
	{
		bInit = false;
	}
}
