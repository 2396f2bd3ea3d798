/*
 * Drives a three-channel chat panel for world, alliance and private chat. The panel runs its own
 * chat-server login, lays out message rows in scroll lists and forwards user actions as named
 * messages. IntialValues finds every widget, moves the alliance and private scroll panels off to
 * the side and starts a connect query; its callbacks chain into a character login and then a
 * channel subscription. SetData and OnTabClick fill the header widgets, while SetItem rebuilds one
 * channel's rows from dataChat. For each message it picks a plain or battle-report template and a
 * left or right variant, then stacks the rows by their measured heights. OnUpdate holds back row
 * rebuilding and closing until the panel's Animation stops, and keeps the world-channel cooldown
 * countdown current from nowTime, which a timer refreshes. Destroy releases the row wrappers and,
 * if the chat login succeeded, sends a disconnect query.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Chat state goes in and out through the LJUIDataChat singleton (tabIndex, Content,
    /// chatTarget, WarIdToShow), and user actions are reported through SendMessage with the names
    /// declared below.
    /// </summary>
    public class LJUIPanelChatMain : LJUIPanel
    {
        /// <summary>
        /// These names are passed to SendMessage for listeners to react to. A listener sees the
        /// string value, not the constant's name, so OnUserIconBtnClickEvent arrives as
        /// "HeroIconBtnClickEvent".
        /// </summary>
        public const string OnTabClickEvent = "OnTabClickEvent";
		public const string SendMsgBtnClickEvent = "SendMsgBtnClickEvent";
        public const string OnUserIconBtnClickEvent = "HeroIconBtnClickEvent";
        public const string OnShareBtnClickEvent = "OnShareBtnClickEvent";
        public const string OnSubscribeChannel = "OnSubscribeChannel";

        /// <summary>
        /// Holds the wrappers FindWidget builds for plain rows. Entries whose row object has been
        /// destroyed are pruned the next time a wrapper is added, and Destroy releases the rest.
        /// </summary>
        private List<Widget> widgetListDate;
        /// <summary>
        /// Holds the wrappers FindRepoetWidget builds for battle-report rows, pruned and released
        /// the same way.
        /// </summary>
        private List<RepoetWidget> repoetwidgetListDate;

        /// <summary>
        /// Caches the child widgets of one plain chat row, so SetChatUIDate and SetChatContentUI
        /// can fill and lay out the row without repeated lookups.
        /// </summary>
        private class Widget
        {
            /// <summary>
            /// The row's own Transform, found by name. Once it is destroyed, the wrapper counts as
            /// stale and is pruned in FindWidget or FindRepoetWidget.
            /// </summary>
            public Transform trsTab;
            public LJUIButton btnIcon;
            public LJUIImage imgQuality;
            public LJUIImage imgIcon;
            public LJUILabel labelLevel;
            public LJUILabel labelTime;
            public Transform trsMessageTab;
            public Transform trsSenderName;
            public LJUILabel labelName;
            public LJUILabel labelChat;
            public LJUIImage ImgChatBg;
            public LJUILabel labelTrans;
            /// <summary>
            /// Destroys the three image widgets it holds and drops every other reference. The row's
            /// Transform itself is not destroyed here.
            /// </summary>
            public void Release()
            {
                trsTab = null;
                btnIcon = null;
                if (imgQuality != null)
                {
                    imgQuality.Destroy();
                    imgQuality = null;
                }
                if (imgIcon != null)
                {
                    imgIcon.Destroy();
                    imgIcon = null;
                }
                labelLevel = null;
                labelTime = null;
                trsMessageTab = null;
                trsSenderName = null;
                labelName = null;
                labelChat = null;
                labelTrans = null;
                if (ImgChatBg != null)
                {
                    ImgChatBg.Destroy();
                    ImgChatBg = null;
                }
            }
        }

        /// <summary>
        /// Adds the report-only widgets: two report labels, and a share button with its image.
        /// </summary>
        private class RepoetWidget : Widget
        {
            public LJUILabel labelRepoet1;
            public LJUILabel labelRepoet2;
            public LJUIButton btnShare;
            public LJUIImage ImgShare;
            /// <summary>
            /// Hides Widget.Release rather than overriding it, so this version runs only when
            /// called through a RepoetWidget reference, as Destroy does via repoetwidgetListDate.
            /// Calling Release on a Widget-typed reference would run only the base part.
            /// </summary>
            public new void Release()
            {
                base.Release();
                labelRepoet1 = null;
                labelRepoet1 = null;
                btnShare = null;
                if (ImgShare != null)
                {
                    ImgShare.Destroy();
                    ImgShare = null;
                }
            }
        }

        /// <summary>
        /// Handle of the repeating timer started in SetData, or -1 when none has been started.
        /// SetData cancels the old handle first, so only one timer updates nowTime.
        /// </summary>
        private int cdTimer = -1;

        /// <summary>
        /// Server time as of the last SetData call or freshTime tick. The cooldown checks in
        /// OnSendBtnClick and the countdown in OnUpdate compare against this value, not against a
        /// live clock read.
        /// </summary>
        private DateTime nowTime;
        /// <summary>
        /// Last successful alliance and private send times, kept by this panel. The world channel's
        /// last send time lives in dataChat instead.
        /// </summary>
        private DateTime oldAllianceTime;
        private DateTime oldPrivateTime;
        /// <summary>
        /// Local position of the world scroll panel at setup, used as the on-screen spot. ChangeTab
        /// moves the chosen channel's panel here and moves the other two 1000 units to the left of
        /// it.
        /// </summary>
        private Vector3 panelLocation;

        private bool worldScrollInit = false;
        private bool privateScrollInit = false;
        private bool allianceScrollInit = false;

        /// <summary>
        /// SetItem sets these when it is called while the panel animation plays; after a Show,
        /// OnUpdate rebuilds the flagged channels once the animation stops. They are cleared only
        /// in Destroy, so a flagged channel is rebuilt again on each later Show.
        /// </summary>
        public bool isShowWorldData = false;
        public bool isShowAllianceData = false;
        public bool isShowWPrivaceData = false;

        private LJUIDataChat dataChat;
        private LJUIButton closeBtn;
        /// <summary>
        /// closePanel is set by OnCloseBtnClick and consumed by OnUpdate once the close animation
        /// has finished. openPanel is set by Show and consumed the same way, to replay SetItem
        /// calls that were held back.
        /// </summary>
        private bool closePanel;
        private bool openPanel;
        private Animation animation;
        private LJUITab tab;
        private LJUIButton btnSend;
        private LJUIScrollist scrollListWorld;
        private Transform trsScrollPanelWorld;
        private Transform trsLJScrollPanelWorld;
        private UIPanel scrollPanelWorld;
        private LJUIScrollist scrollListAlliance;
        private Transform trsScrollPanelAlliance;
        private Transform trsLJScrollPanelAlliance;
        private UIPanel scrollPanelAlliance;
        private LJUIScrollist scrollListPrivate;
        private Transform trsScrollPanelPrivate;
        private Transform trsLJScrollPanelPrivate;
        private UIPanel scrollPanelPrivate;
        private LJUILabel labelDiamond;
        private LJUIInput inputAccountWorld;
        private LJUIInput inputAccountAlliance;
        private LJUIInput inputAccountPrivate;
        private LJUIImage imgDiamond;
        private LJUILabel labelFreeTime;
        private LJUILabel labelOtherName;
        private GameObject imgPrivaceChatNotice;

        /// <summary>
        /// True while no chat-server character login has succeeded for this panel.
        /// OnConnectCallBack clears it, and Destroy checks it to decide whether to send a
        /// disconnect query.
        /// </summary>
        bool DisConnect = true;
        public LJUIPanelChatMain(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Must run before any other method here, because every handler uses the widgets and the
        /// dataChat reference set up in this method.
        /// </summary>
        override public void IntialValues()
        {
            this.widgetListDate = new List<Widget>();
            this.repoetwidgetListDate = new List<RepoetWidget>();
            // Clicking this button plays the closing animation and hides the panel.
            closeBtn = this.FindWidget<LJUIButton>("LJUIButtonChatOpen");
            closeBtn.AddMsgHandler(OnCloseBtnClick);

            // SetItem and OnUpdate check this Animation: while it plays, row rebuilding and the
            // close message are postponed.
            animation = FindChild("LJUIChat").gameObject.animation;

			this.tab = this.FindWidget<LJUITab>("LJUITab");
            this.tab.AddMsgHandler(OnTabClick);
            this.tab.SelectTab(0);
			
            scrollListWorld = FindWidget<LJUIScrollist>("LJUIScrollPanelWorld");
            scrollListAlliance = FindWidget<LJUIScrollist>("LJUIScrollPanelAlliance");
            scrollListPrivate = FindWidget<LJUIScrollist>("LJUIScrollPanelPrivate");

			this.labelDiamond = this.FindWidget<LJUILabel>("LJUILabelDiamond");
            this.inputAccountWorld = this.FindWidget<LJUIInput>("LJUIInputAccountWorld");
            this.inputAccountAlliance = this.FindWidget<LJUIInput>("LJUIInputAccountAlliance");
            // Only the world input starts visible, matching tab 0 selected above. OnTabClick
            // toggles the three inputs as the tab changes.
            this.inputAccountAlliance.Visible = false;
            this.inputAccountPrivate = this.FindWidget<LJUIInput>("LJUIInputAccountPrivate");
            this.inputAccountPrivate.Visible = false;

            this.btnSend = this.FindWidget<LJUIButton>("LJUIButtonSell");
            this.btnSend.AddMsgHandler(OnSendBtnClick);

            // Each channel has two objects: a plain ScrollPanel whose UIPanel SetData refreshes,
            // and an LJUIScrollPanel object that ChangeTab moves on and off screen.
            trsScrollPanelWorld = FindChild("ScrollPanelWorld");
            trsLJScrollPanelWorld = FindChild("LJUIScrollPanelWorld");
            scrollPanelWorld = this.trsScrollPanelWorld.GetComponent<UIPanel>();

            trsScrollPanelAlliance = FindChild("ScrollPanelAlliance");
            trsLJScrollPanelAlliance = FindChild("LJUIScrollPanelAlliance");
            scrollPanelAlliance = this.trsScrollPanelAlliance.GetComponent<UIPanel>();

            trsScrollPanelPrivate = FindChild("ScrollPanelPrivate");
            trsLJScrollPanelPrivate = FindChild("LJUIScrollPanelPrivate");
            scrollPanelPrivate = this.trsScrollPanelPrivate.GetComponent<UIPanel>();

            imgDiamond = FindWidget<LJUIImage>("LJUIImageDiamond");
            imgDiamond.SetVisible(false);
            labelFreeTime = FindWidget<LJUILabel>("LJUILabelEquipSell");
            labelOtherName = FindWidget<LJUILabel>("LJUILabelOtherName");
            // The private-chat notice dot is looked up under the toggle named "3LJUIToggle". Show,
            // SetItem and ChangeTab switch it according to the HasNewChat notice state.
            imgPrivaceChatNotice = FindChild("LJUIImageNotice", FindChild("3LJUIToggle").transform, false).gameObject;
            dataChat = LJUIDataChat.Instance;

            // Starting both times far in the past makes the first alliance and first private sends
            // pass the cooldown check in OnSendBtnClick.
            oldPrivateTime = oldAllianceTime = new DateTime(1990, 10, 14);

            // Only the world panel stays at its layout position at start. The other two are moved
            // 1000 units left, so one channel is visible at a time.
            panelLocation = this.trsLJScrollPanelWorld.localPosition;
            trsLJScrollPanelAlliance.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
            trsLJScrollPanelPrivate.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);

            // Each scroll list is given its four row templates with a count of zero: plain and
            // battle-report, each in a left and a "Right" variant. SetItem later appends rows by
            // these template names.
            this.scrollListWorld.CreateItems(0, "LJUIItemWorld");
            this.scrollListAlliance.CreateItems(0, "LJUIItemAlliance");
            this.scrollListPrivate.CreateItems(0, "LJUIItemPrivate");

            this.scrollListWorld.CreateItems(0, "LJUIItemWorldRight");
            this.scrollListAlliance.CreateItems(0, "LJUIItemAllianceRight");
            this.scrollListPrivate.CreateItems(0, "LJUIItemPrivateRight");

            this.scrollListWorld.CreateItems(0, "LJUIItemBattleWorld");
            this.scrollListAlliance.CreateItems(0, "LJUIItemBattleAlliance");
            this.scrollListPrivate.CreateItems(0, "LJUIItemBattlePrivate");

            this.scrollListWorld.CreateItems(0, "LJUIItemBattleWorldRight");
            this.scrollListAlliance.CreateItems(0, "LJUIItemBattleAllianceRight");
            this.scrollListPrivate.CreateItems(0, "LJUIItemBattlePrivateRight");
            // Reset here so that Destroy sends a disconnect only after this setup's login chain
            // has completed.
            DisConnect = true;
            // The login chain starts only when a chat server address is known. Otherwise it never
            // runs and DisConnect stays true.
            if (!string.IsNullOrEmpty(LJGame.Instance.ChatServerIp))
            {
                var qpConnectGsState = new LJDtLogin.QPConnectChatState();
                qpConnectGsState.Refresh = true;
                qpConnectGsState.ServerIp = LJGame.Instance.ChatServerIp;
                qpConnectGsState.ServerPort = LJGame.Instance.ChatServerPort;
                // The query result goes to OnConnected, which continues with the character login.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnConnected, qpConnectGsState));
            }
        }

        /// <summary>
        /// 消息返回信息处理
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
        }

        /// <summary>
        /// 连接成功消息返回
        /// </summary>
        /// <param name="data"></param>
        private void OnConnected(LJData data)
        {
            // Data that is not an LJPDtLogin is ignored. If the network manager reports
            // Disconnected, the stored state is corrected first, so the Connected check below
            // cannot pass on stale state.
            var connect = data as LJPDtLogin;
            if (null != connect)
            {
                if (connect.netMgr.state == LJNetManager.StateEnum.Disconnected)
                {
                    connect.ConnectState = ConnectStateEnum.DisConnected;
                }
                if (connect.ConnectState == ConnectStateEnum.Connected)
                {
                    // Second step of the chain: a character login query whose reply goes to
                    // OnConnectCallBack.
                    var qpConnectCharState = new LJDtLogin.QPCharLogin();
                    qpConnectCharState.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnConnectCallBack, qpConnectCharState));
                }
            }
        }
        /// <summary>
        /// 验证通过后的消息返回
        /// </summary>
        /// <param name="data"></param>
        private void OnConnectCallBack(LJData data)
        {
            // Any LJDtLogin reply counts as a successful login. The panel marks itself connected,
            // so Destroy will disconnect, and asks listeners to subscribe to channels.
            if (data is LJDtLogin)
            {
                DisConnect = false;
                SendMessage(OnSubscribeChannel);
            }
        }

        /// <summary>
        /// 隐藏格子中的对话
        /// </summary>
        /// <param name="widgetList"></param>
        private void HideWidgets(List<Widget> widgetList)
        {
            // Hides the object of each wrapper in the given list, leaving the wrappers themselves
            // in place.
            for (int i = 0; i < widgetList.Count; i++)
            {
                widgetList[i].trsTab.gameObject.SetActive(false);
            }
        }

        override public bool Show(LJMsgUIShow.MsgArg arg)
        {
            // If the base refuses to show, none of the panel state changes.
            if (!base.Show(arg))
                return false;

            // Refreshes the private-tab dot from the shared HasNewChat flag each time the panel
            // opens.
            imgPrivaceChatNotice.SetActive(LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HasNewChat));
            // Marks the panel as opening, so OnUpdate replays any SetItem call held back by the
            // animation. The subscription message is sent on every Show, in addition to the one
            // sent after login.
            openPanel = true;
            SendMessage(OnSubscribeChannel);
            return true;
        }

        override public void Destroy()
        {
            // While the scale effect is unfinished, destruction is only marked as delayed and
            // nothing below runs in this call.
            if (!this.isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }

            // Clearing the private chat target means a reopened panel starts with no private
            // recipient, so setPrivateChannelGlobalWidget shows the selection prompt.
            if (dataChat != null && dataChat.chatTargetInfo != null)
            {
                dataChat.chatTargetInfo = null;
            }

            this.isShowAllianceData = false;
            this.isShowWorldData = false;
            this.isShowWPrivaceData = false;

            dataChat = null;
            closeBtn = null;
            animation = null;
            tab = null;
            btnSend = null;
            // ClearItem runs before the reference is dropped, so the rows appended by SetItem are
            // cleared along with the panel.
            if (this.scrollListWorld != null)
            {
                this.scrollListWorld.ClearItem();
            }

            scrollListWorld = null;
            trsScrollPanelWorld = null;
            trsLJScrollPanelWorld = null;
            scrollPanelWorld = null;

            if (this.scrollListAlliance != null)
            {
                this.scrollListAlliance.ClearItem();
            }

            scrollListAlliance = null;
            trsScrollPanelAlliance = null;
            trsLJScrollPanelAlliance = null;
            scrollPanelAlliance = null;


            if (this.scrollListPrivate != null)
            {
                this.scrollListPrivate.ClearItem();
            }

            scrollListPrivate = null;
            trsScrollPanelPrivate = null;
            trsLJScrollPanelPrivate = null;
            scrollPanelPrivate = null;

            labelDiamond = null;
            inputAccountWorld = null;
            inputAccountAlliance = null;
            inputAccountPrivate = null;
            imgDiamond = null;
            labelFreeTime = null;
            labelOtherName = null;
            imgPrivaceChatNotice = null;

            worldScrollInit = false;
            allianceScrollInit = false;
            privateScrollInit = false;

            // Releasing each wrapper destroys its image widgets. The entries are nulled and the
            // lists dropped, so IntialValues must run again before SetItem can be used.
            if (null != widgetListDate)
            {
                for (int i = 0; i < widgetListDate.Count; i++)
                {
                    widgetListDate[i].Release();
                    widgetListDate[i] = null;
                }
                widgetListDate.Clear();
                widgetListDate = null;
            }

            if (null != repoetwidgetListDate)
            {
                for (int i = 0; i < repoetwidgetListDate.Count; i++)
                {
                    repoetwidgetListDate[i].Release();
                    repoetwidgetListDate[i] = null;
                }
                repoetwidgetListDate.Clear();
                repoetwidgetListDate = null;
            }
            // A disconnect query is sent only if the login chain reached OnConnectCallBack. Its
            // reply is not handled, because the callback is null.
            if (!DisConnect)
            {
                var qpDisCharState = new LJDtLogin.QPDisChatConnect();
                qpDisCharState.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtLogin, null, qpDisCharState));
                DisConnect = true;
            }
            // base.Destroy runs last, after every panel reference has been dropped.
            base.Destroy();
        }

        override public bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                // Only chat data refreshes the panel; any other data type returns false even when
                // the base accepted it.
                if (data is LJUIDataChat)
                {
                    // These two calls run before dataChat is re-read below, so they use the
                    // reference stored in IntialValues.
                    this.setWorldChannelGlobalWidget();
                    this.setPrivateChannelGlobalWidget();
                    dataChat = LJUIDataChat.Instance;
                    // Sets nowTime once right away; the timer started below keeps it current
                    // afterwards.
                    this.nowTime = LJTime.ServerTime;
                    this.scrollPanelAlliance.Refresh();
                    this.scrollPanelPrivate.Refresh();
                    this.scrollPanelWorld.Refresh();
                    if (cdTimer != -1)
                    {
                        CancelTimer(cdTimer);
                    }
                    // Any earlier timer is cancelled first, so repeated SetData calls leave a
                    // single freshTime timer.
                    cdTimer = SetTimer(1, freshTime);
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// 关闭聊天界面
        /// </summary>
        /// <param name="obj"></param>
        private void OnCloseBtnClick(object obj)
        {
            // Starts the back animation and hides the panel. closePanel makes OnUpdate send
            // CloseBtnClickEvent once that animation has stopped.
            PlayAnimation("LJUIChat", "Chat_AnimationBack");
            LJGame.Instance.SendMessage(this, MsgTarget.UI,
                new LJMsgUIHide(LJUIGlobal.IdUIChatMain));
            closePanel = true;
        }


        /// <summary>
        /// 切换聊天频道
        /// </summary>
        /// <param name="obj"></param>
        public void OnTabClick(object obj = null)
        {
            // obj is the tab control that raised the event. A null obj, the default, skips reading
            // the selection and only re-applies dataChat.tabIndex or a pending changedTab.
            if (null != obj)
            {
                LJUITab selectedTab = (LJUITab)obj;
                byte iTemp = (byte)selectedTab.GetSelectedIndex();
                // The alliance tab (index 1) is refused when allianceId is 0. An error is shown,
                // the tab reverts to the last stored index, and no event is sent.
                if (1 == iTemp && 0 == this.dataChat.allianceId)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.PLAYER_NULL_ALLIANCE, string.Empty);
                    selectedTab.SelectTab(dataChat.tabIndex);
                    return;
                }
                dataChat.tabIndex = iTemp;
            }

            // A changedTab other than -1 is a switch requested from elsewhere. It overrides the
            // clicked index, moves the tab control to it and is reset to -1, so it applies only
            // once.
            if (dataChat.changedTab != -1)
            {
                dataChat.tabIndex = (byte)dataChat.changedTab;
                tab.SelectTab(dataChat.tabIndex);
                dataChat.changedTab = -1;
            }
            // Shows only the input of the current channel; the world and private channels also
            // refresh their header text. An index other than 0, 1 or 2 leaves the inputs unchanged
            // but still sends the event.
            if (0 == dataChat.tabIndex)
            {
                inputAccountPrivate.Visible = false;
                inputAccountAlliance.Visible = false;
                inputAccountWorld.Visible = true;
                setWorldChannelGlobalWidget();
            }
            else if (1 == dataChat.tabIndex)
            {
                inputAccountPrivate.Visible = false;
                inputAccountAlliance.Visible = true;
                inputAccountWorld.Visible = false;
            }
            else if (2 == dataChat.tabIndex)
            {
                inputAccountPrivate.Visible = true;
                inputAccountAlliance.Visible = false;
                inputAccountWorld.Visible = false;
                setPrivateChannelGlobalWidget();
            }
            SendMessage(OnTabClickEvent);
        }

        /// <summary>
        /// 发送聊天信息
        /// </summary>
        /// <param name="obj"></param>
        private void OnSendBtnClick(object obj)
        {

            // Only the current tab's input is considered, and only when it holds text; every other
            // case returns without sending. Cooldown example: with worldChatCd 10 and oldWorldTime
            // 10 seconds before nowTime, 10 <= 10 blocks the send, while 11 seconds lets it
            // through.
            if (0 != inputAccountWorld.GetText().Length && 0 == dataChat.tabIndex)
            {
                if ((nowTime - dataChat.oldWorldTime).TotalSeconds <= dataChat.worldChatCd)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.CHAT_SEND_TOO_FAST, string.Empty);
                    return;
                }
                // The text is handed over through dataChat.Content and the input is cleared. The
                // world send time is not recorded here, unlike in the alliance and private
                // branches.
                dataChat.Content = inputAccountWorld.GetText();
                inputAccountWorld.ClearText();
            }
            else if (0 != inputAccountAlliance.GetText().Length && 1 == dataChat.tabIndex)
            {
                // Alliance and private share OtherChannelCD, but each has its own last-send time
                // kept by this panel.
                if ((nowTime - oldAllianceTime).TotalSeconds <= dataChat.OtherChannelCD)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.CHAT_SEND_TOO_FAST, string.Empty);
                    return;
                }
                // The send time is recorded from the live server time, while the cooldown check
                // above used nowTime.
                oldAllianceTime = LJTime.ServerTime;
                dataChat.Content = inputAccountAlliance.GetText();
                inputAccountAlliance.ClearText();
            }
            else if (0 != inputAccountPrivate.GetText().Length && 2 == dataChat.tabIndex)
            {
                if ((nowTime - oldPrivateTime).TotalSeconds <= dataChat.OtherChannelCD)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.CHAT_SEND_TOO_FAST, string.Empty);
                    return;
                }
                // Private messages need a target. Without one the text stays in the input and no
                // send time is recorded.
                if (dataChat.chatTargetInfo == null)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.CHAT_NO_PRIVATE_TARGET, string.Empty);
                    return;
                }
                oldPrivateTime = LJTime.ServerTime;
                dataChat.Content = inputAccountPrivate.GetText();
                inputAccountPrivate.ClearText();
            }
            else
            {
                return;
            }
            // Reached only after one of the branches above has stored text in dataChat.Content.
            SendMessage(SendMsgBtnClickEvent);
        }


        /// <summary>
        /// Builds a wrapper for the plain row named itemName, collecting its child widgets through
        /// scrollList and wiring the icon button to OnHeroIconBtnClick. Only the icon button is
        /// null-checked before use here.
        /// </summary>
        private Widget FindWidget(string itemName, LJUIScrollist scrollList)
        {
            Widget widget = new Widget();
            widget.trsTab = FindChild(itemName);
            widget.btnIcon = scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonIcon");
            if (null != widget.btnIcon)
            {
                widget.btnIcon.AddMsgHandler(OnHeroIconBtnClick);
            }
            widget.trsMessageTab = FindChild("LJUIAll", widget.trsTab);
            widget.trsSenderName = FindChild("LJUIName", widget.trsTab);
            widget.imgIcon = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
            widget.imgQuality = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageQualityGray");
            widget.labelLevel = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelLevel");
            widget.labelName = scrollList.FindWidget<LJUILabel>(itemName, "1LJUILabelName");
            widget.labelTime = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTime");
            widget.labelChat = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelChat");
            widget.ImgChatBg = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageChatBg");
            widget.labelTrans = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTranslate");
            // Wrappers whose Transform has been destroyed are removed before the new one is added;
            // Unity's overloaded == treats destroyed objects as null.
            widgetListDate.RemoveAll(w => w.trsTab == null);
            widgetListDate.Add(widget);
            return widget;
        }

        /// <summary>
        /// Same as FindWidget, plus the two report labels and the share button, which is wired to
        /// OnShareBtnClick.
        /// </summary>
        private RepoetWidget FindRepoetWidget(string itemName, LJUIScrollist scrollList)
        {
            RepoetWidget widget = new RepoetWidget();
            widget.trsTab = FindChild(itemName);
            widget.btnIcon = scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonIcon");
            if (null != widget.btnIcon)
            {
                widget.btnIcon.AddMsgHandler(OnHeroIconBtnClick);
            }
            widget.trsMessageTab = FindChild("LJUIAll", widget.trsTab);
            widget.trsSenderName = FindChild("LJUIName", widget.trsTab);
            widget.imgIcon = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
            widget.imgQuality = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageQualityGray");
            widget.labelLevel = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelLevel");
            widget.labelName = scrollList.FindWidget<LJUILabel>(itemName, "1LJUILabelName");
            widget.labelTime = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTime");
            widget.labelChat = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelChat");
            widget.ImgChatBg = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageChatBg");
            widget.btnShare = scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonReport");
            if (null != widget.btnShare)
            {
                widget.btnShare.AddMsgHandler(OnShareBtnClick);
            }
            widget.ImgShare = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageReport");
            widget.labelTrans = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTranslate");
            widget.labelRepoet1 = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelBattle");
            widget.labelRepoet2 = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelNameVs");

            repoetwidgetListDate.RemoveAll(w => w.trsTab == null);
            repoetwidgetListDate.Add(widget);
            return widget;
        }

        /// <summary>
        /// Fills a battle-report row and returns the height SetItem uses to stack rows: the bubble
        /// height after layout, plus 30.
        /// </summary>
        private int SetReportUIDate(RepoetWidget widget, string itemName, LJChatSendMessageNotifyProtocol chatItem, int i)
        {
            bool isSelf = false;
            // Rows built from a "Right" template are the player's own messages, and isSelf selects
            // the matching layout in SetReportChatContentUI.
            if ("LJUIItemBattleWorldRight" == itemName || "LJUIItemBattlePrivateRight" == itemName || "LJUIItemBattleAllianceRight" == itemName)
            {
                isSelf = true;
            }

            // The icon button carries "template|CharId", which OnHeroIconBtnClick stores in
            // dataChat.chatTarget.
            widget.btnIcon.userData = string.Format("{0}|{1}", itemName, chatItem.Sender.CharId);
            widget.labelName.SetText(chatItem.Sender.CharName);
            widget.labelLevel.SetText(chatItem.Sender.Level.ToString());
            // SendTime is a DateTime binary value. Only the hour and minute are shown,
            // zero-padded, so 9:05 becomes "09:05".
            DateTime time = DateTime.FromBinary(chatItem.SendTime);
            widget.labelTime.SetText(string.Format("{0:D2}:{1:D2}", time.Hour, time.Minute));

            // Any VIP rank other than Normal gets the VIP frame; Normal senders get the quality-1
            // frame.
            if (LJChatVipEnum.Normal != chatItem.Sender.VipRank)
            {
                widget.imgQuality.SetSpriteByName("UINewIconVipSide");
            }
            else
            {
                widget.imgQuality.SetSpriteByName("UINewIconHeroQuality1");
            }

            widget.imgIcon.SetIcon(chatItem.Sender.LogoId);
            widget.labelTrans.SetVisible(false);

            // TargetContent, when present, replaces Content as the shown text. Without it, the
            // text is laid out only if Content is non-null and GetChatMsg accepts Param again;
            // otherwise the bubble keeps its template size.
            if (string.IsNullOrEmpty(chatItem.TargetContent))
            {
                if (null != chatItem.Content && dataChat.GetChatMsg(chatItem.Param))
                {
                    this.SetReportChatContentUI(widget, chatItem.Content, isSelf);
                }
                // The VS line, war id and chat type come from dataChat's shared state, not from
                // chatItem. SetItem calls GetChatMsg on this item's Param just before this method
                // runs.
                widget.labelRepoet2.SetText(string.Format("[ {0} VS {1} ]", dataChat.UserNameAttack, dataChat.UserNameDefense));
                widget.btnShare.userData = dataChat.WarId;
                if (dataChat.chatType == LJUIDataChat.ChatType.warReport || dataChat.chatType == LJUIDataChat.ChatType.Peaked || dataChat.chatType == LJUIDataChat.ChatType.ResourcewarReport)
                {
                    // For these three chat types the share data becomes "WarId:type", where type
                    // is the enum's integer value, and OnShareBtnClick splits it on ':'. Other
                    // types keep the plain WarId.
                    widget.btnShare.userData = string.Format("{0}:{1}", dataChat.WarId.ToString(), ((int)dataChat.chatType).ToString());
                }
                if (dataChat.chatType == LJUIDataChat.ChatType.ResourceWarShareReport)
                {
                    // The resource share type carries the resource page value instead of the war
                    // id, and OnShareBtnClick later derives a page from it.
                    widget.btnShare.userData = string.Format("{0}:{1}", dataChat.ResourcePage.ToString(), ((int)dataChat.chatType).ToString());
                }

            }
            else
            {
                this.SetReportChatContentUI(widget, chatItem.TargetContent, isSelf);
                widget.labelRepoet2.SetText(string.Format("[ {0} VS {1} ]", dataChat.UserNameAttack, dataChat.UserNameDefense));
                widget.btnShare.userData = dataChat.WarId;
                if (dataChat.chatType == LJUIDataChat.ChatType.warReport || dataChat.chatType == LJUIDataChat.ChatType.Peaked || dataChat.chatType == LJUIDataChat.ChatType.ResourcewarReport)
                {
                    widget.btnShare.userData = string.Format("{0}:{1}", dataChat.WarId.ToString(), ((int)dataChat.chatType).ToString());
                }
                if (dataChat.chatType == LJUIDataChat.ChatType.ResourceWarShareReport)
                {
                    widget.btnShare.userData = string.Format("{0}:{1}", dataChat.ResourcePage.ToString(), ((int)dataChat.chatType).ToString());
                }
            }

            // These label overrides run after either branch above, so for resource share reports
            // they replace the VS line set there.
            if (dataChat.chatType == LJUIDataChat.ChatType.ResourceWarShareReport)
            {
                widget.labelRepoet2.SetText(LJUIUtils.Instance.GetString("ResFightOwner", dataChat.UserNameAttack));
                widget.labelRepoet1.SetText(LJUIUtils.Instance.GetString("ResPointInfoReport"));
            }
            if (dataChat.chatType == LJUIDataChat.ChatType.ResourcewarReport || dataChat.chatType == LJUIDataChat.ChatType.warReport || dataChat.chatType == LJUIDataChat.ChatType.Peaked)
            {
                widget.labelRepoet1.SetText(LJUIUtils.Instance.GetString("PlunderReport"));
            }
            // The height is read after SetReportChatContentUI has resized the bubble, so longer
            // text gives a taller row.
            return (int)widget.ImgChatBg.GetSize().y + 30;
        }

        /// <summary>
        /// Sizes the bubble around the text and moves the time and translate labels. Positions are
        /// shifted from their current values, so the row is expected to start in its template
        /// layout; SetItem appends a fresh row after ClearItem each time.
        /// </summary>
        private void SetChatContentUI(Widget widget, string chatcontent, bool IsSelf)
        {
            widget.labelChat.SetText(chatcontent);
            Vector2 tempSize = widget.labelChat.GetLocalSize();
            // For the player's own rows, the label moves right by the difference between its
            // GetSize width and its measured text width.
            if (IsSelf)
            {
				var position = widget.labelChat.Gettransform().localPosition;
				position.x += widget.labelChat.GetSize().x - tempSize.x;
				widget.labelChat.Gettransform().localPosition = position;
			}
			// The bubble keeps its template width while text width plus 30 still fits inside it;
			// otherwise it becomes text width plus 43. Its height is always text height plus 30.
			// Example: 200x40 text in a 300-wide bubble gives 300x70; 400-wide text gives a width
			// of 443.
			if (tempSize.x + 30 < widget.ImgChatBg.GetSize().x)
            {
                tempSize.x = widget.ImgChatBg.GetSize().x;
            }
			else
			{
				tempSize.x += 43;
			}
			tempSize.y += 30;
            widget.ImgChatBg.SetSize(tempSize);

            if (null != widget.labelTime)
            {
                // The time label drops by the bubble height and rises by its own height plus 10.
                // Horizontally it shifts left by half the bubble width for own rows and right for
                // other senders' rows.
                Vector3 timePosition = widget.labelTime.Gettransform().localPosition;
                if (IsSelf)
                {
                    timePosition.x -= tempSize.x / 2;
                    timePosition.x += widget.labelTime.GetSize().x / 2;
					timePosition.y -= tempSize.y;
					timePosition.y += widget.labelTime.GetSize().y +10;
                }
                else
                {
                    timePosition.x += tempSize.x / 2 - widget.labelTime.GetSize().x;
					timePosition.y -= tempSize.y;
					timePosition.y += widget.labelTime.GetSize().y +10;
                }
                widget.labelTime.Gettransform().localPosition = timePosition;
            }
            if (null != widget.labelTrans)
            {
                Vector3 transPosition = widget.labelTrans.Gettransform().localPosition;
                // The translate label is hidden on own rows. On other rows it moves right by the
                // bubble width minus 1.5 times its own width. Both cases get the same vertical
                // shift as the time label.
                if (IsSelf)
                {
                    widget.labelTrans.SetVisible(false);
                }
                else
                {
                    transPosition.x += tempSize.x - widget.labelTrans.GetSize().x * 1.5f;
                }
                transPosition.y -= tempSize.y;
                transPosition.y += widget.labelTrans.GetSize().y +10;
                widget.labelTrans.Gettransform().localPosition = transPosition;
            }
        }

        /// <summary>
        /// Widens a report bubble only when the text is wider than the two report labels together,
        /// adding the extra width to the template width. Example: labels 120 and 180 wide with text
        /// 360 wide give 60 extra units.
        /// </summary>
        private void SetReportChatContentUI(RepoetWidget widget, string chatcontent, bool IsSelf)
        {
            widget.labelChat.SetText(chatcontent);
            Vector2 tempSize = widget.labelChat.GetLocalSize();
            Vector2 BgSize = widget.ImgChatBg.GetSize();
            // Own rows grow leftward, so the chat label and both report labels move left by the
            // extra width. Other senders' rows grow rightward, so the share button moves right
            // instead.
            if (IsSelf)
            {
                float originWith = widget.labelRepoet1.GetSize().x + widget.labelRepoet2.GetSize().x;
                if (tempSize.x > originWith)
                {
                    float length = tempSize.x - originWith;
                    BgSize.x += length;
                    Vector3 chatPosition = widget.labelChat.Gettransform().localPosition;
                    chatPosition.x -= length;
                    widget.labelChat.Gettransform().localPosition = chatPosition;

                    Vector3 repoetOnePosition = widget.labelRepoet1.Gettransform().localPosition;
                    repoetOnePosition.x -= length;
                    widget.labelRepoet1.Gettransform().localPosition = repoetOnePosition;

                    Vector3 repoetTwoPosition = widget.labelRepoet2.Gettransform().localPosition;
                    repoetTwoPosition.x -= length;
                    widget.labelRepoet2.Gettransform().localPosition = repoetTwoPosition;
                }
            }
            else
            {
                float originWith = widget.labelRepoet1.GetSize().x + widget.labelRepoet2.GetSize().x;
                if (tempSize.x > originWith)
                {
                    Vector3 tempPosition = widget.btnShare.cachedTransform.localPosition;
                    tempPosition.x += tempSize.x - originWith;
                    widget.btnShare.cachedTransform.localPosition = tempPosition;
                    float lenth = (tempSize.x - originWith);
                    BgSize.x += lenth;
                }
            }
            // The height is recomputed from the text height, the first report label's height and
            // the time label's height, plus 10, whatever the template height was.
            BgSize.y = tempSize.y + widget.labelRepoet1.GetSize().y + widget.labelTime.GetSize().y + 10;
            widget.ImgChatBg.SetSize(BgSize);
            // Time label placement mirrors SetChatContentUI but uses the new bubble size, with 8
            // instead of 10 on other senders' rows.
            if (null != widget.labelTime)
            {
                Vector3 timePosition = widget.labelTime.Gettransform().localPosition;
                if (IsSelf)
                {
                    timePosition.x -= BgSize.x / 2;
                    timePosition.x += widget.labelTime.GetSize().x / 2;
                    timePosition.y -= BgSize.y;
                    timePosition.y += widget.labelTime.GetSize().y + 10;
                }
                else
                {
                    timePosition.x += BgSize.x / 2 - widget.labelTime.GetSize().x;
                    timePosition.y -= BgSize.y;
                    timePosition.y += widget.labelTime.GetSize().y +8;
                }
                widget.labelTime.Gettransform().localPosition = timePosition;
            }
        }

        /// <summary>
        /// Fills a plain row with sender name, level, time, frame and icon, then lays out the text
        /// via SetChatContentUI and returns the bubble height plus 30 for stacking.
        /// </summary>
        private int SetChatUIDate(Widget widget, string itemName, LJChatSendMessageNotifyProtocol chatItem, int i)
        {
            bool isSelf = false;
            if ("LJUIItemWorldRight" == itemName || "LJUIItemAllianceRight" == itemName || "LJUIItemPrivateRight" == itemName)
            {
                isSelf = true;
            }
            widget.btnIcon.userData = string.Format("{0}|{1}", itemName, chatItem.Sender.CharId);
            widget.labelName.SetText(chatItem.Sender.CharName);
            widget.labelLevel.SetText(chatItem.Sender.Level.ToString());
            DateTime time = DateTime.FromBinary(chatItem.SendTime);
            widget.labelTime.SetText(string.Format("{0:D2}:{1:D2}", time.Hour, time.Minute));
            if (LJChatVipEnum.Normal != chatItem.Sender.VipRank)
            {
                widget.imgQuality.SetSpriteByName("UINewIconVipSide");
            }
            else
            {
                widget.imgQuality.SetSpriteByName("UINewIconHeroQuality1");
            }
            widget.imgIcon.SetIcon(chatItem.Sender.LogoId);
            // Translated text in TargetContent wins over the original Content.
            if (string.IsNullOrEmpty(chatItem.TargetContent))
            {
                this.SetChatContentUI(widget, chatItem.Content, isSelf);
            }
            else
            {
                this.SetChatContentUI(widget, chatItem.TargetContent, isSelf);
            }
            return (int)widget.ImgChatBg.GetSize().y + 30;
        }


        /// <summary>
        /// Rebuilds every row of channel tabIndex (0 world, 1 alliance, 2 private) from the
        /// matching list in dataChat. It returns at once if the panel object is gone, and holds the
        /// rebuild back through the isShow flags while the panel animation plays.
        /// </summary>
        public void SetItem(int tabIndex)
        {

            if (cachedTransform == null)
            {
                return;
            }
            string itemName = string.Empty;
            if (0 == tabIndex)//世界
            {
                // OnUpdate calls SetItem again for this channel once the animation has stopped
                // after a Show.
                if (animation.isPlaying)
                {
                    isShowWorldData = true;
                    return;
                }
                // Rows are cleared and rebuilt from scratch, and scrollItemHeight collects each
                // placed row's height in placement order.
                scrollListWorld.ClearItem();
                List<int> scrollItemHeight = new List<int>();
                // The list is walked from its last entry to its first, and the last entry is
                // placed at the top.
                for (int i = dataChat.worldChatList.Count - 1; i >= 0; i--)
                {
                    LJChatSendMessageNotifyProtocol chatItem = dataChat.worldChatList[i];
                    GameObject itemGo;
                    // When GetChatMsg accepts the message's Param, the battle-report layout is
                    // used; otherwise the plain layout. Own messages, matched by CharId against
                    // dataChat.userId, get the "Right" template.
                    if (dataChat.GetChatMsg(chatItem.Param))
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemBattleWorldRight";
                            itemGo = scrollListWorld.AppendItem("LJUIItemBattleWorldRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemBattleWorld";
                            itemGo = scrollListWorld.AppendItem("LJUIItemBattleWorld", i);
                        }
                        // The lookup name joins the template name and the index i that was passed
                        // to AppendItem.
                        RepoetWidget widget = FindRepoetWidget(itemName + i, scrollListWorld);

                        int repoetheight = this.SetReportUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(repoetheight);

                        widget.trsTab.gameObject.SetActive(true);
                        // The first placed row sits at (-325, 21), and each later row is lowered
                        // by the summed heights of the rows placed before it. Example with three
                        // messages, where the first two placed have heights 80 and 60: i=2 lands
                        // at y 21, i=1 at 21-80=-59, and i=0 at 21-140=-119.
                        if (dataChat.worldChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int height = 0;
                            for (int j = 0; j < dataChat.worldChatList.Count - i - 1; j++)
                            {
                                height += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - height, 0);
                        }
                    }
                    else
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemWorldRight";
                            itemGo = scrollListWorld.AppendItem("LJUIItemWorldRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemWorld";
                            itemGo = scrollListWorld.AppendItem("LJUIItemWorld", i);
                        }
                        // Stacks exactly as the report branch does; only the template family and
                        // the layout method differ.
                        Widget widget = FindWidget(itemName + i, scrollListWorld);

                        //聊天内容重排布
                        int height = this.SetChatUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(height);
                        widget.trsTab.gameObject.SetActive(true);
                        if (dataChat.worldChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int gameHeight = 0;
                            for (int j = 0; j < dataChat.worldChatList.Count - i - 1; j++)
                            {
                                gameHeight += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - gameHeight, 0);
                        }
                    }
                }
                // Once all rows are placed, the list's scroll position is reset.
                scrollListWorld.ResetPosition();
            }
            else if (1 == tabIndex)
            {
                // The alliance tab follows the same steps as the world tab, over allianceChatList.
                if (animation.isPlaying)
                {
                    isShowAllianceData = true;
                    return;
                }
                scrollListAlliance.ClearItem();
                List<int> scrollItemHeight = new List<int>();
                for (int i = dataChat.allianceChatList.Count - 1; i >= 0; i--)
                {
                    LJChatSendMessageNotifyProtocol chatItem = dataChat.allianceChatList[i];
                    GameObject itemGo;
                    if (dataChat.GetChatMsg(chatItem.Param))
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemBattleAllianceRight";
                            itemGo = scrollListAlliance.AppendItem("LJUIItemBattleAllianceRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemBattleAlliance";
                            itemGo = scrollListAlliance.AppendItem("LJUIItemBattleAlliance", i);
                        }
                        RepoetWidget widget = FindRepoetWidget(itemName + i, scrollListAlliance);
                        int repoetheight = this.SetReportUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(repoetheight);
                        widget.trsTab.gameObject.SetActive(true);
                        if (dataChat.allianceChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int height = 0;
                            for (int j = 0; j < dataChat.allianceChatList.Count - i - 1; j++)
                            {
                                height += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - height, 0);
                        }
                    }
                    else
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemAllianceRight";
                            itemGo = scrollListAlliance.AppendItem("LJUIItemAllianceRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemAlliance";
                            itemGo = scrollListAlliance.AppendItem("LJUIItemAlliance", i);
                        }
                        Widget widget = FindWidget(itemName + i, scrollListAlliance);
                        int height = this.SetChatUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(height);
                        widget.trsTab.gameObject.SetActive(true);
                        if (dataChat.allianceChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int gameHeight = 0;
                            for (int j = 0; j < dataChat.allianceChatList.Count - i - 1; j++)
                            {
                                gameHeight += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - gameHeight, 0);
                        }
                    }
                }
                scrollListAlliance.ResetPosition();
            }
            else if (2 == tabIndex)//私聊
            {
                if (animation.isPlaying)
                {
                    isShowWPrivaceData = true;
                    return;
                }
                scrollListPrivate.ClearItem();
                List<int> scrollItemHeight = new List<int>();


                // Outside the private channel, the private tab's dot follows the shared HasNewChat
                // notice; ChangeTab(2) clears it when the private channel is entered.
                if (!LJUIDataChat.Instance.inPrivaceChannel)
                {
                    imgPrivaceChatNotice.SetActive(LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HasNewChat));
                }
                // Private rows are built exactly like world rows, over privateChatList.
                for (int i = dataChat.privateChatList.Count - 1; i >= 0; i--)
                {
                    LJChatSendMessageNotifyProtocol chatItem = dataChat.privateChatList[i];
                    GameObject itemGo;
                    if (dataChat.GetChatMsg(chatItem.Param))
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemBattlePrivateRight";
                            itemGo = scrollListPrivate.AppendItem("LJUIItemBattlePrivateRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemBattlePrivate";
                            itemGo = scrollListPrivate.AppendItem("LJUIItemBattlePrivate", i);
                        }
                        RepoetWidget widget = FindRepoetWidget(itemName + i, scrollListPrivate);
                        int repoetheight = this.SetReportUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(repoetheight);
                        widget.trsTab.gameObject.SetActive(true);
                        if (dataChat.privateChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int height = 0;
                            for (int j = 0; j < dataChat.privateChatList.Count - i - 1; j++)
                            {
                                height += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - height, 0);
                        }
                    }
                    else
                    {
                        if (chatItem.Sender.CharId.Equals(dataChat.userId))
                        {
                            itemName = "LJUIItemPrivateRight";
                            itemGo = scrollListPrivate.AppendItem("LJUIItemPrivateRight", i);
                        }
                        else
                        {
                            itemName = "LJUIItemPrivate";
                            itemGo = scrollListPrivate.AppendItem("LJUIItemPrivate", i);
                        }
                        Widget widget = FindWidget(itemName + i, scrollListPrivate);

                        int height = this.SetChatUIDate(widget, itemName, chatItem, i);
                        scrollItemHeight.Add(height);
                        widget.trsTab.gameObject.SetActive(true);
                        if (dataChat.privateChatList.Count - 1 == i)
                        {
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21, 0);
                        }
                        else
                        {
                            int gameHeight = 0;
                            for (int j = 0; j < dataChat.privateChatList.Count - i - 1; j++)
                            {
                                gameHeight += scrollItemHeight[j];
                            }
                            widget.trsTab.gameObject.transform.localPosition = new Vector3(-325, 21 - gameHeight, 0);
                        }
                    }
                }
                scrollListPrivate.ResetPosition();
            }

        }


        /// <summary>
        /// 刷新时间
        /// </summary>
        /// <param name="obj"></param>
        private void freshTime(System.Object obj)
        {
            // Timer callback that changes only nowTime, so cooldown checks lag the server clock by
            // up to one timer interval.
            nowTime = LJTime.ServerTime;
        }

        /// <summary>
        /// Shows one channel by moving its scroll panel to panelLocation and the other two 1000
        /// units left; the panels are moved, not hidden. Any other index does nothing.
        /// </summary>
        public void ChangeTab(int tabIndex)
        {
            if (tabIndex == 0)
            {
                // inPrivaceChannel is true only while tab 2 is shown, and SetItem reads it to
                // decide whether to refresh the notice dot.
                LJUIDataChat.Instance.inPrivaceChannel = false;
                trsLJScrollPanelWorld.localPosition = panelLocation;
                trsLJScrollPanelAlliance.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
                trsLJScrollPanelPrivate.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
            }
            else if (tabIndex == 1)
            {
                LJUIDataChat.Instance.inPrivaceChannel = false;
                trsLJScrollPanelAlliance.localPosition = panelLocation;
                trsLJScrollPanelWorld.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
                trsLJScrollPanelPrivate.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
            }
            else if (tabIndex == 2)
            {
                // Entering the private tab clears the shared HasNewChat notice and hides the dot.
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HasNewChat, false);
                imgPrivaceChatNotice.SetActive(false);
                LJUIDataChat.Instance.inPrivaceChannel = true;
                trsLJScrollPanelPrivate.localPosition = panelLocation;
                trsLJScrollPanelAlliance.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
                trsLJScrollPanelWorld.localPosition = new Vector3(panelLocation.x - 1000, panelLocation.y, panelLocation.z);
            }
        }


        /// <summary>
        /// Shows the current private target's name, or a prompt string while no target is chosen;
        /// Destroy clears the target.
        /// </summary>
        public void setPrivateChannelGlobalWidget()
        {
            if (dataChat.chatTargetInfo != null)
            {
                labelOtherName.SetText(dataChat.chatTargetInfo.CharName);
            }
            else
            {
                labelOtherName.SetText(LJUIUtils.Instance.GetString("selectChatTarget"));
            }
        }

        /// <summary>
        /// 设置聊天条的世界频道的信息
        /// </summary>
        public void setWorldChannelGlobalWidget()
        {
            // Branches are checked in order. A level below worldChatLevel shows the not-open text;
            // no free sends left with VipLevelChatNum above 0 shows the diamond cost; remaining
            // free sends show their count; VipLevelChatNum below 0 shows the free-chat text. With
            // no free sends and VipLevelChatNum exactly 0, no branch matches and the widgets keep
            // their previous state.
            if (dataChat.userLevel < dataChat.worldChatLevel)
            {
                imgDiamond.SetVisible(false);
                labelDiamond.SetVisible(false);
                labelFreeTime.SetVisible(true);
                labelFreeTime.SetText(LJUIUtils.Instance.GetString("WorldNoOpen"));
            }
            else if (dataChat.worldChatFreeNum <= 0 && dataChat.VipLevelChatNum > 0)
            {
                imgDiamond.SetVisible(true);
                labelDiamond.SetVisible(true);
                labelFreeTime.SetVisible(false);
                labelDiamond.SetText(dataChat.wordChatCost.ToString());
            }
            else if (dataChat.worldChatFreeNum > 0)
            {
                imgDiamond.SetVisible(false);
                labelDiamond.SetVisible(false);
                labelFreeTime.SetVisible(true);
                labelFreeTime.SetText(LJUIUtils.Instance.GetString("WorldChannelFreeTime", dataChat.worldChatFreeNum.ToString()));
            }
            else if (dataChat.VipLevelChatNum < 0)
            {
                imgDiamond.SetVisible(false);
                labelDiamond.SetVisible(false);
                labelFreeTime.SetVisible(true);
                labelFreeTime.SetText(LJUIUtils.Instance.GetString("FreeChat"));
            }
        }

        /// <summary>
        /// The clicked button's userData, set by SetChatUIDate or SetReportUIDate as
        /// "template|CharId", becomes dataChat.chatTarget before the event is sent.
        /// </summary>
        private void OnHeroIconBtnClick(object obj)
        {
            LJUIButton button = (LJUIButton)obj;
            dataChat.chatTarget = (string)button.userData;
            SendMessage(OnUserIconBtnClickEvent);
        }

        /// <summary>
        /// userData is either a plain id or "id:type". For the typed form, WarIdToShow is cut to
        /// the id, and the type decides which feature check must pass before the share event is
        /// sent.
        /// </summary>
        private void OnShareBtnClick(object obj)
        {
            LJUIButton button = (LJUIButton)obj;
            dataChat.WarIdToShow = (string)button.userData;
            if (dataChat.WarIdToShow.IndexOf(':') != -1)
            {
                string[] temp = dataChat.WarIdToShow.Split(':');
                if (temp.Length > 1)
                {
                    dataChat.WarIdToShow = temp[0];
                    // Type 4 never sends the share event. After its feature check it treats the id
                    // as a resource index, sets the page, hides the chat and starts the resource
                    // fight flow. Page example with ResPointNum 10: index 25 gives 25/10=2 with
                    // remainder 5, so page 3; index 20 gives page 2.
                    if (4 == int.Parse(temp[1]))
                    {
                        if (!LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ResourceWar, true))
                        {
                            return;
                        }
                        int resourceIndex = int.Parse(temp[0]);
                        int restPage = resourceIndex % LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                        int result = resourceIndex / LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                        if (restPage != 0)
                        {
                            result++;
                        }
                        LJUIDataResourceFight.Instance.CurrentPage = result;
                        LJUIDataResourceFight.Instance.resourceIndex = resourceIndex.ToString();
                        // The chat panel is hidden before GoToFight is tried, whatever that call
                        // returns.
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIChatMain));
                        // The plunder map and status panels are shown only if GoToFight accepts
                        // the resource fight.
                        if (LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceFight))
                        {
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderMap, true, false);
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderStatus, false, false, false);
                        }
                        return;

                    }
                    else if (5 == int.Parse(temp[1]))
                    {
                        // Type 5 uses the quiet check and shows its own closed error. Types 2 and
                        // 3 use CheckIsOpen with true and return when it fails. Types whose checks
                        // pass fall through to the share event.
                        if (!LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.SublimeArena))
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.PEAKED_IS_CLOSE, string.Empty);
                            return;
                        }
                    }
                    else if (2 == int.Parse(temp[1]))
                    {
                        if (!LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.Arena, true))
                        {
                            return;
                        }
                    }
                    else if (int.Parse(temp[1]) == 3)
                    {
                        if (!LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ResourceWar, true))
                        {
                            return;
                        }
                    }
                }

            }
            SendMessage(OnShareBtnClickEvent);
        }

        override public void OnUpdate()
        {
            // The close message waits until the back animation started by OnCloseBtnClick has
            // stopped, and is sent once.
            if (closePanel && !animation.isPlaying)
            {
                SendMessage(CloseBtnClickEvent);
                closePanel = false;
            }
            // After a Show, once the animation stops, channels whose SetItem was held back are
            // rebuilt. openPanel is then cleared, so this runs once per Show.
            if (openPanel && !animation.isPlaying)
            {
                if (isShowWorldData)
                {
                    SetItem(0);
                }
                if (isShowAllianceData)
                {
                    SetItem(1);
                }
                if (isShowWPrivaceData)
                {
                    SetItem(2);
                }
                openPanel = false;
            }
            // Seconds is the whole number of seconds between the last world send and nowTime.
            int Seconds = (int)((nowTime - dataChat.oldWorldTime).TotalSeconds);
            // A negative result, meaning the last send is later than nowTime, falls to the
            // world channel text instead of showing a countdown longer than the cooldown.
            if (Seconds < dataChat.worldChatCd && Seconds >= 0)
            {
                if (labelFreeTime != null)
                {
                    // Example: with worldChatCd 10 and Seconds 3, the "Timekeeping" string shows
                    // 7. At 10 or more, the header goes back to setWorldChannelGlobalWidget.
                    int length = dataChat.worldChatCd - Seconds;
                    string combiningString = LJUIUtils.Instance.GetString("Timekeeping", length.ToString());
                    labelFreeTime.SetText(combiningString);
                }
            }
            else
            {
                if (labelFreeTime != null)
                {
                    // Runs every frame outside the cooldown, so the world header keeps up with the
                    // current dataChat counts.
                    setWorldChannelGlobalWidget();
                }
            }

            // base.OnUpdate runs after the panel's own per-frame checks.
            base.OnUpdate();
        }
    }
}
