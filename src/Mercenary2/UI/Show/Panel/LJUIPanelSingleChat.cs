/*
 * Shows details of the player picked in chat, LJUIDataChat.Instance.touchTargetInfo, and offers
 * add-friend, start-chat, black-list and alliance-application actions. Show runs base.Show, caches
 * the chat data and asks the data layer for the local player record with OnDataQuery as the
 * callback. Only when that record arrives does SetPanelData fill the widgets and work out the
 * black-list state. Start-chat and black-list clicks are posted as string messages, while
 * add-friend and the alliance button stage data in other data singletons and open panels directly.
 */
using System;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelSingleChat : LJUIPanel
    {    
        /// <summary>
        /// String messages this panel posts through SendMessage for its message handlers to act on.
        /// </summary>
        public const string OnStartChatBtnClickEvent = "OnStartChatBtnClickEvent";
        public const string OnToBlackBtnClickEvent = "OnToBlackBtnClickEvent";
        public const string OnRemoveBlackBtnClickEvent = "OnRemoveBlackBtnClickEvent";

        private LJUIImage imgQualityGray;
        private LJUIImage imgHeroIcon;
        private LJUILabel labelLevel;
        private LJUILabel labelTargetName;
        private GameObject goAllianceInfo;
        private LJUILabel labelAllianceName;
        private LJUIButton btnStartChat;
        private LJUIButton btnToBlack;
        private LJUIButton btnApplyAlliance;
        private LJUILabel labelStartChat;
        private LJUILabel labelToBlack;
        private LJUIDataChat dataChat;
        
        /// <summary>
        /// Set by SetPanelData from the chat black list; it chooses which of the two black-list
        /// messages a click sends.
        /// </summary>
        private bool isInBlackList;

        /// <summary>
        /// Local player record delivered by OnDataQuery; null until the query answers.
        /// </summary>
        private LJDtPlayerMe _playerMe;

        public LJUIPanelSingleChat(Int32 id) : base(id)
        {
            
        }
        
        public override void IntialValues()
        {
            imgQualityGray = FindWidget<LJUIImage>("LJUIImageQualityGray");
            imgHeroIcon = FindWidget<LJUIImage>("LJUIImageHeroIcon");
            labelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo");
            labelTargetName = FindWidget<LJUILabel>("LJUILabelArmyName");
            goAllianceInfo = FindChild("LJUIInfo", cachedTransform).gameObject;
            labelAllianceName = FindWidget<LJUILabel>("LJUILabelAllianceName");
            btnStartChat     = FindWidget<LJUIButton>("LJUIButtonStartChat");
            btnToBlack  = FindWidget<LJUIButton>("LJUIButtonToBlack");
            btnApplyAlliance = FindWidget<LJUIButton>("LJUIButtonToFaction");
            labelStartChat = FindWidget<LJUILabel>("LJUILabelStartChat");
            labelToBlack = FindWidget<LJUILabel>("LJUILabelToBlack");

            LJUIButton btnAddFriend = FindWidget<LJUIButton>("LJUIButtonAddFriend");
            btnAddFriend.AddMsgHandler(OnClickBtnAddFriend);
            
            btnStartChat.AddMsgHandler(OnStartChatBtnClick);
            btnToBlack.AddMsgHandler(OnToBlackBtnClick);
            btnApplyAlliance.AddMsgHandler(OnApplyAllianceClick);
        }

        private void OnDataQuery(LJData data)
        {
            // Only a LJDtPlayerMe replaces the stored record, but any callback refreshes the
            // widgets once a record is held.
            if(data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }
            if(_playerMe != null)
            {
                SetPanelData();
            }
        }

        private void OnClickBtnAddFriend(object obj)
        {
            // The target's id, icon, level, name and VIP state are staged in the LJUIDataFriend
            // singleton before the friend-apply panel opens; any nonzero VipRank counts as VIP.
            LJUIDataFriend.Instance.CharId = LJUIDataChat.Instance.touchTargetInfo.CharId;
            LJUIDataFriend.Instance.IconId = LJUIDataChat.Instance.touchTargetInfo.LogoId;
            LJUIDataFriend.Instance.Level = LJUIDataChat.Instance.touchTargetInfo.Level;
            LJUIDataFriend.Instance.Name = LJUIDataChat.Instance.touchTargetInfo.CharName;
            LJUIDataFriend.Instance.IsVip = (int)LJUIDataChat.Instance.touchTargetInfo.VipRank==0?false:true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFriendApplyInfo, true, true, false, null);
        }
        
        private void OnStartChatBtnClick(object obj)
        {
            SendMessage(LJUIPanelSingleChat.OnStartChatBtnClickEvent);
        }
        
        private void OnToBlackBtnClick(object obj)
        {
            // E.g. a target already on the black list leaves isInBlackList true and the label
            // reading Remove, so the click asks to remove them.
            if(isInBlackList)
            {
                SendMessage(LJUIPanelSingleChat.OnRemoveBlackBtnClickEvent);
            }
            else
            {
                SendMessage(LJUIPanelSingleChat.OnToBlackBtnClickEvent);
            }
        }
        
        private void OnApplyAllianceClick(object obj)
        {
            // Checks run in order and stop at the first failure: a target without an alliance
            // name, then a local player already in an alliance (AllianceId above 0), then a level
            // below the alliance function's open level.
            if(dataChat.touchTargetInfo.Alliance == null)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_NOT_EXIST,string.Empty);
                return;
            }
            if(_playerMe.AllianceId > 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_ALREADY_HAVE,string.Empty);
                return;
            }
            
            LJDtFunctionOpenTab tabLogic = LJUIUtils.Instance.GetFunctionOpenCfg((int)LJFunTypeEnum.Alliance);
            
            // With an open level of 20 and a player at level 18, the error shows "20". At 20 or
            // above, the target's alliance id and the chat-origin flag are staged, the alliance
            // panel opens, and the friend and chat main panels are hidden through UI messages.
            if(_playerMe.Level >= tabLogic.OpenLevel)
            {
                LJUIDataAlliance.Instance.QuickQuestAllianceID = dataChat.touchTargetInfo.AllianceId;
                LJUIDataAlliance.Instance.OpenFromChat = true;
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceBegin, true, false, false, null);
                LJGame.Instance.SendMessage(this,MsgTarget.UI,new LJMsgUIHide(LJUIGlobal.IdUIFriendMain));
                LJGame.Instance.SendMessage(this,MsgTarget.UI,new LJMsgUIHide(LJUIGlobal.IdUIChatMain));
            }    
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_NEED_LEVEL,tabLogic.OpenLevel.ToString());
            }
        }

        private void SetPanelData()
        {
            // Membership is matched on CharId and sets both the button label and isInBlackList.
            if(dataChat.BlackList.Exists(mId => mId.CharId.Equals(dataChat.touchTargetInfo.CharId)))
            {
                labelToBlack.SetText(LJUIUtils.Instance.GetString("Remove"));
                isInBlackList = true;
            }
            else
            {
                labelToBlack.SetText(LJUIUtils.Instance.GetString("ToBlackFriend"));
                isInBlackList = false;
            }
            
            labelStartChat.SetText(LJUIUtils.Instance.GetString("BeginToChat"));
            // Any nonzero VipRank gets the VIP frame sprite; otherwise the first quality frame is
            // used.
            if((int)dataChat.touchTargetInfo.VipRank != 0)
            {
                imgQualityGray.SetSpriteByName("UINewIconVipSide");
            }
            else
            {
                imgQualityGray.SetSpriteByName("UINewIconHeroQuality1");
            }

            imgHeroIcon.SetIcon(dataChat.touchTargetInfo.LogoId);
            labelLevel.SetText(dataChat.touchTargetInfo.Level.ToString());
            labelTargetName.SetText(dataChat.touchTargetInfo.CharName);
            
            // The alliance row appears only when the target has a non-empty alliance name.
            if(!string.IsNullOrEmpty (dataChat.touchTargetInfo.Alliance))
            {
                goAllianceInfo.SetActive(true);
                labelAllianceName.SetText(dataChat.touchTargetInfo.Alliance);
            } 
            else
            {
                goAllianceInfo.SetActive(false);
            }
            
            // The apply button hides when the target has no alliance id or shares the player's.
            // E.g. target 7 and player 7 hide it, while target 7 and player 0 show it.
            if(dataChat.touchTargetInfo.AllianceId == 0 || _playerMe.AllianceId == dataChat.touchTargetInfo.AllianceId)
            {
                btnApplyAlliance.Visible = false;
            }
            else
            {
                btnApplyAlliance.Visible = true;
            }
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // A failed base.Show returns false before any data is read or queried.
            if(base.Show(arg) == false)
            {
                return false;
            }

            dataChat = LJUIDataChat.Instance;

            // Without a touched target no query is sent, SetPanelData never runs, and Show still
            // returns true.
            if(dataChat.touchTargetInfo != null)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
                                                                                   OnDataQuery, 
                                                                                   new LJDtPlayer.QPBase()));
            }
            else
            {
                Debug.LogError("should not get there, at LJUIPanelSingleChat line 110");
            }

            return true;
        }

        public override void Destroy()
        {
            // While scaling is unfinished nothing is released; only delayDestroy is set.
            if(!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // Only the two image widgets are destroyed; the other widgets, the chat data and the
            // player record are just dereferenced.
            if(imgQualityGray != null)
            {
                imgQualityGray.Destroy();
                imgQualityGray = null;
            }

            if(imgHeroIcon != null)
            {
                imgHeroIcon.Destroy();
                imgHeroIcon = null;
            }

            labelLevel = null;
            labelTargetName = null;
            goAllianceInfo = null;
            labelAllianceName = null;
            btnStartChat = null;
            btnToBlack = null;
            btnApplyAlliance = null;
            labelStartChat = null;
            labelToBlack = null;
            dataChat = null;
            _playerMe = null;
            
            base.Destroy();
        }
    }
}
