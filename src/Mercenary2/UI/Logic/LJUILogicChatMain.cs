/*
 * Drives the main chat panel by routing panel events to handlers and filling the shared
 * LJUIDataChat object that the panel reads. Initial sends three data queries answered by
 * OnDataQueried, which stores each result by type and runs FillData only once game master config,
 * player data and VIP config are all held. It also registers OnDataChange for player data changes.
 * Button handlers turn user actions into operations sent through LJGame.Instance.SendMessage, such
 * as channel subscriptions, chat messages, report requests and opening the single chat panel.
 * OnDataChange merges subscription history and live messages into the world, alliance and private
 * lists, drops blacklisted senders, trims each list to maxNum and tells the panel which item to
 * refresh (0 world, 1 alliance, 2 private).
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 主聊天界面的逻辑类
    /// </summary>
    public class LJUILogicChatMain : LJUILogic
    {
        /// <summary>
        /// Cast from Panel once in Initial; every UI refresh in this class goes through it.
        /// </summary>
        private LJUIPanelChatMain chatMainPanel;
        /// <summary>
        /// Set from LJUIDataChat.Instance in Initial and used as the shared store that
        /// chatMainPanel.SetData receives.
        /// </summary>
        private LJUIDataChat dataChat;
        /// <summary>
        /// These three are filled by OnDataQueried; FillData dereferences them, so it is only
        /// called once all three are non-null.
        /// </summary>
        private LJDtGameMasterCfg gameMasterCfg;
        private LJDtPlayerMe playerMe;
        private LJDtVipCfg vipCfg;
        /// <summary>
        /// One-shot flags, one per channel, cleared the first time a subscribe reply for that
        /// channel arrives with no history; later empty replies for that channel then cause no
        /// SetItem call.
        /// </summary>
        private bool firstInitWorld = true;
        private bool firstInitAlliance = true;
        private bool firstInitPrivace = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">定义ID</param>
        /// <param name="panel">界面对象</param>
        public LJUILogicChatMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        protected override bool Initial()
        {
            // Setup happens only if the base initialization succeeds; otherwise false is returned
            // and no handler or callback is registered.
            if (base.Initial())
            {
                chatMainPanel = (LJUIPanelChatMain)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // Tab-change notifications raised through the shared chat data reach
                // OnChatPanelChangeTabCB; PanelDestory clears this delegate.
                LJUIDataChat.Instance.chatMainPanelChangeTabCallBack += OnChatPanelChangeTabCB;
                dataChat = LJUIDataChat.Instance;
                // All three queries reply to OnDataQueried, which tells the results apart by
                // runtime type, so filling does not depend on which reply comes first.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(
                        184,
                        OnDataQueried,
                        new LJDtQueryParam[] { new LJDtPlayerMe.QPChatInfo() }));
                
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(
                        1,
                        OnDataQueried,
                        new LJDtQueryParam[] { new LJData.QPAll() }));

                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(
                        30,
                        OnDataQueried,
                        new LJDtQueryParam[] { new LJData.QPAll() }));
                // OnDataChange receives the change notifications that carry subscribe replies,
                // incoming messages and blacklist replies; PanelDestory unregisters it.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
             new LJMsgDtAddChangeHandler(
                 184,
                 OnDataChange));

                return true;
            }

            return false;
        }
        /// <summary>
        /// 面板消息处理方法
        /// </summary>
        /// <param name="obj">接收的事件参数</param>
        private void OnPanelMsgHandler(Object obj)
        {
            // obj arrives as a boxed PanelBaseMessage; it is unboxed as int and cast back to the
            // enum, which works when the enum's underlying type is int.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                // String events are matched by name; a name that matches none of the branches
                // falls through and is ignored.
                string str = (string)obj;
                if (str.CompareTo("CloseBtnClickEvent") == 0)
                {
                    OnCloseBtnClick();
                }
                else if (str.CompareTo("SendMsgBtnClickEvent") == 0)
                {
                    OnSendMessageBtnClick();
                }
                else if (str.CompareTo("OnTabClickEvent") == 0)
                {
                    OnTabBtnClick();
                }
                else if (str.CompareTo("HeroIconBtnClickEvent") == 0)
                {
                    OnUserIconBtnClick();
                }
                else if (str.CompareTo("OnShareBtnClickEvent") == 0)
                {
                    OnShareBtnClick();
                }
                else if (str.CompareTo("OnSubscribeChannel") == 0)
                {
                    OnSubscribeChannel();
                }
            }
        }

        /// <summary>
        /// 界面消息处理
        /// </summary>
        /// <param name="message">界面消息</param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            // On hide, subscribing to channel None with the current history time is sent to the
            // data layer and the private-channel flag is reset. The main UI is shown unless the
            // chat was opened from the maze. inMaze is then reset, so the next hide shows the main
            // UI unless it is set again.
            if (LJUIDefine.PanelBaseMessage.PanelHide == message)
            {
                LJDtPlayerMe.OPSubscribeChannel opSubscribeChannel = new LJDtPlayerMe.OPSubscribeChannel();
                opSubscribeChannel.Channel = LJChatChannelTypeEnum.None;
                opSubscribeChannel.HistoryTime = LJUIDataChat.Instance.GetHistoryTime();
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, opSubscribeChannel));
                LJUIDataChat.Instance.inPrivaceChannel = false;
                if (!LJUIDataChat.Instance.inMaze)
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false, false, false, null);
                }
                LJUIDataChat.Instance.inMaze = false;
            }
            else if (LJUIDefine.PanelBaseMessage.PanelDestory == message)
            {
                // Assigning null removes every subscriber of the shared delegate, not only this
                // class's handler.
                LJUIDataChat.Instance.chatMainPanelChangeTabCallBack = null;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            }
        }
        /// <summary>
        /// Callback for the query sent by OnSubscribeChannel. It copies level, alliance and
        /// world-chat usage into dataChat and recomputes free world sends as the VIP tab's
        /// WorldChatFreeNum minus used sends. For example, 10 free and 3 used gives 7. If vipCfg is
        /// not loaded yet or the VIP level has no tab, the previous VipLevelChatNum and
        /// worldChatFreeNum are kept.
        /// </summary>
        private void QuryPlayerme(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;

                dataChat.userLevel = playerMe.Level;
                dataChat.allianceId = playerMe.AllianceId;
                dataChat.allianceName = playerMe.AllianceName;
                dataChat.worldChatUseNum = playerMe.WorldChatTimes;
                 if (vipCfg != null)
                 {
                     LJDtVipTab tab = vipCfg.GetTab((int)playerMe.VipLevel) as LJDtVipTab;
                     if (tab != null)
                     {
                         dataChat.VipLevelChatNum = (int)(tab.WorldChatFreeNum);
                         dataChat.worldChatFreeNum = (int)(dataChat.VipLevelChatNum - dataChat.worldChatUseNum);

                     }
                 }
                // The panel is refreshed even when the VIP values could not be recomputed.
                chatMainPanel.SetData(LJUIDataChat.Instance);
            }
        }
        private void OnDataQuery(LJData data)
        {
        }
        /// <summary>
        /// 数据查询处理
        /// </summary>
        /// <param name="data">数据</param>
        private void OnDataQueried(LJData data)
        {
            // One callback serves all three queries; a result of any other type changes nothing
            // but still triggers the readiness check.
            if (data is LJDtGameMasterCfg)
            {
                gameMasterCfg = data as LJDtGameMasterCfg;
            }
            else if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;

            }
             else if (data is LJDtVipCfg)
            {
                    vipCfg = data as LJDtVipCfg;
                }
              
            // Replies that arrive after all three are held call FillData again, which overwrites
            // the same fields.
            if (gameMasterCfg != null && playerMe != null && vipCfg != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// 数据填充
        /// </summary>
        private void FillData()
        {

            // Reads row 0 of the game master config. WorldChatCost is split on '|': part 0 is the
            // money type and part 1 the amount, both parsed as byte. For example, "2|50" gives
            // type 2 and cost 50. The string needs at least two parts.
            LJDtGameMasterTab gameMasterCfgTab = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;

            dataChat.maxNum = gameMasterCfgTab.ChatNum;
            dataChat.blacklistNumber = gameMasterCfgTab.BlacklistNumber;
            dataChat.OtherChannelCD = gameMasterCfgTab.OtherChannelCD;
            string[] costs = gameMasterCfgTab.WorldChatCost.Split('|');
            dataChat.wordChatCost = LJStringConverter.StringToValue<byte>(costs[1]);
            dataChat.worldChatCostType = (LJMoneyTypeEnum)LJStringConverter.StringToValue<byte>(costs[0]);
            dataChat.worldChatCd = gameMasterCfgTab.WorldChatCd;
            dataChat.worldChatLevel = gameMasterCfgTab.WorldChatLevel;

            dataChat.BlackList = playerMe.BlackList;

            dataChat.worldChatUseNum = playerMe.WorldChatTimes;
            // FillData does not read the VIP config itself; it reuses VipLevelChatNum as last set
            // by QuryPlayerme, so before that callback runs the value is whatever LJUIDataChat
            // already held.
            dataChat.worldChatFreeNum = (int)(dataChat.VipLevelChatNum - dataChat.worldChatUseNum);

            // userId is how OnDataChange recognises the player's own world messages and how
            // CheckAndFindTargetInfo skips the player's own entries.
            dataChat.userId = playerMe.CharId;

            chatMainPanel.SetData(LJUIDataChat.Instance);

        }

        /// <summary>
        /// 数据修改回调
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="changeParams">修改参数</param>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Only player data changes are handled. Each parameter in the batch is checked on its
            // own, so one notification can carry several kinds of change.
            if (data is LJDtPlayerMe)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPSubscribeChannelRes)
                    {
                        LJDtPlayerMe.OPSubscribeChannelRes opSubscribeChannelRes = param as LJDtPlayerMe.OPSubscribeChannelRes;

                        // With history present, playerMe.Channel decides which list receives the
                        // history, while the reply's Res.Channel decides which panel item is
                        // refreshed.
                        if (playerMe.HistoryMessage != null && playerMe.HistoryMessage.Count != 0)
                        {
                            dataChat.Channel = playerMe.Channel;
                            dataChat.listCount = playerMe.HistoryMessage.Count;
                            if (dataChat.Channel == LJChatChannelTypeEnum.World)
                            {
                                foreach (LJChatSendMessageNotifyProtocol msg in playerMe.HistoryMessage)
                                {
                                    // Each history message whose sender CharId is in the blacklist
                                    // is skipped.
                                    if (!dataChat.BlackList.Exists(mId => mId.CharId.Equals(msg.Sender.CharId)))
                                    {
                                        dataChat.worldChatList.Add(msg);
                                    }
                                }
                                // After world history is merged, the world channel widget is
                                // refreshed.
                                chatMainPanel.setWorldChannelGlobalWidget();
                            }
                            else if (dataChat.Channel == LJChatChannelTypeEnum.Alliance)
                            {
                                foreach (LJChatSendMessageNotifyProtocol msg in playerMe.HistoryMessage)
                                {
                                    if (!dataChat.BlackList.Exists(mId => mId.CharId.Equals(msg.Sender.CharId)))
                                    {
                                        dataChat.allianceChatList.Add(msg);
                                    }
                                }
                            }
                            else if (dataChat.Channel == LJChatChannelTypeEnum.Privacy)
                            {
                                foreach (LJChatSendMessageNotifyProtocol msg in playerMe.HistoryMessage)
                                {
                                    if (!dataChat.BlackList.Exists(mId => mId.CharId.Equals(msg.Sender.CharId)))
                                    {
                                        dataChat.privateChatList.Add(msg);
                                    }
                                }
                                // The current history time is stored as a string in player
                                // settings as the last time private chat was viewed.
                                LJPlayerSetting.Instance.LastViewPrivateTime = LJUIDataChat.Instance.GetHistoryTime().ToString();
                                chatMainPanel.setPrivateChannelGlobalWidget();
                            }
                            //超过存储的最大值时移除最早的消息
                            while (dataChat.privateChatList.Count > LJUIDataChat.Instance.maxNum)
                            {
                                // All three lists are trimmed here whatever channel received
                                // history, dropping the oldest entry at index 0 until the count is
                                // maxNum. For example, maxNum 50 and 53 entries removes the first
                                // three.
                                dataChat.privateChatList.RemoveAt(0);
                            }
                            while (dataChat.allianceChatList.Count > LJUIDataChat.Instance.maxNum)
                            {
                                dataChat.allianceChatList.RemoveAt(0);
                            }
                            while (dataChat.worldChatList.Count > LJUIDataChat.Instance.maxNum)
                            {
                                dataChat.worldChatList.RemoveAt(0);
                            }
                            // Item indices passed to SetItem: 0 for World, 1 for Alliance, 2 for
                            // Privacy.
                            if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.World)
                            {
                                chatMainPanel.SetItem(0);
                            }

                            if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Alliance)
                            {
                                chatMainPanel.SetItem(1);
                            }

                            if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Privacy)
                            {
                                chatMainPanel.SetItem(2);
                            }
                        }
                        else
                        {
                            // With empty history, only the first reply for each channel refreshes
                            // that channel's item; the flag is cleared so later empty replies for
                            // it do nothing here.
                            if (firstInitWorld && opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.World)
                            {
                                firstInitWorld = false;
                                while (dataChat.privateChatList.Count > LJUIDataChat.Instance.maxNum)
                                {
                                    dataChat.privateChatList.RemoveAt(0);
                                }
                                if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.World)
                                {
                                    chatMainPanel.SetItem(0);
                                }
                            }
                            if (firstInitAlliance && opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Alliance)
                            {
                                firstInitAlliance = false;
                                while (dataChat.allianceChatList.Count > LJUIDataChat.Instance.maxNum)
                                {
                                    dataChat.allianceChatList.RemoveAt(0);
                                }
                                if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Alliance)
                                {
                                    chatMainPanel.SetItem(1);
                                }
                            }
                            if (firstInitPrivace && opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Privacy)
                            {
                                firstInitPrivace = false;
                                while (dataChat.worldChatList.Count > LJUIDataChat.Instance.maxNum)
                                {
                                    dataChat.worldChatList.RemoveAt(0);
                                }
                                if (opSubscribeChannelRes.Res.Channel == LJChatChannelTypeEnum.Privacy)
                                {
                                    chatMainPanel.SetItem(2);
                                }
                            }
                        }
                        // Clearing the history after processing means the same messages are not
                        // merged again by a later reply, unless the data layer sets the history
                        // anew.
                        playerMe.HistoryMessage = null;
                    }
                    else if (param is LJDtPlayerMe.OPChatSendMessageNotify)
                    {
                        // A live message's fields are held on playerMe itself, so each accepted
                        // message is copied field by field into a new protocol object before being
                        // stored. A blacklisted sender fails every branch and the message is
                        // dropped.
                        if (playerMe.MessageChannel == LJChatChannelTypeEnum.World
                            && !dataChat.BlackList.Exists(mId => mId.CharId.Equals(playerMe.Sender.CharId)))
                        {
                            
                                
                                    LJChatSendMessageNotifyProtocol worldProtocol = new LJChatSendMessageNotifyProtocol();
                                    worldProtocol.Param = playerMe.Param;
                                    worldProtocol.Channel = playerMe.MessageChannel;
                                    worldProtocol.Content = playerMe.Content;
                                    worldProtocol.TargetContent = playerMe.TargetContent;
                                    worldProtocol.Sender = playerMe.Sender;
                                    // For the player's own world message, one free send is
                                    // consumed if any remain, for example free 2 and used 5 become
                                    // 1 and 6. The used count is written back to
                                    // playerMe.WorldChatTimes, oldWorldTime is set to the server
                                    // time, and the world widget is refreshed.
                                    if (worldProtocol.Sender.CharId.Equals(dataChat.userId))
                                    {
                                        if (dataChat.worldChatFreeNum > 0)
                                        {
                                            dataChat.worldChatFreeNum--;
                                            dataChat.worldChatUseNum++;
                                            playerMe.WorldChatTimes = dataChat.worldChatUseNum;
                                        }
                                        dataChat.oldWorldTime = LJTime.ServerTime;
                                        chatMainPanel.setWorldChannelGlobalWidget();
                                    }
                                    worldProtocol.SendTime = playerMe.SendTime;
                                    worldProtocol.TargetInfo = playerMe.TargetInfo;
                                    dataChat.worldChatList.Add(worldProtocol);
                                    // The list is trimmed from the front so it holds at most
                                    // maxNum entries after each append.
                                    while (dataChat.worldChatList.Count > LJUIDataChat.Instance.maxNum)
                                    {
                                        dataChat.worldChatList.RemoveAt(0);
                                    }
                                    chatMainPanel.SetItem(0);
                                
                        }
                        else if (playerMe.MessageChannel == LJChatChannelTypeEnum.Alliance
                            && !dataChat.BlackList.Exists(mId => mId.CharId.Equals(playerMe.Sender.CharId)))
                        {
                            
                                LJChatSendMessageNotifyProtocol allianceProtocol = new LJChatSendMessageNotifyProtocol();
                                allianceProtocol.Param = playerMe.Param;
                                allianceProtocol.Channel = playerMe.MessageChannel;
                                allianceProtocol.Content = playerMe.Content;
                                allianceProtocol.Sender = playerMe.Sender;
                                allianceProtocol.SendTime = playerMe.SendTime;
                                allianceProtocol.TargetInfo = playerMe.TargetInfo;
                                allianceProtocol.TargetContent = playerMe.TargetContent;
                                dataChat.allianceChatList.Add(allianceProtocol);
                                while (dataChat.allianceChatList.Count > LJUIDataChat.Instance.maxNum)
                                {
                                    dataChat.allianceChatList.RemoveAt(0);
                                }
                                chatMainPanel.SetItem(1);
                            
                        }
                        else if (playerMe.MessageChannel == LJChatChannelTypeEnum.Privacy
                            && !dataChat.BlackList.Exists(mId => mId.CharId.Equals(playerMe.Sender.CharId)))
                        {
                            
                                LJChatSendMessageNotifyProtocol privateProtocol = new LJChatSendMessageNotifyProtocol();
                                privateProtocol.Param = playerMe.Param;
                                privateProtocol.Channel = playerMe.MessageChannel;
                                privateProtocol.Content = playerMe.Content;
                                privateProtocol.Sender = playerMe.Sender;
                                privateProtocol.SendTime = playerMe.SendTime;
                                privateProtocol.TargetInfo = playerMe.TargetInfo;
                                privateProtocol.TargetContent = playerMe.TargetContent;
                                dataChat.privateChatList.Add(privateProtocol);
                                while (dataChat.privateChatList.Count > LJUIDataChat.Instance.maxNum)
                                {
                                    dataChat.privateChatList.RemoveAt(0);
                                }
                                chatMainPanel.SetItem(2);
                            
                        }
                    }
                    else if (param is LJDtPlayerMe.OPAddBlackListRes && dataChat.touchTargetInfo != null)
                    {
                        // touchTargetInfo is the player picked by CheckAndFindTargetInfo; if
                        // closing the panel has nulled it before this reply arrives, the reply
                        // is skipped.
                        dataChat.BlackList.Add(dataChat.touchTargetInfo);

                        // Each list is scanned from its end, so RemoveAt(i) never shifts an entry
                        // not yet visited. For example, matches at 1 and 3 in a five-entry list
                        // are removed as 3 and then 1. flag records whether any entry was removed,
                        // so only changed lists are refreshed, and it is reset before the next
                        // list.
                        int count = dataChat.worldChatList.Count - 1;
                        bool flag = false;
                        for (int i = count; i >= 0; i--)
                        {
                            if (dataChat.worldChatList[i].Sender.CharId.Equals(dataChat.touchTargetInfo.CharId))
                            {
                                dataChat.worldChatList.RemoveAt(i);
                                flag=true;
                                
                            }
                        }
                        if (flag)
                        {
                            chatMainPanel.SetItem(0);
                            flag = false;
                        }
                        count = dataChat.allianceChatList.Count - 1;
                        for (int i = count; i >= 0; i--)
                        {
                            if (dataChat.allianceChatList[i].Sender.CharId.Equals(dataChat.touchTargetInfo.CharId))
                            {flag=true;
                                dataChat.allianceChatList.RemoveAt(i);
                            }
                        }
                        if (flag)
                        {
                            chatMainPanel.SetItem(1);
                            flag = false;
                        }
                        count = dataChat.privateChatList.Count - 1;
                        for (int i = count; i >= 0; i--)
                        {
                            if (dataChat.privateChatList[i].Sender.CharId.Equals(dataChat.touchTargetInfo.CharId))
                            {
                                flag=true;
                                dataChat.privateChatList.RemoveAt(i);
                            }
                        }
                        if (flag)
                        {
                            chatMainPanel.SetItem(2);
                            
                        }
                    }
                    else if (!dataChat.blackListPanelInit && param is LJDtPlayerMe.OPRemoveBlackListRes)
                    {dataChat.BlackList.RemoveAt(dataChat.blackListTouchIndex);}
                }
            }
           
        }

        /// <summary>
        /// 关闭按钮点击事件
        /// </summary>
        private void OnCloseBtnClick()
        {
            // Asks the UI layer to hide the chat panel and forgets the selected player.
            LJGame.Instance.SendMessage(this, MsgTarget.UI,
                new LJMsgUIHide(LJUIGlobal.IdUIChatMain));
            dataChat.touchTargetInfo = null;
        }

        /// <summary>
        /// 发送按钮点击事件
        /// </summary>
        private void OnSendMessageBtnClick()
        {
            // tabIndex 0 is world, 1 alliance, 2 private. World chat needs at least
            // worldChatLevel; otherwise error 37 shows the required level and nothing is sent.
            if (dataChat.tabIndex == 0)
            {

                if (playerMe.Level < dataChat.worldChatLevel)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(37, dataChat.worldChatLevel.ToString());
                    return;
                }
                
                    // Sends at once when free sends remain or when VipLevelChatNum is negative.
                    // Otherwise a confirmation dialog shows wordChatCost, and
                    // OnCallBackDialogBuyChatTime sends the message when OK is chosen.
                    if (dataChat.worldChatFreeNum > 0 || dataChat.VipLevelChatNum<0)
                    {
                        SendWordlMessage();
                    }
                    else
                    {
                        LJUIUtils.Instance.ShowUIDialog(
                            LJUIUtils.Instance.GetString("needBuyChatTimes", dataChat.wordChatCost.ToString()),
                            LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                            DialogStyle.OK_CLOSE,
                            OnCallBackDialogBuyChatTime);
                    }
               
            }
            else if (dataChat.tabIndex == 1)
            {
                // Alliance messages use the same operation as world messages, and nothing in the
                // operation names the channel.
                SendWordlMessage();
            }
            else if (dataChat.tabIndex == 2)
            {
                SendPrivateMessage();
            }
        }
        /// <summary>
        /// 弹出窗回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogBuyChatTime(object obj)
        {
            // The choice is read from the shared dialog data, not from obj; only OK sends the
            // message.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                SendWordlMessage();
            }
        }
        /// <summary>
        /// 发送世界消息和联盟消息
        /// </summary>
        private void SendWordlMessage()
        {
            bool isInfo = false;
            LJDtPlayerMe.OPChatSendMessage opChatSendMessage = new LJDtPlayerMe.OPChatSendMessage();
            // Content passes through ReplaceBadWord before it is placed in the operation.
            opChatSendMessage.Content = LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(dataChat.Content,out isInfo);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, opChatSendMessage));
        }
        /// <summary>
        /// 发送私聊消息
        /// </summary>
        private void SendPrivateMessage()
        {
            bool isInfo;
            LJDtPlayerMe.OPChatSendMessage opChatSendMessage = new LJDtPlayerMe.OPChatSendMessage();
            opChatSendMessage.Content = LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(dataChat.Content, out isInfo);
            // chatTargetInfo must be set before sending on the private tab, because its CharId and
            // CharName address the message.
            opChatSendMessage.PrivacyCharId = dataChat.chatTargetInfo.CharId;
            opChatSendMessage.PrivacyCharName = dataChat.chatTargetInfo.CharName;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, opChatSendMessage));
        }
        /// <summary>
        /// Tab按钮点击事件
        /// </summary>
        private void OnTabBtnClick()
        {
            
            // Only a real tab change subscribes. The channel is the tab index plus one cast to the
            // enum, so tab 2 gives value 3.
            if (dataChat.oldTabIndex != dataChat.tabIndex)
            {
                    LJDtPlayerMe.OPSubscribeChannel channel = new LJDtPlayerMe.OPSubscribeChannel();
                    channel.Channel = (LJChatChannelTypeEnum)(dataChat.tabIndex + 1);
                    channel.HistoryTime = LJUIDataChat.Instance.GetHistoryTime();
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, channel));
                    // oldTabIndex is updated here, so a repeated click on the same tab sends
                    // nothing.
                    dataChat.oldTabIndex = dataChat.tabIndex;
                    chatMainPanel.ChangeTab(dataChat.tabIndex);
           
            }
        }
       
        /// <summary>
        /// Refreshes the player's chat info through QuryPlayerme, resets both tab indices to 0 and
        /// subscribes to the world channel. Keeping oldTabIndex equal to 0 means a later click on
        /// tab 0 does not subscribe again.
        /// </summary>
        private void OnSubscribeChannel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                   new LJMsgDtQuery(
                       184,
                       QuryPlayerme,
                       new LJDtQueryParam[] { new LJDtPlayerMe.QPChatInfo() }));
            dataChat.oldTabIndex = dataChat.tabIndex = 0;
                LJDtPlayerMe.OPSubscribeChannel channel = new LJDtPlayerMe.OPSubscribeChannel();
                channel.Channel = LJChatChannelTypeEnum.World;
                channel.HistoryTime = LJUIDataChat.Instance.GetHistoryTime();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, channel));
           
        }
        /// <summary>
        /// 玩家头像按钮点击
        /// </summary>
        private void OnUserIconBtnClick()
        {
            // The single chat panel opens only when CheckAndFindTargetInfo found another player,
            // and it opens with the modal and auto-close flags set.
            if (CheckAndFindTargetInfo())
            {
                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                msgArg.IsModel = true;
                msgArg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI,
                    new LJMsgUIShow(LJUIGlobal.IdUISingleChat, msgArg));
            }
        }
        /// <summary>
        /// 分享按钮点击事件
        /// </summary>
        private void OnShareBtnClick()
        {
            // OpenFromChat is set before the report is requested, so the fight report view can
            // tell it was opened from chat; WarIdToShow names the report.
            LJUIDataResourceFight.Instance.OpenFromChat = true;
            LJDtPlayerMe.OPReportGet reportGet = new LJDtPlayerMe.OPReportGet();
            reportGet.ReportId = dataChat.WarIdToShow;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, reportGet));
        }
        /// <summary>
        /// 在世界和联盟聊天记录中找聊天对象信息
        /// </summary>
        /// <returns></returns>
        private bool CheckAndFindTargetInfo()
        {
            // chatTarget has the form item name, '|', sender CharId. The item name picks the list
            // to search, for example "LJUIItemAllianceRight|..." searches the alliance list. An
            // unknown name leaves tempList null and the method returns false. The loop keeps the
            // last matching sender and never selects the player's own CharId.
            string[] tabWNameAndIndex = dataChat.chatTarget.Split('|');
            List<LJChatSendMessageNotifyProtocol> tempList = null;
            if (tabWNameAndIndex[0].Equals("LJUIItemWorld") || tabWNameAndIndex[0].Equals("LJUIItemWorldRight") || tabWNameAndIndex[0].Equals("LJUIItemBattleWorld") || tabWNameAndIndex[0].Equals("LJUIItemBattleWorldRight"))
            {
                tempList = dataChat.worldChatList;
            }
            else if (tabWNameAndIndex[0].Equals("LJUIItemAlliance") || tabWNameAndIndex[0].Equals("LJUIItemAllianceRight") || tabWNameAndIndex[0].Equals("LJUIItemBattleAlliance") || tabWNameAndIndex[0].Equals("LJUIItemBattleAllianceRight"))
            {
                tempList = dataChat.allianceChatList;
            }
            else if (tabWNameAndIndex[0].Equals("LJUIItemPrivate") || tabWNameAndIndex[0].Equals("LJUIItemPrivateRight") || tabWNameAndIndex[0].Equals("LJUIItemBattlePrivate") || tabWNameAndIndex[0].Equals("LJUIItemBattlePrivateRight"))
            {
                tempList = dataChat.privateChatList;
            }
            dataChat.touchTargetInfo = null;
            if (tempList != null)
            {
                foreach (LJChatSendMessageNotifyProtocol msg in tempList)
                {

                    if (msg.Sender.CharId.Equals(tabWNameAndIndex[1]) && !msg.Sender.CharId.Equals(dataChat.userId))
                    {
                        dataChat.touchTargetInfo = msg.Sender;
                    }
                }
            }
            if (dataChat.touchTargetInfo != null)
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// 切换Tab 回调函数
        /// </summary>
        private void OnChatPanelChangeTabCB(object obj)
        {
            // changedTab equal to -1 means no pending tab change; otherwise the private widget is
            // refreshed and a tab click is simulated with a null argument.
            if (dataChat.changedTab == -1)
            {
                return;
            }
            chatMainPanel.setPrivateChannelGlobalWidget();
            chatMainPanel.OnTabClick(null);

        }
    }
}
