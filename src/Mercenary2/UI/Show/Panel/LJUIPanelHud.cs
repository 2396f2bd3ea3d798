/*
 * Runs the city header: team level, player name, VIP level, head icon, and the chat, friend and
 * feedback notice dots. IntialValues registers for player data changes and chat notices. Each Show
 * queries player and friend data, and OnDataQuery stores the results and fills the labels.
 * OnDataChange applies renames, photo changes, VIP changes and new friend results as they come in.
 * OnUpdate checks the friend lists every frame to decide the friend dot. Show also starts a
 * coroutine that fires guide events a few frames later, but only if the panel is still showing.
 */
using System.Collections;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelHud : LJUIPanel
    {
        public const string HeadBtnClickEvent = "HeadBtnClickEvent";
        public const string ChatBtnClickEvent = "ChatBtnClickEvent";
        /// <summary>
        /// Set by Show and cleared by Hide. CheckGuideTrigger reads it after its wait, so guide
        /// events are skipped if the panel was hidden in the meantime.
        /// </summary>
        bool BHudPanelShowing = false;
        private GameObject _goVip;

        private LJUILabel _labelTeamLevel;
        private LJUILabel _labelPlayerName;
        private LJUILabel _labelPlayerVip;
        
        private LJUIButton _btnHead;
        private LJUIButton _btnChat;
        private LJUIButton _btnFriend;

        private LJUIImage _imgHead;
        private LJUIImage _imgChatNotice;
        private LJUIImage _imgFriendNotice;

        LJUIImage _imgHelpShiftNotice;
        private LJDtPlayerMe _playerMe;
        private LJDtFriends _firends;
        /// <summary>
        /// The icon currently on the head image. Starting at -1 means the first real icon is always
        /// applied.
        /// </summary>
        private int curHeadIconId = -1;

        /// <summary>
        /// Set by ShowPoint when a new friend result arrives, and cleared when the friend panel
        /// opens. While it is set, the friend dot stays on even when both friend lists are empty.
        /// </summary>
        bool _notiAddFriend = false;

        public LJUIPanelHud(int id) : base(id)
        {
        }
        
        public override void IntialValues()
        {
            _goVip = FindChild("LJUIImageVipBg", cachedTransform).gameObject;
            _labelTeamLevel = FindWidget<LJUILabel>("LJUILabelLevel");
            _labelPlayerName = FindWidget<LJUILabel>("LJUILabelName");
            _labelPlayerVip = FindWidget<LJUILabel>("LJUILabelVipLevel");
            _imgHead = FindWidget<LJUIImage>("LJUIImageHeadIcon");
            _btnHead = FindWidget<LJUIButton>("LJUIButtonHeadInfo");
            _btnChat = FindWidget<LJUIButton>("LJUIButtonChatOpen");
            _btnFriend = FindWidget<LJUIButton>("LJUIButtonFriendOpen");
            _imgChatNotice = FindWidget<LJUIImage>("LJUIImageNotice");
            _imgFriendNotice = FindWidget<LJUIImage>("LJUIImageFriendNotice");
            _imgHelpShiftNotice = FindWidget<LJUIImage>("LJUIImageMainNotice");
            _imgHelpShiftNotice.Visible = false;
            
            _btnHead.AddMsgHandler(OnHeadBtnClick);
            _btnChat.AddMsgHandler(OnChatBtnClick);
            _btnFriend.AddMsgHandler(OnFriendBtnClick);

			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
			LJUIDataMain.Instance.Register(LJUIDataMain.NoticeType.HasNewChat, OnChatNoticeChange);
        }
        
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            
            // The player and friends queries pass OnDataQuery as the callback. The recommends,
            // rewards and requests queries pass none, so their results reach this panel only
            // through the shared _firends object that OnUpdate reads.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,OnDataQuery, new LJDtPlayer.QPBase()));
            _imgChatNotice.Visible = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HasNewChat);
            
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtFriends, OnDataQuery, new LJDtFriends.QPFriends()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtFriends, null, new LJDtFriends.QPRecommends()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtFriends, null, new LJDtFriends.QPRewards()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtFriends, null, new LJDtFriends.QPRequests()));
            
            LJHelpshift.Instance.changeRedPipEvnet += ShowRedPipNotice;
            LJHelpshift.Instance.RefreshUnReadCount();
            _imgHelpShiftNotice.Visible = LJHelpshift.Instance.showNotice;
            // Achievement data is set up only on the first Show after initAccounted is cleared.
            // The flag then stays set.
            if (!LJGame.Instance.initAccounted)
            {
                LJDtAchievement.Instance.Initial();
                LJGame.Instance.initAccounted = true;
            }
            BHudPanelShowing = true;
            LJCoroutiner.StartCoroutine(CheckGuideTrigger());
            return true;
        }
        
        IEnumerator CheckGuideTrigger()
        {
            // Waits five frames before the guide events fire.
            for(int i=0;i<5;i++)
            {
                yield return null;
            }
            
            if(BHudPanelShowing)
            {
                LJGuideEventManager.GetSingleton.OnEnterCity();
                LJGuideEventManager.GetSingleton.OnFunctionOpen();
            }
        }

        public override void Hide()
        {
            // Cleared before base.Hide, so a pending CheckGuideTrigger sees the panel as hidden.
            BHudPanelShowing = false;
            base.Hide();
            LJHelpshift.Instance.changeRedPipEvnet -= ShowRedPipNotice;
        }

        public void ShowRedPipNotice(bool show)
        {
            _imgHelpShiftNotice.SetVisible(show);
        }
        
        public override void Destroy()
        {
            // While the scale animation is still running, destruction is only flagged and nothing
            // is released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe,
                                                                    OnDataChange));
            _labelTeamLevel = null;
            _labelPlayerName = null;
            _labelPlayerVip = null;
            _btnHead = null;
            _btnChat = null;
            _btnFriend = null;

            if (_imgHead != null)
            {
                _imgHead.Destroy();
                _imgHead = null;
            }
            if (_imgHelpShiftNotice != null)
            {
                _imgHelpShiftNotice.Destroy();
                _imgHelpShiftNotice = null;
            }
            _playerMe = null;
            // Destroying the panel also calls Destory on the shared LJHelpshift instance.
            LJHelpshift.Instance.Destory();
            base.Destroy();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Nothing is decided until the friends data and both its request and reward lists
            // exist.
            if (_firends == null)
            {
                return;
            }
            if (_firends.Requests == null)
            {
                return;
            }
            if (_firends.Rewards == null)
            {
                return;
            }

            // The dot turns on when either list has entries. For example, 0 requests and 2 rewards
            // show it. It turns off only when both lists are empty and no new friend result is
            // pending.
            if (!_imgFriendNotice.Visible)
            {
                if (_firends.Requests.Count > 0 || _firends.Rewards.Count > 0)
                {
                    _imgFriendNotice.SetVisible(true);
                }
            }
            else
            {
                if (_firends.Requests.Count == 0 && _firends.Rewards.Count == 0 && !_notiAddFriend)
                {
                    _imgFriendNotice.SetVisible(false);
                }
            }
        }
        
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                // Each parameter is checked against every type independently, so a batch can
                // update several labels at once.
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam opr = changeParams[i];
                    if (opr is LJDtPlayer.OPCharRenameRes)
                    {
                        LJDtPlayer.OPCharRenameRes op = opr as LJDtPlayer.OPCharRenameRes;
                        _labelPlayerName.SetText(op.Res.NewName);
                    }
                    if (opr is LJDtPlayer.OPCharChangePhotoRes)
                    {
                        LJDtPlayer.OPCharChangePhotoRes op = opr as LJDtPlayer.OPCharChangePhotoRes;
                        SetHeadIcon((int)op.Res.NewIconId);
                    }
                    if (opr is LJDtPlayerMe.OPVipChange)
                    {
                        LJDtPlayerMe.OPVipChange op = opr as LJDtPlayerMe.OPVipChange;
                        int vipNum = (int)op.Res.CharVipChange.VipRank;
                        SetVipLabel(vipNum);
                    }
                    if (opr is LJDtPlayerMe.OPNewFriendRes)
                    {
                        ShowPoint();
                    }
                }
            }
        }
        
        /// <summary>
        /// Shared callback for player and friends queries. Each answer updates its own cache, and
        /// FillData runs whenever player data is cached, including when only a friends answer has
        /// arrived.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtFriends)
            {
                _firends = data as LJDtFriends;
            }
            if (_playerMe != null)
            {
                FillData();
            }
        }

        
        private void FillData()
        {
            // Returns early when the panel has no transform, so a late query answer does not write
            // to widgets.
            if(cachedTransform==null)
            {
                return ;
            }
            int headIconResId = _playerMe.HeadIconResId;
            string name = _playerMe.Name;
            string level = _playerMe.Level.ToString();
            _labelTeamLevel.SetText(level);
            _labelPlayerName.SetText(name);
            SetVipLabel((int)_playerMe.VipLevel);
            SetHeadIcon(headIconResId);
        }

        private void SetVipLabel(int vip)
        {
            _labelPlayerVip.SetText(vip.ToString());
            // VIP 0 hides the VIP background object, and any other rank shows it.
            NGUITools.SetActiveSelf(_goVip, vip != 0);
        }

        private void SetHeadIcon(int iconId)
        {
            // Setting the icon again is skipped when the id has not changed.
            if(curHeadIconId != iconId)
            {
                _imgHead.SetIcon(iconId);
                curHeadIconId = iconId;
            }
            
        }

        #region click action
        
        private void OnHeadBtnClick(object obj)
        {
            SendMessage(HeadBtnClickEvent);
        }

        private void OnChatBtnClick(object obj)
        {
            SendMessage(ChatBtnClickEvent);
        }

        private void OnFriendBtnClick(object obj)
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = false;
            arg.IsShowBlurBg = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                        new LJMsgUIShow(LJUIGlobal.IdUIFriendMain, arg));
            // Opening the friend panel clears the pending new friend flag, so OnUpdate can hide
            // the dot once both lists are empty.
            _notiAddFriend = false;
        }

        private void OnChatNoticeChange(object obj)
        {
            if(cachedTransform==null)
            {
                return ;
            }
            _imgChatNotice.Visible = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HasNewChat);
        }
        #endregion

        /// <summary>
        /// Forces the friend dot on and keeps it on against OnUpdate until the friend button is
        /// clicked.
        /// </summary>
        public void ShowPoint()
        {
            _notiAddFriend = true;
            _imgFriendNotice.SetVisible(true);
        }
    }
}
