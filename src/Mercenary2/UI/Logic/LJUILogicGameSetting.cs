/*
 * Drives the game settings panel by turning button event strings from the panel into actions:
 * closing the panel, opening the activation, blacklist, cross-platform and server-list panels,
 * logging out, and rebinding the account through Google Play Games sign-in. During setup it
 * subscribes to login data changes and queries game info once, keeping only the feedback URL.
 * After sign-in succeeds it sends a bind request as a data operation. The result comes back
 * through OnDataChange, which either confirms the bind or offers to load the player already tied
 * to the account. Choosing Ok there leads OnCallBackDialogLoad to log in again, and the login
 * subscription is removed when the panel reports its destruction.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicGameSetting : LJUILogic
    {
        /// <summary>
        /// Guid of the existing player returned by a failed bind. OnDataChange stores it before
        /// asking the user, and OnCallBackDialogLoad copies it into LoginGuid only when the user
        /// picks Ok.
        /// </summary>
        private string tempGuid = string.Empty;
        /// <summary>
        /// Filled by OnDataQuery from the game info reply. It stays empty until that reply arrives,
        /// and OnTribuneBtnClick does nothing while it is empty.
        /// </summary>
        private string FeedbackUrl = string.Empty;

        /// <summary>
        /// The panel cast to its concrete type in Initial, used to refresh the link button and
        /// drive the spinner. It is null until Initial succeeds.
        /// </summary>
        private LJUIPanelGameSetting thisPanel;

        public LJUILogicGameSetting(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// Handlers are registered only when the base setup succeeds; otherwise this returns false
        /// and nothing is subscribed.
        /// </summary>
        protected override bool Initial()
        {
            if(base.Initial())
            {
                thisPanel = (LJUIPanelGameSetting)Panel;

                //添加面板消息处理
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // Subscribes to login data changes so bind-account results reach OnDataChange. It
                // is paired with the removal in ProcessPanelBaseMessage on PanelDestory.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLogin, OnDataChange));
                // Queries all game info; the reply goes to OnDataQuery, which keeps only the
                // feedback URL.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));

                return true;
            }
            return false;
        }


        private void OnDataQuery(LJData data)
        {
            if (data is LJDtGameInfo)
            {
                LJDtGameInfo gameinfo = data as LJDtGameInfo;
                FeedbackUrl = gameinfo.FeedbackUrl;
            }
        }


        /// <summary>
        /// Panel messages arrive either as a base panel enum value or as a button event string.
        /// Strings are compared against fixed event names, and a string that matches none of them
        /// is ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(Int32)obj);
            }
            else if (obj is string)
            {
                string str = (string)obj;
                if (str.CompareTo("CloseBtnClickEvent") == 0)
                {
                    HidePanel();
                }
                else if (str.CompareTo("ActivateBtnEvent") == 0)
                {
                    OnClickActiveBtn();
                }
                else if (str.CompareTo("BlackBtnClickEvent") == 0)
                {
                    OnBlackBtnClick();
                }
                else if (str.CompareTo("BackBtnClickEvent") == 0)
                {
                    OnBackBtnClick();
                }
                else if (str.CompareTo("ChangeIdBtnClickEvent") == 0)
                {
                    OnChangeIdBtnClick();
                }
                else if (str.CompareTo("LinkDeviceBtnClickEvent") == 0)
                {
                    OnLinkDeviceBtnClick();
                }
                else if (str.CompareTo("SwitchServerBtnClickEvent") == 0)
                {
                    OnSwitchServerBtnClick();
                }
                else if (str.CompareTo("ForumBtnClickEvent") == 0)
                {
                    OnFormBtnClick();
                }
                else if (str.CompareTo("TribuneBtnClickEvent") == 0)
                {
                    OnTribuneBtnClick();
                }
            }
        }
        /// <summary>
        /// 处理面板基本消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            // Only destruction is acted on: the login change handler added in Initial is removed
            // so bind results stop reaching this logic. Other base messages are ignored.
            if(message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLogin, OnDataChange));
            }
        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        private void HidePanel()
        {
            // Hiding the settings panel and then showing the main info panel returns the player to
            // the main screen.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGameSetting);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMainInfo, true, false, true, null);
        }
        /// <summary>
        /// 数据改变
        /// </summary>
        /// <param name="data"></param>
        /// <param name="changeParams"></param>
private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
{
	    // Only login data is handled; any other data passes through with no effect. Every change
	    // parameter is checked, but only bind-account results trigger any action.
	    LJDtLogin loginData = data as LJDtLogin;
	    if(loginData != null)
	    {
	        LJDtOperationParam tempOpParam = null;
	        for (int i = 0; i < changeParams.Count; i++)
	        {
	            tempOpParam = changeParams[i];
	            //操作成功返回
	             if(tempOpParam is LJDtLogin.OPBindAccountRes)
	             {
					LJDtLogin.OPBindAccountRes backParam = tempOpParam as LJDtLogin.OPBindAccountRes;
					//success
					if(backParam.Res.ErrorCode == 1)
					{
						// On success, error info 61 is shown and notLoginAccount is cleared. The
						// device and account pair is then reported to the identity server, and the
						// panel's link button is refreshed.
						LJUIUtils.Instance.ShowUIErrorInfo(61, string.Empty);
						LJGlobal.notLoginAccount = false;
						SendNewInfoToIdServer();
						thisPanel.SetLinkBtn();
					}
					//failed
					else
					{
						//Load local player
						if(backParam.Res.NewInfo != null)
						{
							// A failed bind that carries NewInfo means an existing player is tied
							// to the account. Its Guid is kept for the dialog callback, and the
							// dialog text shows that player's level. A failure without NewInfo
							// shows nothing.
							tempGuid = backParam.Res.NewInfo.Guid;

								//dialog
							string beforeid = LJUIUtils.Instance.GetString("LoadingWarning");
							// The localized LoadingWarning text is used as a format string, with
							// the player's level as its one argument.
							string beforestr = string.Format(beforeid, backParam.Res.NewInfo.Level);
						    LJUIUtils.Instance.ShowUIDialog(beforestr, 
						                                      LJUIUtils.Instance.GetString("Yes"), 
						                                 LJUIUtils.Instance.GetString("No"),
						                                  DialogStyle.OK_CLOSE, this.OnCallBackDialogLoad, false);
						}
					}
	             }
	             
	         }
	        tempOpParam = null;
	    }
	}

/// <summary>
/// Runs after the load dialog closes and reads the choice from the shared dialog data, not from
/// obj. On Ok it reports the ids, switches LoginGuid to the existing player, sets the global login
/// flags and logs in again. Any other choice clears the AccountId that OnGPLoginRes set.
/// </summary>
private void OnCallBackDialogLoad(object obj)
{
    
    if (LJUIDataDialog.Instance.operate == OperateType.Ok)
    {
		 SendNewInfoToIdServer();
		 LJPlayerSetting.Instance.LoginGuid = tempGuid;
		 LJGlobal.DonotClickLoginBtn = true;
		 LJGlobal.notLoginAccount = false;
		 LJGame.Instance.ReLogin();
	}
	else
	{
		LJPlayerSetting.Instance.AccountId = null;
	}
}



/// <summary>
/// Does nothing when Social.localUser is null. Otherwise it copies the user id into AccountId and
/// posts deviceid and accountid as a form to the identify URL. The request is started but not
/// yielded on, so its reply is never read here.
/// </summary>
private void SendNewInfoToIdServer()
{
    if(Social.localUser != null)
    {
        LJPlayerSetting.Instance.AccountId = Social.localUser.id;
	    WWWForm form = new WWWForm();
		form.AddField("deviceid", LJPlayerSetting.Instance.DeviceId);
		form.AddField("accountid", LJPlayerSetting.Instance.AccountId);
		WWW www = new WWW(LJGlobal.ChangeCaldaLioIdentifyUrl, form);
	}
}
        /// <summary>
        /// 激活码
        /// </summary>
        private void OnClickActiveBtn()
        {
            // Opens the activation panel through a UI show message, non-modal and auto-closing;
            // the blacklist panel below opens modal.
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
            args.IsModel = false;
            args.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMainActive, args));
        }

        /// <summary>
        /// 背景点击事件
        /// </summary>
        private void OnBlackBtnClick()
        {
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
			args.IsModel = true;
			args.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIChatBlackList, args));
        }

        private void OnBackBtnClick()
        {
            // Asks the player to confirm logging out. OnCallBackDialogBackToLogin logs in again
            // only when the answer is Ok; any other choice just closes the dialog.
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("WhetherLogout"), 
                                                      LJUIUtils.Instance.GetString("Yes"), 
                                                          LJUIUtils.Instance.GetString("No"),
                                                          DialogStyle.OK_CLOSE, 
                                                          this.OnCallBackDialogBackToLogin, false);
            
        }
        /// <summary>
        /// 切换游戏账号
        /// </summary>
        private void OnChangeIdBtnClick()
        {
            // If a Google Play user id is present, that user is signed out and the platform is
            // activated again before Authenticate runs. Authenticate is called in both cases, and
            // its result goes to OnGPLoginRes.
            if(!string.IsNullOrEmpty(Social.localUser.id))
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();

                GooglePlayGames.PlayGamesPlatform.Activate();
            }

            Social.localUser.Authenticate(OnGPLoginRes);
        }
        
        /// <summary>
        /// On success, the Google user id becomes AccountId and a Google bind operation is sent to
        /// login data; its result returns through OnDataChange. On failure, error info 162 is shown
        /// and nothing is sent.
        /// </summary>
        private void OnGPLoginRes(bool success)
        {
            if(success && Social.localUser != null)
            {
                LJPlayerSetting.Instance.AccountId = Social.localUser.id;

                LJDtLogin.OPBindAccount adt = new LJDtLogin.OPBindAccount();
		        adt.Account = Social.localUser.id;
		        adt.AccountType = LJAccountTypeEnum.Google;
		        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtLogin, adt));
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(162, string.Empty);
            }
        }
        

        private void OnCallBackDialogBackToLogin(object obj)
        {
            if(LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJGame.Instance.ReLogin();
            }
        }

        /// <summary>
        /// 游戏通行证关联设备
        /// </summary>
        private void OnLinkDeviceBtnClick()
        {
            // Linking a device is refused with error info 152 while notLoginAccount is set. A
            // successful bind in OnDataChange, or the Ok path of the load dialog, clears that
            // flag.
            if (LJGlobal.notLoginAccount)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(152, string.Empty);
            }
            else
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUICrossPlatform, true, false, false, null);
            }
        }
        /// <summary>
        /// 切换服务器区
        /// </summary>
        private void OnSwitchServerBtnClick()
        {
            // The server list fetch runs as a coroutine, so this click returns at once while the
            // request is in flight.
            LJCoroutiner.StartCoroutine(GetServerListAndTeamInfos());
        }

        /// <summary>
        /// 论坛按钮
        /// </summary>
        private void OnFormBtnClick()
        {
            // The unread counter is reset before the conversation view opens.
            LJHelpshift.Instance.unreadCount = 0;
            LJHelpshift.Instance.ShowConversation();
        }

        private void OnTribuneBtnClick()
        {
            // The link opens only after OnDataQuery has supplied a non-empty URL.
            if(!string.IsNullOrEmpty(FeedbackUrl))
            {
                Application.OpenURL(FeedbackUrl);
            }
        }

        /// <summary>
        /// Sorts teams by VIP, highest first, then by level, highest first. Ties return 0.
        /// </summary>
        private int CompareTeamListValue(GameServerTeam info1, GameServerTeam info2)
        {
            // Example: the teams (VIP 2, level 10), (VIP 3, level 5) and (VIP 3, level 8) sort to
            // (3,8), (3,5), (2,10). VIP decides the order first, and level only breaks ties.
            if (info1.TeamVip < info2.TeamVip)
                return 1;
            else if (info1.TeamVip > info2.TeamVip)
                return -1;
            else
            {
                if (info1.TeamLevel < info2.TeamLevel)
                    return 1;
                else if (info1.TeamLevel > info2.TeamLevel)
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Posts the identity token with pt set to 0 and parses the reply into GameInfo. It then
        /// replaces the cached team and server lists in LJUIDataLoginServer and opens the server
        /// list panel.
        /// </summary>
        private IEnumerator GetServerListAndTeamInfos()
        {
            // The spinner starts here and is stopped in ShowServerListDialog or on a network
            // error. On an empty reply it keeps spinning.
            thisPanel.EnalbeStartRotate(true);
            WWWForm form = new WWWForm();
            form.AddField("token", LJPlayerSetting.Instance.CaldaLioIdentityServerToken);
            form.AddField("pt", 0);

            WWW www = new WWW(LJGlobal.CaldaLioAllServerInfoUrl, form);
            yield return www;
            // The reply is used only when the request finished without an error string; otherwise
            // control falls through to stop the spinner.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // MiniJSON only checks that the text decodes to a JSON object. The data itself
                    // comes from JsonFx deserializing the same text into GameInfo.
                    Hashtable tableJson = MiniJSON.jsonDecode(www.text) as Hashtable;
                    if (tableJson != null)
                    {
                        JsonFx.Json.JsonReaderSettings readerSettings = new JsonFx.Json.JsonReaderSettings();
                        // Null values in the reply are accepted, and object keys must be quoted.
                        readerSettings.AllowNullValueTypes = true;
                        readerSettings.AllowUnquotedObjectKeys = false;
                        JsonFx.Json.JsonReader reader = new JsonFx.Json.JsonReader(www.text, readerSettings);

                        LJUIDataLoginServer serverData = LJUIDataLoginServer.Instance;

                        GameInfo gameInfo = reader.Deserialize(typeof(GameInfo)) as GameInfo;
                        // The team cache is replaced only when the reply has at least one team; a
                        // missing or empty list keeps the previous teams. Teams are sorted with
                        // CompareTeamListValue before copying, so the cache holds them in
                        // VIP-then-level order.
                        if (gameInfo != null && gameInfo.GameServerTeams != null && gameInfo.GameServerTeams.Count != 0)
                        {
                            serverData.TeamData.Clear();
                            gameInfo.GameServerTeams.Sort(CompareTeamListValue);
                            for (int i = 0; i < gameInfo.GameServerTeams.Count; ++i)
                            {
                                ServerTeamData sData = new ServerTeamData();
                                sData.TeamName = gameInfo.GameServerTeams[i].TeamName;
                                sData.TeamLevel = gameInfo.GameServerTeams[i].TeamLevel;
                                sData.TeamVip = gameInfo.GameServerTeams[i].TeamVip;
                                sData.TeamIcon = gameInfo.GameServerTeams[i].TeamIcon;
                                sData.ServerIndex = gameInfo.GameServerTeams[i].ServerIndex;
                                sData.DisplayId = gameInfo.GameServerTeams[i].DisplayId;
                                sData.ServerId = gameInfo.GameServerTeams[i].ServerId;
                                serverData.TeamData.Add(sData);
                            }
                        }
                        // The same rule applies to servers: a missing or empty list keeps the
                        // cached servers. Each Status is narrowed to a byte when copied.
                        if (gameInfo != null && gameInfo.GameServerInfos != null && gameInfo.GameServerInfos.Count != 0)
                        {
                            serverData.serversData.Clear();
                            for (int i = 0; i < gameInfo.GameServerInfos.Count; ++i)
                            {
                                ServerData sData = new ServerData();
                                sData.name = gameInfo.GameServerInfos[i].GameServerName;
                                sData.state = (byte)gameInfo.GameServerInfos[i].Status;
                                sData.Id = gameInfo.GameServerInfos[i].GameServerId;
                                sData.DisplayId = gameInfo.GameServerInfos[i].DisplayId;
                                serverData.serversData.Add(sData);
                            }

                        }

                        // Reached whenever the reply decoded to a JSON object, even if both lists
                        // were empty; ShowServerListDialog stops the spinner itself.
                        ShowServerListDialog();
                    }
                }
                catch (Exception ex)
                {
                    // The caught exception is rethrown as a new Exception. It wraps the inner
                    // exception when there is one and the caught exception otherwise, so the
                    // cleanup after the try does not run.
                    if (ex.InnerException != null)
                    {
                        throw new Exception(ex.InnerException.Message, ex.InnerException);

                    }
                    throw new Exception("Error ", ex);
                }
                // On the success path the coroutine ends here, so the spinner stop below runs only
                // for a failed request.
                www.Dispose();
                www = null;
                form = null;
                yield break;
            }
            thisPanel.EnalbeStartRotate(false);
            www = null;
            form = null;
        }

        /// <summary>
        /// Stops the spinner, then opens the login server panel as modal and auto-closing through a
        /// UI show message.
        /// </summary>
        private void ShowServerListDialog()
        {
            thisPanel.EnalbeStartRotate(false);
            LJMsgUIShow.MsgArg args = new LJMsgUIShow.MsgArg();
            args.IsModel = true;
            args.IsCloseAuto = true;
            LJMsgUIShow msg = new LJMsgUIShow(LJUIGlobal.IdUILoginServer, args);
            LJGame.Instance.SendMessage(this, MsgTarget.UI, msg);
        }
    }
}
