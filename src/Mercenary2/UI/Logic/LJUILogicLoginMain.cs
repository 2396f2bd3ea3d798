/*
 * Drives the login screen. It reacts to panel show and destroy events and to button clicks, loads
 * the server and team lists, picks the server to join, and runs a chain of asynchronous data
 * queries. Every request goes through LJGame.Instance.SendMessage, and each callback sends the
 * next query in this order: SendConnect, OnConnected, an optional guid login,
 * SendLoginAccountToServer, OnLogined, OnGetServerTime, OnGetCharInfo. That chain ends by
 * switching the game to the city state or starting a virtual fight. The chosen server is shared
 * through the LJGlobal Save* fields: GetServerInfo and GetLastLoginServerInfoSuccess fill them
 * from an identity server reply, and SendConnect reads them. Account and password live in
 * LJUIDataLoginAccount and in the player settings keys "userName" and "userPassword". A separate
 * platform-switch path queries LJDtSwitchPlatform, reconnects, and asks for confirmation before it
 * sends the switch operation.
 */
using Cymevel.MercenarySoldier2.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using JsonFx.Json;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Logic.Guide;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic half of the login main panel. The base constructor receives the id and panel, and
    /// Initial wires every callback this class depends on.
    /// </summary>
    public class LJUILogicLoginMain : LJUILogic
    {
        /// <summary>
        /// PlayerPrefs key read by GetChangeFlag.
        /// </summary>
        const string GameFlagChangeID = "FlagChangeidPrefs";
        /// <summary>
        /// Start of the current identity-server request, taken from LJTime.ServerTime; both request
        /// coroutines compare elapsed seconds against 7 to decide whether the reply is used.
        /// </summary>
        DateTime beginTime = DateTime.MinValue;

        /// <summary>
        /// Panel cast to its concrete type in Initial; most methods use it without a null check, so
        /// they rely on Initial having run.
        /// </summary>
        LJUIPanelLoginMain loginPanel;
        /// <summary>
        /// Latest game info delivered to OnDataQueried; while it is null, UpdateGame returns false
        /// and never blocks login.
        /// </summary>
        LJDtGameInfo gameInfo;
        /// <summary>
        /// Static copy of the saved flag, overwritten on each GetChangeFlag call.
        /// </summary>
        public static string FlagChangeID;


        public LJUILogicLoginMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// Reads the saved flag into the static field and returns it; Unity's PlayerPrefs.GetString
        /// returns an empty string when the key is missing.
        /// </summary>
        public string GetChangeFlag()
        {
            FlagChangeID = string.Empty;
            FlagChangeID = PlayerPrefs.GetString(GameFlagChangeID);
            return FlagChangeID;
        }


        /// <summary>
        /// Runs only when the base initialisation succeeds, otherwise returns false with nothing
        /// wired. On success it subscribes to the login data callbacks, registers the panel message
        /// handler, sends the panel-entry event, queries the switch-platform data and registers
        /// OnDataChange for its results.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {

                LJUIDataLoginMain uiLoginData = LJUIDataLoginMain.Instance;
                uiLoginData.selServerCallBack += OnSelServer;
                uiLoginData.accountCloseCallBack += OnAccountCloseCB;


                // Panel messages reach OnPanelMsgHandler either as a PanelBaseMessage value or as
                // a button event name string.
                Panel.AddMsgHandler(OnPanelMsgHandler);
                loginPanel = (LJUIPanelLoginMain)Panel;

                //发送进入登陆界面事件
                LJTalkingDataShareSdkScript.Instance.OnEvent("300001-InLoinPanel", null);

                if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
                {

                }



                // No query callback is given here; the switch-platform results arrive through
                // OnDataChange, which the next message registers.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtSwitchPlatform,
                        null,
                        new LJDtQueryParam[] { new LJDtSwitchPlatform.QPBase() }
                    )
                );

                // Removed again in the PanelDestory case of ProcessPanelBaseMessage, which passes
                // the same method.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                     new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtSwitchPlatform, OnDataChange));
                return true;
            }
            return false;
        }

        #region NewSDK
        /// <summary>
        /// Dispatches on runtime type; a message that is neither a PanelBaseMessage nor a string is
        /// ignored.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if(obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if(obj is string)
            {
                ProcessPanelMessage((string)obj);
            }
        }

        /// <summary>
        /// Public entry for a successful external login. Only on GLP_MFACE360 are the account
        /// fields touched: an empty name with no saved LoginGuid sets notLoginAccount, and a
        /// non-empty name clears it and becomes both AccountId and the UI account. An empty name
        /// with a saved guid leaves everything unchanged. On every platform it then shows the
        /// account button, sends the UI message and refreshes the panel.
        /// </summary>
        public void UILoginResultSuccess(string name)
        {
            if (LJGlobal.PlatformType == GameLoginPlatform.GLP_MFACE360)
            {
                if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(LJPlayerSetting.Instance.LoginGuid))
                {
                    LJGlobal.notLoginAccount = true;
                }
                else if (!string.IsNullOrEmpty(name))
                {
                    LJGlobal.notLoginAccount = false;
                    LJPlayerSetting.Instance.AccountId = name;
                    LJUIDataLoginAccount.Instance.account = name;
                }
            }

            loginPanel.SetAccountButtonVisible(true);
            // Sends LJMsgUIDisable with both flags false, the same message UILoginResultFalse and
            // UILogoutResult send.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
            loginPanel.SetData(LJUIDataLoginMain.Instance);
        }

        /// <summary>
        /// Puts the panel back to its initial state: start button enabled, account button hidden.
        /// </summary>
        public void UILoginResultFalse()
        {
            //点击快速登录后返回初始登录界面
            loginPanel.EnalbeStartButton(true);
            loginPanel.SetAccountButtonVisible(false);
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));

        }

        public void UILogoutResult()
        {

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));

        }
        #endregion

        /// <summary>
        /// On show, it requests game info and loads the saved account. If an identity server token
        /// exists, it shows the server panel and fetches the last login server; without a token it
        /// hides the server panel and skips that fetch. A pending platform switch runs after both
        /// steps.
        /// </summary>
        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        OnGetServerInfo();

                        if (string.IsNullOrEmpty(LJPlayerSetting.Instance.CaldaLioIdentityServerToken))
                        {
                            if (null != loginPanel)
                            {
                                loginPanel.ShowHideServerPanel(false);
                            }
                        }
                        else
                        {
                            if (null != loginPanel)
                            {
                                loginPanel.ShowHideServerPanel(true);
                            }
                           
                            LJCoroutiner.StartCoroutine(GetLastLoginServerOrIntroduce());
                        }

                        //转换平台 登陆条件
                        if (LJGlobal.SwitchPlatform)
                        {
                            // Cleared before OnSwitchPlatform runs, so a later show does not start
                            // the switch again.
                            LJGlobal.SwitchPlatform = false;
                            OnSwitchPlatform();
                        }

                    }
                    break;
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    // Unregisters the change handler added in Initial, so the destroyed panel's
                    // logic stops receiving switch-platform results.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtSwitchPlatform, OnDataChange));
                    break;
            }
        }
 
        /// <summary>
        /// Event names come from the panel as strings; an unrecognised name does nothing.
        /// </summary>
        void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "LoginBtnClickEvent":
                    // Start asks for an account only when none is saved or entered: the panel
                    // set AccountBtnIsUse from the saved account, which is used as it is.
                    if (!LJUIDataLoginMain.Instance.AccountBtnIsUse && string.IsNullOrEmpty(LJUIDataLoginAccount.Instance.account))
                    {
                        LJUIDataLoginAccount.Instance.account = LJPlayerSetting.Instance.GetField<string>("userName", false);
                        LJUIDataLoginAccount.Instance.password = LJPlayerSetting.Instance.GetField<string>("userPassword", false);
                    }
                    // Example: flag false and saved userName empty leaves account empty, so the
                    // flag becomes true and OnLoginBtnClick takes the account branch; with a saved
                    // name the flag stays false and the connect branch runs.
                    LJUIDataLoginMain.Instance.AccountBtnIsUse = LJUIDataLoginMain.Instance.AccountBtnIsUse || string.IsNullOrEmpty(LJUIDataLoginAccount.Instance.account);

                    OnLoginBtnClick();
                    break;
                case "AccountBtnClickEvent":
                    OnAccountBtnClick();
                    break;
                case "ServerBtnClickEvent":

                    OnServerBtnClick();
                    break;
            }
        }

        /// <summary>
        /// Handles only LJDtSwitchPlatform data and walks every change parameter in order. A query
        /// result without AccountInfo sends the switch operation at once with the saved code. A
        /// query result with AccountInfo asks the player through a dialog first. A switch result
        /// resumes the login chain by passing connectData to OnConnected.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {

            LJDtSwitchPlatform switchPlat = data as LJDtSwitchPlatform;
            if (switchPlat != null)
            {
                LJDtOperationParam changeParam = null;
                for (int i = 0; i < changeParams.Count; i++)
                {

                    changeParam = changeParams[i];


                    if (changeParam is LJDtSwitchPlatform.OPSwitchPlatformQueryRes)
                    {

                        LJDtSwitchPlatform.OPSwitchPlatformQueryRes switchQueryRes = changeParam as LJDtSwitchPlatform.OPSwitchPlatformQueryRes;

                        if (switchQueryRes.Res.AccountInfo == null)
                        {
                            LJDtSwitchPlatform.OPSwitchPlatform switchPlatform = new LJDtSwitchPlatform.OPSwitchPlatform();
                            switchPlatform.code = LJGlobal.SaveSwitchPlatformCode;
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtSwitchPlatform, new LJDtOperationParam[] { switchPlatform }));
                        }
                        else
                        {
                            // Picks the dialog text from two flags. Example: sameServer true and
                            // charge false gives "NoChargeSameServer"; sameServer true and charge
                            // true gives "ChargedSameServer"; sameServer false gives
                            // "DifferentServer" whatever charge is.
                            bool charge = switchQueryRes.Res.AccountInfo.IsCharge;
                            bool sameServer = LJGlobal.SameServer;
                            string content = string.Empty;
                            if (sameServer && !charge)
                            {
                                content = LJUIUtils.Instance.GetString("NoChargeSameServer");
                            }
                            if (sameServer && charge)
                            {
                                content = LJUIUtils.Instance.GetString("ChargedSameServer");
                            }
                            if (!sameServer)
                            {
                                content = LJUIUtils.Instance.GetString("DifferentServer");
                            }

                            // Yes and No buttons; OnSwitchPlatformConfirm decides from the dialog
                            // data which one was pressed.
                            LJUIUtils.Instance.ShowUIDialog(content,
                                LJUIUtils.Instance.GetString("Yes"),
                                LJUIUtils.Instance.GetString("No"),
                                DialogStyle.OK_CLOSE,
                                OnSwitchPlatformConfirm, false);


                        }

                    }
                    else if (changeParam is LJDtSwitchPlatform.OPSwitchPlatformRes)
                    {
                        // connectData is the connect result stored by OnSwitchPlatformConnected;
                        // OnConnected returns at once unless it is an LJPDtLogin.
                        OnConnected(connectData);
                    }

                }

                changeParam = null;
            }
        }

        /// <summary>
        /// Reads the pressed button from LJUIDataDialog.Instance rather than from obj; only Ok
        /// sends the switch operation, anything else does nothing.
        /// </summary>
        void OnSwitchPlatformConfirm(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtSwitchPlatform.OPSwitchPlatform switchPlatform = new LJDtSwitchPlatform.OPSwitchPlatform();
                switchPlatform.code = LJGlobal.SaveSwitchPlatformCode;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtSwitchPlatform, new LJDtOperationParam[] { switchPlatform }));
            }
        }

        /// <summary>
        /// Sends a refreshing disconnect first, then a connect to the server held in the LJGlobal
        /// Save* fields. The connect reply goes to OnSwitchPlatformConnected, which continues the
        /// switch instead of the normal login.
        /// </summary>
        void OnSwitchPlatform()
        {
            LJDtLogin.QPDisConnect reqFirst = new LJDtLogin.QPDisConnect();
            reqFirst.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, reqFirst));

            LJDtLogin.QPConnectState reqSecond = new LJDtLogin.QPConnectState();
            reqSecond.ServerIp = LJGlobal.SaveServerIp;
            reqSecond.ServerPort = LJGlobal.SaveServerPort;
            reqSecond.ServerId = LJGlobal.SaveServerId;
            reqSecond.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnSwitchPlatformConnected, new LJDtQueryParam[] { reqSecond }));
        }

        /// <summary>
        /// Connect result held from OnSwitchPlatformConnected until the switch result arrives in
        /// OnDataChange.
        /// </summary>
        LJData connectData;

        /// <summary>
        /// Stores the connect result, then sends the switch query with a fixed account type and
        /// channel id; the account is set only when Social.localUser is not null.
        /// </summary>
        void OnSwitchPlatformConnected(LJData data)
        {

            connectData = data;

            LJDtSwitchPlatform.OPSwitchPlatformQuery switchPlatformQuery = new LJDtSwitchPlatform.OPSwitchPlatformQuery();
            if (Social.localUser != null)
            {
                switchPlatformQuery.Account = Social.localUser.id;
            }
            switchPlatformQuery.AccountType = LJAccountTypeEnum.Google;
            switchPlatformQuery.ChannelId = "113702000";

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
             new LJMsgDtOperation(LJDataGlobal.IdDtSwitchPlatform, new LJDtOperationParam[] { switchPlatformQuery }));
        }

        /// <summary>
        /// Also called from GetServerInfo after an identity server reply, and stops at once when
        /// UpdateGame shows an update dialog. When AccountBtnIsUse is true it runs the platform's
        /// account step; otherwise it disables start and runs the platform's connect step.
        /// </summary>
        void OnLoginBtnClick()
        {
            if (UpdateGame())//服务器判定客户端版本号不正确并且有更新提示
            {
                return;
            }

            if (LJUIDataLoginMain.Instance.AccountBtnIsUse)
            {
                loginPanel.SetAccountButtonVisible(false);
                if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa)
                {
                    // VelvoZa opens the login account UI as a modal that does not close itself and
                    // hides the panel's op controls first; OnAccountCloseCB saves the entry and
                    // shows the controls again.
                    LJMsgUIShow.MsgArg msgarg = new LJMsgUIShow.MsgArg();
                    msgarg.IsModel = true;
                    msgarg.IsCloseAuto = false;
                    LJMsgUIShow uiinvite = new LJMsgUIShow(LJUIGlobal.IdUILoginAccount, msgarg);
                    LJUIDataLoginMain mainData = LJUIDataLoginMain.Instance;
                    mainData.opCtrlVisible = false;
                    loginPanel.SetData(mainData);
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, uiinvite);
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
                {


                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
                {
                    // Clearing the flag matters. OnAccountLoginRes leads through GetServerInfo
                    // back into this method, and that second call must take the connect branch.
                    LJUIDataLoginMain.Instance.AccountBtnIsUse = false;
                    loginPanel.EnalbeStartButton(false);
                    loginPanel.SetAccountButtonVisible(false);
                    LJLoginManager.Instance.Login(OnAccountLoginRes);
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER)
                {
                    LJUIDataLoginMain.Instance.AccountBtnIsUse = false;
                    loginPanel.EnalbeStartButton(false);
                    loginPanel.SetAccountButtonVisible(false);
                    LJLoginManager.Instance.Login(OnAccountLoginRes);
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_MFACE360)
                {
                    // Resets only the flag and buttons; this branch sends no connect.
                    LJUIDataLoginMain.Instance.AccountBtnIsUse = false;
                    loginPanel.SetAccountButtonVisible(false);
                    loginPanel.EnalbeStartButton(false);
                }

            }
            else
            {
                // Disabled on every platform before the checks below run.
                loginPanel.EnalbeStartButton(false);

                if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa)
                {
                    LJUIDataLoginAccount loginData = LJUIDataLoginAccount.Instance;


                    string account = loginData.account;
                    string password = loginData.password;

                    // Both account and password must be non-empty before anything is saved or
                    // sent.
                    if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
                    {
                        LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("PasswordCannotNull"), string.Empty, string.Empty, DialogStyle.OK, null, false);
                    }
                    else
                    {

                        // Saved under "serverindex", the key SetDefaultServer reads back on the
                        // next game info load.
                        LJStateStorage.SaveData<int>("serverindex", LJUIDataLoginMain.Instance.selServerIndex);

                        SendConnect(LJUIDataLoginMain.Instance.selServerIndex);
                    }
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
                {
                    // JOYO checks only the account, and returns before the index is saved or a
                    // connect is sent.
                    if (string.IsNullOrEmpty(LJUIDataLoginAccount.Instance.account))
                    {

                        LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("accountCannotNull"), string.Empty, string.Empty, DialogStyle.OK, null, false);
                        return;
                    }

                    LJStateStorage.SaveData<int>("serverindex", LJUIDataLoginMain.Instance.selServerIndex);
                    SendConnect(LJUIDataLoginMain.Instance.selServerIndex);


                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER)
                {

                    LJStateStorage.SaveData<int>("serverindex", LJUIDataLoginMain.Instance.selServerIndex);
                    SendConnect(LJUIDataLoginMain.Instance.selServerIndex);

                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
                {
                    LJStateStorage.SaveData<int>("serverindex", LJUIDataLoginMain.Instance.selServerIndex);
                    SendConnect(LJUIDataLoginMain.Instance.selServerIndex);

                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_CYMEVEL)
                {

                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_HUAWEI)
                {

                }
            }

        }
        /// <summary>
        /// Public entry for MFACE360 auto login: the same save-and-connect steps as the VelvoZa
        /// branch, without checking account or password.
        /// </summary>
        public void OnMfaceAutoLogin()
        {


             LJStateStorage.SaveData<int>("serverindex", LJUIDataLoginMain.Instance.selServerIndex);

             SendConnect(LJUIDataLoginMain.Instance.selServerIndex);


           
        }

        /// <summary>
        /// Callback handed to LJLoginManager.Login; the -1 argument is not read by the coroutine.
        /// </summary>
        void OnAccountLoginRes()
        {
            LJCoroutiner.StartCoroutine(GetServerInfoFromIdServer(-1));
        }

        /// <summary>
        /// Forgets the account in memory and in saved settings, then refreshes the panel. It calls
        /// SDKScript.logout only on GLP_ANDROID and ends with a refreshing disconnect that has no
        /// callback.
        /// </summary>
        void OnAccountBtnClick()
        {
            loginPanel.SetAccountButtonVisible(false);
            LJUIDataLoginAccount data = LJUIDataLoginAccount.Instance;
            data.account = string.Empty;
            data.password = string.Empty;
            LJPlayerSetting.Instance.DeleteFiled("userName", false);
            LJPlayerSetting.Instance.DeleteFiled("userPassword", false);
            loginPanel.SetData(LJUIDataLoginMain.Instance);
            if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
            {

            }
            else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_ANDROID)
            {
                SDKScript.logout();
            }
            LJDtLogin.QPDisConnect reqFirst = new LJDtLogin.QPDisConnect();
            reqFirst.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, reqFirst));

        }

        /// <summary>
        /// The server list comes from a network request, so a coroutine fetches it and opens the
        /// dialog when it arrives.
        /// </summary>
        void OnServerBtnClick()
        {
            LJCoroutiner.StartCoroutine(GetServerListAndTeamInfos());
        }

      

        /// <summary>
        /// Sorts descending by TeamVip, then by TeamLevel. Example: (vip 3, level 10) against (vip
        /// 3, level 20) returns 1, so the level 20 team comes first; equal teams return 0 and
        /// List.Sort may reorder them.
        /// </summary>
        int CompareTeamListValue(GameServerTeam info1, GameServerTeam info2)
        {

            if (info1.TeamVip < info2.TeamVip)
            {
                return 1;
            }
            if (info1.TeamVip > info2.TeamVip)
            {
                return -1;
            }
            if (info1.TeamLevel < info2.TeamLevel)
            {
                return 1;
            }
            if (info1.TeamLevel > info2.TeamLevel)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Game info arrives later in OnDataQueried, but the saved account and password are put on
        /// the panel straight away, so the panel shows them before the server data.
        /// </summary>
        void OnGetServerInfo()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo,
                    OnDataQueried,
                    new LJDtQueryParam[] { new LJData.QPAll() }
                )
            );

            string account = LJPlayerSetting.Instance.GetField<string>("userName", false);
            string password = LJPlayerSetting.Instance.GetField<string>("userPassword", false);

            LJUIDataLoginAccount loginData = LJUIDataLoginAccount.Instance;
            loginData.account = account;
            loginData.password = password;
            loginPanel.SetData(loginData);
        }

        /// <summary>
        /// Ignores data that is not LJDtGameInfo. Otherwise it rebuilds the server list, copies the
        /// notice fields and fills the team list sorted by CompareTeamListValue. In the Windows
        /// editor it also picks a default server.
        /// </summary>
        void OnDataQueried(LJData data)
        {
            gameInfo = data as LJDtGameInfo;
            if (null == gameInfo)
                return;

            LJUIDataLoginServer serverData = LJUIDataLoginServer.Instance;
            // Servers are cleared every time, but teams only when the new team list is non-empty,
            // so an empty team list keeps the previous teams.
            serverData.serversData.Clear();

            serverData.NoticeState = gameInfo.NoticeState;
            serverData.NoticeUrl = gameInfo.NoticeUrl;

            if (null != gameInfo && null != gameInfo.GameServerTeams && gameInfo.GameServerTeams.Count > 0)
            {
                serverData.TeamData.Clear();
                // Sorts the game info's own list in place, so gameInfo keeps the sorted order
                // afterwards.
                gameInfo.GameServerTeams.Sort(CompareTeamListValue);
                for (int i = 0; i < gameInfo.GameServerTeams.Count; i++)
                {
                    ServerTeamData data1 = new ServerTeamData();
                    data1.TeamName = gameInfo.GameServerTeams[i].TeamName;
                    data1.TeamLevel = gameInfo.GameServerTeams[i].TeamLevel;
                    data1.TeamVip = gameInfo.GameServerTeams[i].TeamVip;
                    data1.TeamIcon = gameInfo.GameServerTeams[i].TeamIcon;
                    data1.ServerIndex = gameInfo.GameServerTeams[i].ServerIndex;
                    data1.ServerId = gameInfo.GameServerTeams[i].ServerId;
                    data1.DisplayId = gameInfo.GameServerTeams[i].DisplayId;
                    serverData.TeamData.Add(data1);
                }
            }

            if (null != gameInfo && null != gameInfo.GameServerInfos && gameInfo.GameServerInfos.Count > 0)
            {
                for (int i = 0; i < gameInfo.GameServerInfos.Count; i++)
                {
                    ServerData data2 = new ServerData();

                    data2.name = gameInfo.GameServerInfos[i].GameServerName;
                    // Status is narrowed to a byte; SetDefaultServer later compares this byte with
                    // 2.
                    data2.state = (byte)gameInfo.GameServerInfos[i].Status;
                    data2.Id = gameInfo.GameServerInfos[i].GameServerId;
                    data2.NoticeState = gameInfo.GameServerInfos[i].NoticeState;
                    data2.NoticeUrl = gameInfo.GameServerInfos[i].NoticeUrl;
                    data2.DisplayId = gameInfo.GameServerInfos[i].DisplayId;
                    serverData.serversData.Add(data2);
                }
            }

            // Only the editor picks a default server here; elsewhere the selection comes from the
            // last-login-server path.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                SetDefaultServer();
            }
        }

        /// <summary>
        /// Copies the LJGlobal Save* server values into the selected server entry and shows the op
        /// controls. Nothing happens when selData is null.
        /// </summary>
        void SetLastServerInfoOrTuijian()
        {
            LJUIDataLoginMain ljUIDataLoginMain = LJUIDataLoginMain.Instance;

            if (ljUIDataLoginMain != null && ljUIDataLoginMain.selData != null)
            {
                ljUIDataLoginMain.selData.state = (byte)LJGlobal.SaveServerState;
                ljUIDataLoginMain.selData.name = LJGlobal.SaveserverName;
                ljUIDataLoginMain.selData.Id = LJGlobal.SaveServerId;
                // Turns a null display id into an empty string before it reaches the panel data.
                if (string.IsNullOrEmpty(LJGlobal.SaveDisplayId))
                {
                    LJGlobal.SaveDisplayId = string.Empty;
                }
                ljUIDataLoginMain.selData.DisplayId = LJGlobal.SaveDisplayId;

                LJUIDataLoginMain.Instance.selServerId = LJGlobal.SaveServerId;

                ljUIDataLoginMain.opCtrlVisible = true;
                loginPanel.SetData(ljUIDataLoginMain);
            }
        }

        /// <summary>
        /// Restores the saved index when it is in range. If it is not, the loop keeps the last
        /// server whose state is 2, and when no server has that state the selection stays as it
        /// was. An empty list gets a placeholder entry with state 4. UpdateGame at the end may show
        /// the update dialog.
        /// </summary>
        void SetDefaultServer()
        {
            LJUIDataLoginMain data = LJUIDataLoginMain.Instance;
            LJUIDataLoginServer serverData = LJUIDataLoginServer.Instance;

            if (serverData.serversData.Count > 0)
            {
                // A missing key gives an empty string and index 0. Example: a saved 5 with three
                // servers is out of range and falls through to the state scan.
                string serverIndex = PlayerPrefs.HasKey("serverindex") ? LJStateStorage.LoadData<int>("serverindex").ToString() : string.Empty;
                int index = 0;
                if (!string.IsNullOrEmpty(serverIndex))
                {
                    index = int.Parse(serverIndex);
                }

                if (index >= 0 && index < serverData.serversData.Count)
                {
                    data.selData = serverData.serversData[index];
                    data.selServerIndex = index;
                }
                else
                {
                    int i = 0;
                    foreach (ServerData x in serverData.serversData)
                    {
                        if (x.state == 2)
                        {
                            data.selData = serverData.serversData[i];
                            data.selServerIndex = i;
                        }
                        ++i;
                    }
                }
            }
            else
            {
                ServerData temp = new ServerData();
                temp.name = "No Found";
                temp.state = 4;
                data.selData = temp;
            }
            data.opCtrlVisible = true;
            loginPanel.SetData(data);
            UpdateGame();
        }

        /// <summary>
        /// Runs after a server is chosen in the list; it sets selServerId to -1 and shows the op
        /// controls again, and does not read obj.
        /// </summary>
        void OnSelServer(object obj)
        {
            LJUIDataLoginMain data = LJUIDataLoginMain.Instance;
            data.selServerId = -1;
            data.opCtrlVisible = true;
            loginPanel.SetData(data);
        }

        /// <summary>
        /// Saves the entered account and password under the keys OnGetServerInfo and the login
        /// button read back, then refreshes the panel with both data objects.
        /// </summary>
        void OnAccountCloseCB(object obj)
        {
            LJPlayerSetting.Instance.SaveField("userName", LJUIDataLoginAccount.Instance.account, false);
            LJPlayerSetting.Instance.SaveField("userPassword", LJUIDataLoginAccount.Instance.password, false);
            LJUIDataLoginMain data = LJUIDataLoginMain.Instance;
            data.opCtrlVisible = true;
            loginPanel.SetData(data);
            LJUIDataLoginAccount data1 = LJUIDataLoginAccount.Instance;
            loginPanel.SetData(data1);

        }

        /// <summary>
        /// Sends a refreshing disconnect, the click event and then a connect to the LJGlobal Save*
        /// server, with OnConnected as the callback. The index parameter is not read.
        /// </summary>
        void SendConnect(int index)
        {
            LJDtLogin.QPDisConnect reqFirst = new LJDtLogin.QPDisConnect();
            reqFirst.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, reqFirst));

            LJTalkingDataShareSdkScript.Instance.OnEvent("300002-点击进入游戏", null);

            LJDtLogin.QPConnectState reqSecond = new LJDtLogin.QPConnectState();

            reqSecond.ServerIp = LJGlobal.SaveServerIp;
            reqSecond.ServerPort = LJGlobal.SaveServerPort;
            reqSecond.ServerId = LJGlobal.SaveServerId;
            reqSecond.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnConnected, new LJDtQueryParam[] { reqSecond }));

            // Set after the connect query is sent; the value is the saved server id as text.
            SDKScript.serverId = reqSecond.ServerId.ToString();
            SDKScript.serverName = LJGlobal.SaveserverName;
        }

        /// <summary>
        /// Treats a disconnected net manager as a failed connect even if ConnectState says
        /// otherwise. GameCenter and GooglePlay without a saved LoginGuid do a guid login first;
        /// VelvoZa, HUAWEI and CYMEVEL, and those two when a guid is saved, send the account at
        /// once; MFACE360 does nothing. A failed connect shows a dialog whose button calls
        /// OnRetryConnect.
        /// </summary>
        void OnConnected(LJData data)
        {
            LJPDtLogin login = data as LJPDtLogin;
            if (null == login)
                return;

            if (login.netMgr.state == LJNetManager.StateEnum.Disconnected)
            {
                login.ConnectState = ConnectStateEnum.DisConnected;
            }

            if (login.ConnectState == ConnectStateEnum.Connected)
            {
                if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER
                    || LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
                {
                    if (string.IsNullOrEmpty(LJPlayerSetting.Instance.LoginGuid))
                    {
                        // The login key and channel come from LJLoginManager; the reply goes to
                        // OnCaldalioConnectCallBack, which then sends the account.
                        LJDtLogin.QPGusoLogin req = new LJDtLogin.QPGusoLogin();
                        req.LoginKey = LJLoginManager.Instance.GetCaldaLioGuidLoginKey();
                        req.ChannelId = LJLoginManager.Instance.channelId;
						req.Refresh = true;

						LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnCaldalioConnectCallBack, req));


                    }
                    else
                    {
                        SendLoginAccountToServer();
                    }
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa
                    || LJGlobal.PlatformType == GameLoginPlatform.GLP_HUAWEI)
                {
                    SendLoginAccountToServer();
                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_MFACE360)
                {

                }
                else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_CYMEVEL)
                {

                    SendLoginAccountToServer();
                }
            }
            else
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("ConnectServersFail"), LJUIUtils.Instance.GetString("Tautology"), string.Empty,
                    DialogStyle.OK, OnRetryConnect, false);
            }
        }

        /// <summary>
        /// Continues the chain only when the reply is an LJDtLogin; any other data stops the login
        /// here.
        /// </summary>
        void OnCaldalioConnectCallBack(LJData data)
        {
            if (data is LJDtLogin)
            {
                SendLoginAccountToServer();
            }
        }

        /// <summary>
        /// Sends the account and password held in LJUIDataLoginAccount with Refresh set; the reply
        /// goes to OnLogined.
        /// </summary>
        void SendLoginAccountToServer()
        {
            LJUIDataLoginAccount data = LJUIDataLoginAccount.Instance;

            LJDtLogin.QPLoginResult reqSecond = new LJDtLogin.QPLoginResult();
            reqSecond.Account = data.account;
            reqSecond.Password = data.password;
            reqSecond.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnLogined, new LJDtQueryParam[] { reqSecond }));
        }

        void OnRetryConnect(object obj)
        {

        }

        /// <summary>
        /// Sets the game clock from the server's binary DateTime value, then asks for the player's
        /// base data with OnGetCharInfo as the callback. A reply that is not LJDtLogin stops the
        /// chain.
        /// </summary>
        void OnGetServerTime(LJData data)
        {
            LJDtLogin time = data as LJDtLogin;
            if (null == time)
            {

                return;
            }

            LJTime.SetServerTime(DateTime.FromBinary(time.ServerTime));

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
               new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                   OnGetCharInfo,
                   new LJDtQueryParam[] { new LJDtPlayer.QPBase() }
               )
            );
        }

        /// <summary>
        /// Sends the client's local DateTime.Now ticks for a server time check, then sets up
        /// analytics. The analytics account id is the saved server id joined with CharId as text;
        /// example: server 12 and char 345 give "12345".
        /// </summary>
        void OnLogined(LJData data)
        {
            LJDtLogin login = data as LJDtLogin;
            if (null == login)
                return;

            LJDtLogin.QPCheckServerTime reqCheckServerTime = new LJDtLogin.QPCheckServerTime();
            reqCheckServerTime.Refresh = true;
            reqCheckServerTime.ClientTime = DateTime.Now.Ticks;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnGetServerTime, new LJDtQueryParam[] { reqCheckServerTime }));

            ServerData data1 = LJUIDataLoginServer.Instance.GetServerData(LJUIDataLoginMain.Instance.selServerIndex);

            LJTalkingDataShareSdkScript.Instance.InitTDAccount(LJGlobal.SaveServerId + "" + login.CharId);
            LJTalkingDataShareSdkScript.Instance.SetAccountName(login.CharId);
            LJTalkingDataShareSdkScript.Instance.SetGameServer(LJGlobal.SaveServerId.ToString());
        }

        /// <summary>
        /// Hides the login UI and tells the panel login succeeded. The virtual fight runs only for
        /// a level 1 player with virtualBattleSwitch on and no 10000 in the guide list; otherwise
        /// the game goes to the city state. Data that is not an LJDtPlayerMe leaves the flag true.
        /// Four more player queries follow, and the guide login data and background are set up
        /// after them.
        /// </summary>
        void OnGetCharInfo(LJData data)
        {
            bool goucheng = true;
            bool goSkip = false;

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILoginMain));

            loginPanel.OnLoginSuccess();
            LJDtPlayerMe pMe = null;
            if (data is LJDtPlayerMe)
            {
                pMe = data as LJDtPlayerMe;

                if (pMe == null || pMe.Level != 1 || pMe.virtualBattleSwitch == false)
                {
                    goucheng = false;
                }


                string guideFinishList = pMe.GuideFinishList;
                // The list is '|'-separated; example: "10000|10001" gives [10000, 10001], and the
                // 10000 entry turns the fight off.
                List<int> tempGuideFinishList = LJStringConverter.StringToList<int>(guideFinishList, '|');
                if (tempGuideFinishList.Count > 0)
                {
                    foreach (var id in tempGuideFinishList)
                    {
                        if (id == 10000)//virtual
                        {
                            goucheng = false;
                            break;
                        }
                    }
                }
            }
            // Stored before branching, so the fight or city code can read the decision.
            LJGlobal.IsVirBattle = goucheng;
            if (!goucheng || goSkip)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Main,
                      new LJMsgMainChangeState()
                      {
                          NextState = MainStateEnum.City,
                      }
                );
            }
            else
            {
                // Guide and story targets get a null message before the virtual fight starts.
                LJGame.Instance.SendMessage(this, MsgTarget.Guide, null);
                LJGame.Instance.SendMessage(this, MsgTarget.Story, null);
                LJUIHelperFight.Instance.GoToFight(LJFightType.VirtualFight, string.Empty);
            }



            // These four queries share OnPlayerDataQueryOk, which does nothing, and they are sent
            // after the state or fight request.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                    OnPlayerDataQueryOk,
                    new LJDtQueryParam[] { new LJDtPlayer.QPHero() }
                )
            );

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                    OnPlayerDataQueryOk,
                    new LJDtQueryParam[] { new LJDtPlayerMe.QPBag() }
                )
            );

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
               new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                   OnPlayerDataQueryOk,
                   new LJDtQueryParam[] { new LJDtPlayerMe.QPChatInfo() }
               )
            );
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                    OnPlayerDataQueryOk,
                    new LJDtQueryParam[] { new LJDtPlayerMe.QPPlunderMaterialBag() }
                )
            );


            LJGuideEventManager.GetSingleton.InitLoginData();


            // Needs an active scene object named "Starter" with an LJStarter component;
            // GameObject.Find returns null otherwise and this line throws.
            GameObject.Find("Starter").GetComponent<LJStarter>().ShowBG(true);
        }

        void OnPlayerDataQueryOk(LJData data)
        {
        }

        /// <summary>
        /// Returns true only when game info has arrived with UpdateState 2. In that case the update
        /// dialog is shown and callers stop; its button opens UpdateUrl.
        /// </summary>
        bool UpdateGame()
        {
            if (null != gameInfo && gameInfo.UpdateState == 2)
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UpdateGame"), LJUIUtils.Instance.GetString("Yes"), string.Empty,
                    DialogStyle.OK, (obje) => { Application.OpenURL(gameInfo.UpdateUrl); }, false);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Posts the identity token with pt 0. A reply without error that arrives within 7 seconds
		/// is parsed and starts the login; an error or a slow reply falls back to the last saved
		/// reply text. The serverId parameter is not read.
		/// </summary>
		IEnumerator GetServerInfoFromIdServer(int serverId)
		{
			beginTime = LJTime.ServerTime;
			WWWForm form = new WWWForm();
			form.AddField("token", LJPlayerSetting.Instance.CaldaLioIdentityServerToken);

            form.AddField("pt", 0);

			WWW www = new WWW(LJGlobal.CaldaLioIdentifyServerUrl, form);
			yield return www;
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				// Example: a request started at 10:00:00 whose reply lands at 10:00:08 gives 8
				// seconds, over the limit, so the saved text is used even though the request
				// succeeded.
				if ((LJTime.ServerTime - beginTime).TotalSeconds <= 7d)
				{
					GetServerInfo(www.text);
					www.Dispose();
					www = null;
                    yield break;
				}
			}
			GetServerInfo(LJPlayerSetting.Instance.LastLoginServerInfo);

			www = null;
        }

		/// <summary>
		/// When the reply has no ServerInfos, it sets SaveServerId to -1 and returns without
		/// logging in. Otherwise it fills the Save* fields, keeps the text for later fallbacks and,
		/// when login is true, calls OnLoginBtnClick. Any exception is rethrown wrapped around its
		/// inner exception, or with the message "Error ".
		/// </summary>
		void GetServerInfo(string text, bool login = true)
		{
			try
			{
                JsonReaderSettings readerSettings = new JsonReaderSettings();
                readerSettings.AllowNullValueTypes = true;
                readerSettings.AllowUnquotedObjectKeys = false;
				JsonReader reader = new JsonReader(text, readerSettings);
				IdentityServerReturn retObj = reader.Deserialize(typeof(IdentityServerReturn)) as IdentityServerReturn;
				if (null == retObj || null == retObj.ServerInfos)
				{
					LJGlobal.SaveServerId = -1;
					return;
				}
				LJGlobal.SaveServerId = retObj.ServerInfos.ServerId;
				LJGlobal.SaveServerIp = retObj.ServerInfos.ServerIp;
				LJGlobal.SaveServerPort = retObj.ServerInfos.Port;
                LJGlobal.SaveserverName = retObj.ServerInfos.ServerName;
				LJGlobal.SaveServerState = retObj.ServerInfos.ServerState;
                LJGlobal.SaveDisplayId = retObj.ServerInfos.DisplayId;
				// Saved only after a parse that produced ServerInfos, so the fallback text is
				// always the last reply that parsed here or in GetLastLoginServerInfoSuccess.
				LJPlayerSetting.Instance.LastLoginServerInfo = text;
                if (login)
                {
                    OnLoginBtnClick();
                }
			}
			catch (Exception e)
			{
                if (null != e.InnerException)
                {
                    throw new Exception(e.InnerException.Message, e.InnerException);
                }
                else
                {
                    throw new Exception("Error ", e);
                }
			}
		}

		/// <summary>
		/// The same request as GetServerInfoFromIdServer, but only a reply without error that
		/// arrives within 7 seconds is used; on any other outcome nothing happens and no saved text
		/// is tried.
		/// </summary>
		IEnumerator GetLastLoginServerOrIntroduce()
		{
			beginTime = LJTime.ServerTime;
			WWWForm form = new WWWForm();
			form.AddField("token", LJPlayerSetting.Instance.CaldaLioIdentityServerToken);

            form.AddField("pt", 0);

			WWW www = new WWW(LJGlobal.CaldaLioIdentifyServerUrl, form);
			yield return www;
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				if ((LJTime.ServerTime - beginTime).TotalSeconds <= 7d)
				{
					GetLastLoginServerInfoSuccess(www.text);
					www.Dispose();
					www = null;
                    yield break;
				}
			}
		}

		/// <summary>
		/// Parses like GetServerInfo but shows the server on the panel through
		/// SetLastServerInfoOrTuijian instead of logging in; the text is saved after the panel
		/// update.
		/// </summary>
		void GetLastLoginServerInfoSuccess(string text)
		{
			try
			{
                JsonReaderSettings readerSettings = new JsonReaderSettings();
                readerSettings.AllowNullValueTypes = true;
                readerSettings.AllowUnquotedObjectKeys = false;
				JsonReader reader = new JsonReader(text, readerSettings);
				IdentityServerReturn retObj = reader.Deserialize(typeof(IdentityServerReturn)) as IdentityServerReturn;
				if (null == retObj || null == retObj.ServerInfos)
				{
                    LJGlobal.SaveServerId = -1;
                    return;
				}
				LJGlobal.SaveServerId = retObj.ServerInfos.ServerId;
				LJGlobal.SaveServerIp = retObj.ServerInfos.ServerIp;
				LJGlobal.SaveServerPort = retObj.ServerInfos.Port;
				LJGlobal.SaveserverName = retObj.ServerInfos.ServerName;
				LJGlobal.SaveDisplayId = retObj.ServerInfos.DisplayId;
				LJGlobal.SaveServerState = retObj.ServerInfos.ServerState;
				SetLastServerInfoOrTuijian();

				LJPlayerSetting.Instance.LastLoginServerInfo = text;
			}
			catch (Exception e)
			{
                if (null != e.InnerException)
                {
                    throw new Exception(e.InnerException.Message, e.InnerException);
                }
                else
                {
                    throw new Exception("Error ", e);
                }
			}
		}

		/// <summary>
		/// Starts the spinner and posts the token to the all-server URL. The reply is checked with
		/// MiniJSON, then read with JsonFx into GameInfo to rebuild the team and server lists, and
		/// the list dialog is opened. A request error stops the spinner without a dialog.
		/// </summary>
		IEnumerator GetServerListAndTeamInfos()
		{

			loginPanel.EnalbeStartRotate(true);

			WWWForm form = new WWWForm();


			form.AddField("token", LJPlayerSetting.Instance.CaldaLioIdentityServerToken);

            form.AddField("pt", 0);

			var www = new WWW(LJGlobal.CaldaLioAllServerInfoUrl, form);

			yield return www;

			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				try
				{
					// Decodes the reply only to check that it is a JSON object; the hashtable is
					// not read further.
					Hashtable tableJson = MiniJSON.jsonDecode(www.text) as Hashtable;

					if (null != tableJson)
					{
                        JsonReaderSettings readerSettings = new JsonReaderSettings();
                        readerSettings.AllowNullValueTypes = true;
                        readerSettings.AllowUnquotedObjectKeys = false;
                        JsonReader reader = new JsonReader(www.text, readerSettings);
                        LJUIDataLoginServer serverData = LJUIDataLoginServer.Instance;
                        // This local shadows the gameInfo field, which keeps the value from
                        // OnDataQueried and stays the one UpdateGame checks.
                        GameInfo gameInfo = reader.Deserialize(typeof(GameInfo)) as GameInfo;

                        if (null != gameInfo && null != gameInfo.GameServerTeams && gameInfo.GameServerTeams.Count > 0)
                        {
                            serverData.TeamData.Clear();
                            gameInfo.GameServerTeams.Sort(CompareTeamListValue);
                            for (int i = 0; i < gameInfo.GameServerTeams.Count; i++)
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

                        if (null != gameInfo && null != gameInfo.GameServerInfos && gameInfo.GameServerInfos.Count > 0)
                        {
                            // Unlike OnDataQueried, servers are cleared only when the new list is
                            // non-empty, and notice fields are not copied.
                            serverData.serversData.Clear();
                            for (int i = 0; i < gameInfo.GameServerInfos.Count; i++)
                            {
                                ServerData sData = new ServerData();

                                sData.name = gameInfo.GameServerInfos[i].GameServerName;
                                sData.state = (byte)gameInfo.GameServerInfos[i].Status;
                                sData.Id = gameInfo.GameServerInfos[i].GameServerId;
                                sData.DisplayId = gameInfo.GameServerInfos[i].DisplayId;
                                serverData.serversData.Add(sData);
                            }
                        }

                        ShowServerListDialog();
					}

				}
				catch (Exception e)
				{
                    if (null != e.InnerException)
                    {
                        throw new Exception(e.InnerException.Message, e.InnerException);
                    }
                    else
                    {
                        throw new Exception("Error ", e);
                    }
				}

				www.Dispose();
				www = null;
				form = null;
			}
			else
			{
				loginPanel.EnalbeStartRotate(false);
				www = null;
				form = null;

			}


		}

		/// <summary>
		/// Stops the spinner started by GetServerListAndTeamInfos and opens the server list UI as a
		/// modal that closes itself.
		/// </summary>
		void ShowServerListDialog()
		{

			loginPanel.EnalbeStartRotate(false);

			LJMsgUIShow.MsgArg msgarg = new LJMsgUIShow.MsgArg();
			msgarg.IsModel = true;
			msgarg.IsCloseAuto = true;
			LJMsgUIShow uiinvite = new LJMsgUIShow(LJUIGlobal.IdUILoginServer, msgarg);
			LJGame.Instance.SendMessage(this, MsgTarget.UI, uiinvite);
		}
    }
}
