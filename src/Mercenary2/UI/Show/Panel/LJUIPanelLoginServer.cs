/*
 * Drives the login server-selection screen. It has a header for the saved server, a column of tabs
 * that splits the server list into blocks of five, a list of the servers in the chosen block, and
 * a team list with name, level, VIP level and icon per entry. SetData takes either server list
 * data, which rebuilds the tabs and lists, or login main data, which refreshes the header. Clicks
 * store the chosen index on the login main data and send string messages such as
 * ServerBtnClickEvent; picking a server other than the saved one first opens a yes/no dialog.
 * Highlights live in image lists indexed by server index or tab row.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;

#endregion
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Server选择列表界面处理
    /// </summary>
    public class LJUIPanelLoginServer : LJUIPanel
    {
        #region 构造析构等相关

        /// <summary>
        /// These are the message strings sent through SendMessage. ServerBtnClickEvent follows a
        /// server pick, LastServerBtnClick comes from the header button on some platforms, and
        /// ReturnServerBtnClick comes from the close button.
        /// </summary>
        public const string ServerBtnClickEvent = "ServerBtnClickEvent";
        public const string LastServerBtnClick = "LastServerBtnClick";
        public const string ReturnBtnClick = "ReturnServerBtnClick";

        /// <summary>
        /// Header labels for the saved server's name, state text and display id; SetSelServer fills
        /// them.
        /// </summary>
        private LJUILabel selName = null;//服务器名
        private LJUILabel selState = null;//服务器状态
        private LJUILabel selDisplayId = null;//服务器编号

        /// <summary>
        /// Shows the rows of one block of five servers, or of the whole list when UpdateServerInfo
        /// builds it. It is visible when there is no team data or after a tab click.
        /// </summary>
        private LJUIScrollist serverInfoList = null;		//游戏服务器

        private LJUILabel serverInfoLabel = null;//游戏服务器 游戏服务器 name 

        /// <summary>
        /// Tab column with one button per block of five servers. It is built in reverse, so the
        /// highest block takes the first row.
        /// </summary>
        private LJUIScrollist selServerList = null;			//服务器选择列表

        /// <summary>
        /// One row per TeamData entry. It is shown instead of serverInfoList when team data exists
        /// or the recommend button is pressed.
        /// </summary>
        private LJUIScrollist teamList = null;     //组队服务器列表
        private LJUILabel teamLabel = null;     //组队服务器列表 組隊服 name 

        private LJUIButton selBtn = null;	//选择按钮
        private LJUIButton recommendBtn = null;	//推荐按钮
        private LJUIImage recommendBg = null;      //推荐 服务器 底板  

        private LJUIButton returnBtn = null;    //返回按钮

        private GameObject ObjLJUITips = null;//连接服务器页面

        private Transform ConnectTipsTran = null;//数据连接页面
        /// <summary>
        /// Absolute index into serversData of the picked server, restored from storage at
        /// construction. OnClickTeamEvent briefly stores a server id here before converting it.
        /// </summary>
        private int selServerIndex = -1;//当前选中游戏服1列表
        /// <summary>
        /// The 1-based block number of the tab last clicked, or -1 when the tab's userData was
        /// empty.
        /// </summary>
        private int curServerListIdx = -1;//当前游戏服1列表

        /// <summary>
        /// Row highlight images. After InitGameServerListUI pads the list with nulls, position k
        /// holds the row for server k, so CancelBtnStats can index it directly by selServerIndex.
        /// </summary>
        private List<LJUIImage> bgList = new List<LJUIImage>();//保存服务器list Bg
        /// <summary>
        /// Tab highlight images and tab labels are appended together for each tab row. The same
        /// position in both lists therefore refers to the same tab.
        /// </summary>
        private List<LJUIImage> bgList2 = new List<LJUIImage>();//保存服务器分组list Bg
        private List<LJUILabel> bgColor = new List<LJUILabel>();//保存服务器分组list 文字
        /// <summary>
        /// Id of the pending connect timeout, or -1 when no timer is pending.
        /// </summary>
        private int appTimer = -1;
        /// <summary>
        /// Label color used for the highlighted tab.
        /// </summary>
        private Color selButton = new Color(242f / 255f, 233f / 255f, 30f / 255f);

        public LJUIPanelLoginServer(int id)
            : base(id)
        {
            // The last selected index is read back from the "serverindex" storage key.
            selServerIndex = LJStateStorage.LoadData<int>("serverindex");
        }

        #endregion

        public override void IntialValues()
        {
            // Widgets are looked up by name. recommendBtn, returnBtn, selBtn and the three scroll
            // lists are later used without null checks, so each named widget must exist on the
            // panel.
            this.serverInfoList = this.FindWidget<LJUIScrollist>("LJUIScrollServersBottomList");
            this.selServerList = this.FindWidget<LJUIScrollist>("LJUIScrollTabulation");
            this.teamList = this.FindWidget<LJUIScrollist>("LJUIScrollServersBottomList1");

            this.recommendBtn = this.FindWidget<LJUIButton>("LJUIButtonRecommend");
            this.serverInfoLabel = this.FindWidget<LJUILabel>("LJUILabelServersList");
            this.teamLabel = this.FindWidget<LJUILabel>("LJUILabelAccountList");
            this.returnBtn = this.FindWidget<LJUIButton>("LJUIButtonClose");
            this.recommendBg = this.FindWidget<LJUIImage>("LJUIImageRecommend2");

            this.recommendBtn.AddMsgHandler(OnSelRecommendClick);
            returnBtn.AddMsgHandler(OnReturnClick);

            this.selName = this.FindWidget<LJUILabel>("LJUILabelName1");
            this.selState = this.FindWidget<LJUILabel>("LJUILabelState1");
            this.selDisplayId = this.FindWidget<LJUILabel>("LJUILabelNm1");
            this.selBtn = this.FindWidget<LJUIButton>("LJUIButtonBefore");
            
            this.selBtn.AddMsgHandler(OnSelBtnClick);

            // The server list starts with zero rows until SetData supplies server data.
            this.serverInfoList.CreateItems(0, "LJUIButtonSelectSevers");
            // The connecting page starts hidden; StartLoadingData shows it.
            this.ConnectTipsTran = FindChild("LJUITips2", cachedTransform);
            if (ConnectTipsTran != null)
            {
                ConnectTipsTran.gameObject.SetActive(false);
            }            
        } 

        /// <summary>
        /// Shows or hides the connecting page. Starting arms an 8-second timer whose expiry reports
        /// an error, and stopping cancels that timer. Without the tips transform the method returns
        /// at once, so no timer is set.
        /// </summary>
        public void StartLoadingData(bool bstart)
        {
            if (ConnectTipsTran == null)
            {
                return;
            }
            if (bstart)
            {
                if (appTimer == -1)
                {
                    appTimer = SetTimer(8.0f, OnTimeStart, false);
                }
                else
                {
                    CancelTimer(appTimer);
                    appTimer = -1;
                    appTimer = SetTimer(8.0f, OnTimeStart, false);
                }
                ConnectTipsTran.gameObject.SetActive(true);
            }
            else
            {
                // Stopping before the 8 seconds pass keeps OnTimeStart from raising the error.
                CancelTimer(appTimer);
                appTimer = -1;
                ConnectTipsTran.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 计时器 回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnTimeStart(System.Object obj)
        {
            if (ConnectTipsTran == null)
            {
                return;
            }
            // This runs when loading was not stopped within 8 seconds. It hides the page and
            // resets appTimer to -1 so a later start arms a fresh timer. It then shows error 137
            // if the saved server state equals 4, and error 149 otherwise.
            ConnectTipsTran.gameObject.SetActive(false);
            CancelTimer(appTimer);
            appTimer = -1;
            if (LJGlobal.SaveServerState == 4)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(137);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(149);
            }
        }

        /// <summary>
        /// 设置相关数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool SetData(LJUIData data)
        {
            // Without a cached transform the panel has not been built, so the data is refused
            // before the base call.
            if (cachedTransform == null)
                return false;
            if (base.SetData(data))
            {
                // Server list data rebuilds the tabs and lists, while login main data only
                // refreshes the header. Any other data type returns false even when base.SetData
                // succeeded.
                if (data is LJUIDataLoginServer)
                {
                    UpdatePanelStatus(data as LJUIDataLoginServer);
                    return true;
                }
                else if (data is LJUIDataLoginMain)
                {
                    SetSelServer(LJUIDataLoginMain.Instance.selData);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 更新服务器列表信息
        /// </summary>
        /// <param name="info"></param>
        private void UpdateServerInfo(LJUIDataLoginServer info)
        {
            // Builds one row per server across the whole list and stores the row position as the
            // button's userData. Rows are appended to bgList, so list positions match server
            // indices only when bgList started empty.
            if (this.serverInfoList != null)
            {
                serverInfoList.Visible = true;               
                this.serverInfoList.ClearItem();
                bool success = this.serverInfoList.CreateItems(info.serversData.Count, "LJUIButtonSelectSevers");

                if (!success)
                {
                    return;
                }

                int index = 0;
                for (int i = 0;i<info.serversData.Count;i++)
                {
                    ServerData server = info.serversData[i];
                    string name = server.name;
                    string statestr = string.Empty;
                    if (server.state == (int)EServerState.EServerState_Busy)
                        statestr = LJUIUtils.Instance.GetString("Busy");
                    else if (server.state == (int)EServerState.EServerState_Recommend)
                        statestr = LJUIUtils.Instance.GetString("Introduce");
                    else if (server.state == (int)EServerState.EServerState_Full)
                        statestr = LJUIUtils.Instance.GetString("Full");
                    else if (server.state == (int)EServerState.EServerState_Maintenance)
                        statestr = LJUIUtils.Instance.GetString("Repairing");

                    // The name color and status text follow server.state: ffba00 for busy, 54ff09
                    // for recommended, ff3c00 for full and 787878 for maintenance. Any other state
                    // leaves the name uncolored and the status empty.
                    if (server.state == (int)EServerState.EServerState_Busy)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("ffba00", name);
                        statestr = LJUIUtils.Instance.GetString("Busy");
                    }
                    else if (server.state == (int)EServerState.EServerState_Recommend)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("54ff09", name);
                        statestr = LJUIUtils.Instance.GetString("Introduce");
                    }
                    else if (server.state == (int)EServerState.EServerState_Full)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("ff3c00", name);
                        statestr = LJUIUtils.Instance.GetString("Full");
                    }
                    else if (server.state == (int)EServerState.EServerState_Maintenance)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("787878", name);
                        statestr = LJUIUtils.Instance.GetString("Repairing");
                    }
 
                    // Child widgets are found by the generated row name plus index, so index must
                    // count rows in the order they were created.
                    LJUILabel lname = serverInfoList.FindWidget<LJUILabel>("LJUIButtonSelectSevers" + index, "LJUILabelName2");
                    LJUILabel lstate = serverInfoList.FindWidget<LJUILabel>("LJUIButtonSelectSevers" + index, "LJUILabelState2");
                    LJUIButton socketId = serverInfoList.FindWidget<LJUIButton>("LJUIButtonSelectSevers" + index, "LJUIButtonSelectSevers" + index);
                    LJUIImage bg = serverInfoList.FindWidget<LJUIImage>("LJUIButtonSelectSevers" + index, "LJUIImageServersBg");
                    bgList.Add(bg);

                    socketId.AddMsgHandler(OnSelectGameSerClick);
                    socketId.userData = index.ToString();
                    lname.SetText(name);
                    lstate.SetText(statestr);

                    index++;
                }
            }
        }

        /// <summary>
        /// 更新界面状态
        /// </summary>
        private void UpdatePanelStatus(LJUIDataLoginServer info)
        {
            // Null info leaves the screen untouched. With team data, the team list and the
            // recommend highlight are shown. Without it, the server list is shown with block 1
            // loaded, so the first five servers appear at once. The tabs are rebuilt in both
            // cases.
            if (info != null)
            {
                if (info.TeamData != null && info.TeamData.Count > 0)
                {
                    if (teamList != null)
                    {
                        teamList.Visible = true;
                        teamLabel.Visible = true;
                    }
                    if (serverInfoList != null)
                    {
                        serverInfoList.Visible = false;
                        serverInfoLabel.Visible = false;
                    }
                    OnSelectRecommendBtn(true);
                    InitServerListUI(info);
                    InitTeamListUI(info);
                }
                else
                {
                    if (teamList != null)
                    {
                        teamList.Visible = false;
                        teamLabel.Visible = false;
                    }
                    if (serverInfoList != null)
                    {
                        serverInfoList.Visible = true;
                        serverInfoLabel.Visible = true;
                    }
                    OnSelectRecommendBtn(false);
                    InitServerListUI(info);
                    InitGameServerListUI(info,1);
                }
            }
        }

        /// <summary>
        /// 设置选中服务器
        /// </summary>
        /// <param name="data"></param>
        private void SetSelServer(ServerData data)
        {
            string name = string.Empty;
            int state = (int)EServerState.EServerState_Busy;
            string displayid = string.Empty;

             // Name, state and display id are taken from the saved values in LJGlobal.
             name = LJGlobal.SaveserverName;
            state = LJGlobal.SaveServerState;
            displayid = LJGlobal.SaveDisplayId;

            // Labels update only when selState exists, and in that case selDisplayId must exist
            // too. A state outside the four known values leaves the name label unchanged and sets
            // the state text to empty.
            if (this.selState != null)
            {
                string statestr = string.Empty;
                if (state == (int)EServerState.EServerState_Busy)
                {
                    if(selName!=null)
                    selName.SetText(UIUtils.MakeEncodeColorStringEx("ffba00", name));
                    statestr = LJUIUtils.Instance.GetString("Busy");
                }
                else if (state == (int)EServerState.EServerState_Recommend)
                {
                    if (selName != null)
                        selName.SetText(UIUtils.MakeEncodeColorStringEx("54ff09",name));
                    statestr = LJUIUtils.Instance.GetString("Introduce");
                }
                else if (state == (int)EServerState.EServerState_Full)
                {
                    if (selName != null)
                        selName.SetText(UIUtils.MakeEncodeColorStringEx("ff3c00", name));
                    statestr = LJUIUtils.Instance.GetString("Full");
                }
                else if (state == (int)EServerState.EServerState_Maintenance)
                {
                    if (selName != null)
                        selName.SetText(UIUtils.MakeEncodeColorStringEx("787878", name));
                    statestr = LJUIUtils.Instance.GetString("Repairing");
                }
                
                selState.SetText(statestr);
                selDisplayId.SetText(displayid);
            }
        }

        /// <summary>
        /// 点击事件回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelBtnClick(System.Object obj)
        {
            // Logins of type GLP_GAMECENTER or GLP_GOOGLEPLAY send LastServerBtnClick; every other
            // platform sends ServerBtnClickEvent.
            if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER || LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
            {
                SendMessage(LastServerBtnClick);
            }
            else
            {
                SendMessage(ServerBtnClickEvent);
            }
        }

        /// <summary>
        /// 点击推荐按钮回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelRecommendClick(System.Object obj)
        {
            // Switches to the team view, clears every tab highlight by passing -1, and rebuilds
            // the team rows from the shared server data.
            if (teamList != null)
            {
                teamList.Visible = true;
                teamLabel.Visible = true;
            }
            if (serverInfoList != null)
            {
                serverInfoList.Visible = false;
                serverInfoLabel.Visible = false;
            }
            OnSelectRecommendBtn(true);
            UpdateBtnStats(-1);
            InitTeamListUI(LJUIDataLoginServer.Instance);
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OnReturnClick(System.Object obj)
        {
            SendMessage(ReturnBtnClick);
        }

        /// <summary>
        /// 点击选中游戏服回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelectGameSerClick(System.Object obj)
        {
            // userData holds the absolute server index set in InitGameServerListUI. If it is
            // empty, the previous selServerIndex is kept; a non-numeric value makes int.Parse
            // throw.
            LJUIButton sender = (LJUIButton)obj;
            string userData = sender.userData;
            if (!string.IsNullOrEmpty(userData))
            {
                selServerIndex = int.Parse(userData);
            }
            // Only the clicked row's highlight stays visible.
            CancelBtnStats(selServerIndex);
            LJUIDataLoginServer info = LJUIDataLoginServer.Instance;

            // A server whose Id differs from the saved one opens the confirmation dialog, and
            // SelectServerCallBack handles the answer. The saved server itself stores the index
            // and sends the event at once.
            if (info.GetServerData(selServerIndex).Id != LJGlobal.SaveServerId)
            {
                LJUIUtils.Instance.ShowUIDialogTileYesNo(SelectServerCallBack);
            }
            else
            {
                LJUIDataLoginMain.Instance.selServerIndex = selServerIndex;
                SendMessage(ServerBtnClickEvent);
            }


        }

        /// <summary>
        /// 点击选中游戏服列表回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelectServerListClick(System.Object obj)
        {
            LJUIButton sender = (LJUIButton)obj;
            string userData = sender.userData;
            // The index is reset first, so an empty userData yields -1. InitGameServerListUI then
            // returns early and UpdateBtnStats clears every tab highlight.
            curServerListIdx = -1;
            if (!string.IsNullOrEmpty(userData))
            {
                curServerListIdx = int.Parse(userData);
            }
            LJUIDataLoginServer info = LJUIDataLoginServer.Instance;
            if (info != null)
            {
                if (teamList != null)
                {
                    teamList.Visible = false;
                    teamLabel.Visible = false;
                }
                if (serverInfoList != null)
                {
                    serverInfoList.Visible = true;
                    serverInfoLabel.Visible = true;
                }
                OnSelectRecommendBtn(false);
                InitGameServerListUI(info, curServerListIdx);
                UpdateBtnStats(curServerListIdx);
            }
        }

        /// <summary>
        /// 初始化服务器分组列表
        /// </summary>
        /// <param name="info"></param>
        private void InitServerListUI(LJUIDataLoginServer info)
        {
            // Servers are split into blocks of five, rounding up. For example, 12 servers give 12
            // % 5 = 2, so groupCount = 12 / 5 + 1 = 3.
            int serverCount = info.serversData.Count;
            int groupCount = 0;
            if (serverCount % 5 > 0)
            {
                groupCount = serverCount / 5 + 1;
            }
            else
            {
                groupCount = serverCount / 5;
            }

            this.selServerList.ClearItem();
            bool success = this.selServerList.CreateItems(groupCount, "LJUIButtonTabulation");

            if (!success)
            {
                return;
            }

            // Tabs are filled from the last block down, so block i lands in row groupCount - i.
            // With 12 servers, i = 3 covers 11..12 in row 0, i = 2 covers 6..10 in row 1, and i =
            // 1 covers 1..5 in row 2. Zero servers give zero blocks and no rows.
            for (int i = groupCount; i > 0; i--)
            {
                int minIndex = 5 * i - 4;
                int maxIndex = 5 * i;
                if (maxIndex > serverCount)
                    maxIndex = serverCount;
                string sNum = string.Empty;
                // The label prefix is the first character of the block's first DisplayId. A digit,
                // or an empty id treated as "1", is replaced by the number alone. For the block
                // starting at 11, ids "S11" and "11" give "S11 -- 12" and "11 -- 12".
                if (String.IsNullOrEmpty(info.serversData[minIndex - 1].DisplayId))
                {
                    sNum = "1";
                }
                else
                {
                    sNum = info.serversData[minIndex - 1].DisplayId[0].ToString();
                }
                if (char.IsNumber(sNum, 0))
                {
                    sNum = minIndex.ToString();
                }
                else
                {
                    sNum = sNum + minIndex.ToString();
                }
                int serIndex = groupCount - i;
           
                // Row widgets are addressed by the row number serIndex, not by the block number.
                LJUILabel btnname = selServerList.FindWidget<LJUILabel>("LJUIButtonTabulation" + serIndex, "LJUILabelNm");
                LJUIButton socketId = selServerList.FindWidget<LJUIButton>("LJUIButtonTabulation" + serIndex, "LJUIButtonTabulation" + serIndex);
                LJUIImage bg = selServerList.FindWidget<LJUIImage>("LJUIButtonTabulation" + serIndex, "LJUIImageTabulationBg");
                btnname.SetColor(Color.white);
                btnname.SetText(sNum + " -- " + maxIndex);
                // Tab highlights start hidden; UpdateBtnStats shows one of them later.
                bg.Visible = false;
                bgList2.Add(bg);
                bgColor.Add(btnname);

                // The tab's userData is its 1-based block number, not its row.
                socketId.userData = i.ToString();
                socketId.AddMsgHandler(OnSelectServerListClick);
            }

        }
        /// <summary>
        /// Shows the servers of the 1-based block iSelIndex. With 12 servers and block 3, minindex
        /// = 10 and maxindex = 14, which is past the last index 11, so icount = 2 and maxindex =
        /// 11. A block number of 0 or below shows nothing.
        /// </summary>
        private void InitGameServerListUI(LJUIDataLoginServer info,int iSelIndex)
        {
            if (iSelIndex <= 0)
            {
                return;
            }
            if (serverInfoList == null)
            {
                return;
            }
            int minindex = iSelIndex*5-5;
            int maxindex = iSelIndex*5-1;
            int icount = 5;
            if (maxindex >= info.serversData.Count)
            {
                icount = info.serversData.Count - minindex;
                maxindex = info.serversData.Count -1;
            }
            serverInfoList.ClearItem();
            // Rows use absolute server indices, so earlier positions are held by empty entries.
            bgList.Clear();
            // In that example ten nulls are added, so the rows for servers 10 and 11 sit at bgList
            // positions 10 and 11.
            for (int k = 0; k < minindex; k++)
            {
                bgList.Add(null);
            }
            bool success = serverInfoList.CreateItems(icount, "LJUIButtonSelectSevers");

            if (!success)
            {
                return;
            }

            int index = 0;
            for (int i = minindex; i <= maxindex; i++)
            {
                ServerData server = info.serversData[i];
                // A null entry is skipped without advancing index, so the next server fills that
                // row.
                if (server != null)
                {
                    string name = server.name;
                    string statestr = string.Empty;
                    if (server.state == (int)EServerState.EServerState_Busy)
                        statestr = LJUIUtils.Instance.GetString("Busy");
                    else if (server.state == (int)EServerState.EServerState_Recommend)
                        statestr = LJUIUtils.Instance.GetString("Introduce");
                    else if (server.state == (int)EServerState.EServerState_Full)
                        statestr = LJUIUtils.Instance.GetString("Full");
                    else if (server.state == (int)EServerState.EServerState_Maintenance)
                        statestr = LJUIUtils.Instance.GetString("Repairing");

                    if (server.state == (int)EServerState.EServerState_Busy)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("ffba00", name);
                        statestr = LJUIUtils.Instance.GetString("Busy");
                    }
                    else if (server.state == (int)EServerState.EServerState_Recommend)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("54ff09",name);
                        statestr = LJUIUtils.Instance.GetString("Introduce");
                    }
                    else if (server.state == (int)EServerState.EServerState_Full)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("ff3c00",name);
                        statestr = LJUIUtils.Instance.GetString("Full");
                    }
                    else if (server.state == (int)EServerState.EServerState_Maintenance)
                    {
                        name = UIUtils.MakeEncodeColorStringEx("787878",name);
                        statestr = LJUIUtils.Instance.GetString("Repairing");
                    }

                    // Widgets are found by the running row index 0..icount-1, while userData below
                    // uses the absolute index.
                    LJUILabel displayId = serverInfoList.FindWidget<LJUILabel>("LJUIButtonSelectSevers" + index, "LJUILabelNm");
                    LJUILabel lname = serverInfoList.FindWidget<LJUILabel>("LJUIButtonSelectSevers" + index, "LJUILabelName2");
                    LJUILabel lstate = serverInfoList.FindWidget<LJUILabel>("LJUIButtonSelectSevers" + index, "LJUILabelState2");
                    LJUIButton socketId = serverInfoList.FindWidget<LJUIButton>("LJUIButtonSelectSevers" + index, "LJUIButtonSelectSevers" + index);
                    LJUIImage bg = serverInfoList.FindWidget<LJUIImage>("LJUIButtonSelectSevers" + index, "LJUIImageServersBg");
                    bgList.Add(bg);

                    socketId.AddMsgHandler(OnSelectGameSerClick);
                    // OnSelectGameSerClick uses this absolute index both for GetServerData and as
                    // the bgList position.
                    socketId.userData = i.ToString();

                    lname.SetText(name);
                    lstate.SetText(statestr);
                    displayId.SetText(server.DisplayId);
                    index++;
                }
            }

        }

        private void InitTeamListUI(LJUIDataLoginServer info)
        {
            // Does nothing when info or its TeamData is null. A null team entry leaves its created
            // row unfilled.
            if (info != null && null != info.TeamData)
            {
                teamList.ClearItem();
                int icount = info.TeamData.Count;
                bool bSuccess = teamList.CreateItems(icount, "LJUIButtonHeadInfo");

                if (!bSuccess)
                {
                    return;
                }

                for(int index = 0;index<info.TeamData.Count;index++)
                {
                    ServerTeamData server = info.TeamData[index];
                    
                    if (server != null)
                    {
                        LJUILabel name = teamList.FindWidget<LJUILabel>("LJUIButtonHeadInfo" + index, "LJUILabelName");
                        LJUILabel level = teamList.FindWidget<LJUILabel>("LJUIButtonHeadInfo" + index, "LJUILabelLevel");
                        LJUILabel vipLevel = teamList.FindWidget<LJUILabel>("LJUIButtonHeadInfo" + index, "LJUILabelVipLevel");
                        LJUILabel displayId = teamList.FindWidget<LJUILabel>("LJUIButtonHeadInfo" + index, "LJUILabelAreaName");
                        LJUIImage icon = teamList.FindWidget<LJUIImage>("LJUIButtonHeadInfo" + index, "LJUIImageHeadIcon");
                        LJUIButton socketId = teamList.FindWidget<LJUIButton>("LJUIButtonHeadInfo" + index, "LJUIButtonHeadInfo" + index);

                        // The row carries the server id, not a list index; OnClickTeamEvent
                        // converts it back.
                        socketId.userData = server.ServerId.ToString();
                        socketId.AddMsgHandler(OnClickTeamEvent);
                        name.SetText(server.TeamName);
                        level.SetText(server.TeamLevel.ToString());
                        displayId.SetText(server.DisplayId);
                        vipLevel.SetText(" : " + server.TeamVip.ToString());
                        icon.SetIcon(server.TeamIcon);
                        
                    }
                }
            }

        }

        void OnClickTeamEvent(System.Object obj)
        {
            LJUIButton sender = (LJUIButton)obj;
            string userData = sender.userData;
            if (!string.IsNullOrEmpty(userData))
            {
                // selServerIndex briefly holds the clicked server id, which CancelBtnStats uses as
                // a bgList position. GetServerIndexById then turns the id into the list index
                // stored on the login main data before the event is sent.
                selServerIndex = int.Parse(userData);
            }
            CancelBtnStats(selServerIndex);
            LJUIDataLoginServer info = LJUIDataLoginServer.Instance;

            int index = info.GetServerIndexById(selServerIndex);
            LJUIDataLoginMain data = LJUIDataLoginMain.Instance;
            if (data.selServerIndex != index)
            {
                data.selServerIndex = index;
            }

            SendMessage(ServerBtnClickEvent);
        }

        public override void Destroy()
        {
            // While isScaleDone is false, the destroy is only flagged through delayDestroy and
            // nothing is released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            selName = null;
            selState = null;
            // The three scroll lists are destroyed without null checks, so IntialValues must have
            // found them.
            serverInfoList.Destroy();
            teamList.Destroy();
            selServerList.Destroy();
            serverInfoList = null;
            selServerList = null;
            teamList = null;
            selBtn = null;
            ObjLJUITips = null; 
            serverInfoLabel = null;
            teamLabel = null;
            bgList.Clear();
            bgList2.Clear();
            bgColor.Clear();
            base.Destroy();
        }
        //点击确认切服
        private void SelectServerCallBack(System.Object obj)
        {
            // Any dialog result other than Ok ends the switch without sending an event.
            if (LJUIDataDialog.Instance.operate != OperateType.Ok)
            {
                return;
            }
            LJUIDataLoginMain data = LJUIDataLoginMain.Instance;
            // The chosen index is written to the login main data, and logged, only when it differs
            // from the stored one.
            if (data.selServerIndex != selServerIndex)
            {
                data.selServerIndex = selServerIndex;

                Debug.Log("Switch server idx=" + data.selServerIndex);
            }

            SendMessage(ServerBtnClickEvent);
        }
        #region 按钮数据状态改变

        private void CancelBtnStats(int indx)
        {
            // Shows the highlight at position indx and hides all the others. Null padding entries
            // are skipped, and -1 or an out-of-range value hides every highlight.
            for (int index = 0; index < bgList.Count; index++)
            {
                if (index != indx)
                {
                    if (bgList[index] != null)
                    {
                        bgList[index].SetVisible(false);
                    }
                    continue;
                }
                if (bgList[index] != null)
                {
                    bgList[index].SetVisible(true);
                }
            }
        }

        private void UpdateBtnStats(int indx)
        {
            // -1 hides every tab highlight and resets each tab label to white.
            if (indx == -1)
            {
                for (int i = 0; i < bgList2.Count; i++)
                {
                    if (bgList2[i] != null)
                    {
                        // bgColor is indexed alongside bgList2, since InitServerListUI adds to
                        // both together.
                        bgColor[i].SetColor(Color.white);
                        bgList2[i].SetVisible(false);
                    }
                }
            }
            else
            {
                // Maps the 1-based block number to its row, because the tabs were built in
                // reverse. With 3 tabs, block 3 gives a = 0 and block 1 gives a = 2. This holds
                // when bgList2 has exactly one entry per current tab.
                int a = bgList2.Count - indx;
                for (int i = 0; i < bgList2.Count; i++)
                {
                    if (i != a)
                    {
                        if (bgList2[i] != null)
                        {
                            bgColor[i].SetColor(Color.white);
                            bgList2[i].SetVisible(false);
                        }
                        continue;
                    }
                    if (bgList2[i] != null)
                    {
                        bgColor[i].SetColor(selButton);
                        bgList2[i].SetVisible(true);
                    }
                }
            }
        }
        #endregion

        private void OnSelectRecommendBtn(bool bSel)
        {
            // Without the recommend background image, the toggle does nothing.
            if (recommendBg == null)
            {
                return;
            }
            if (bSel == true)
            {
                recommendBg.Visible = true;
            }
            else
            {
                recommendBg.Visible = false;
            }
        }
    }
}
