/*
 * Shows the alliance member ranking: a scroll list with one row per member and a bar for the
 * viewing player, ranked by one of five measures such as team level or weekly contribution.
 * SetData, or a re-query after a kick, calls FillData, which builds one MemberWrapper per row and
 * then calls the Update method chosen by currentRankType. Each Update method fills the rows in
 * list order, using the position as the rank, and copies the row whose CharId matches data.charId
 * into the self bar. A tab click only stores the selected index on
 * LJUIDataAllianceCharRank.Instance and raises OnTabClickEvent. A row click records the selected
 * member on LJUIDataAlliance and opens the promote panel if the viewer's role allows it;
 * IntialValues must run before any fill, since the fill code uses the widgets it finds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelAllianceCharRank : LJUIPanel {
        /// <summary>
        /// Holds the widgets of one scroll row, which the panel's FillData looks up by row name,
        /// and writes one member's values into them.
        /// </summary>
        class MemberWrapper {
            public GameObject Go;
            public LJUIImage ImgPhoto;
            public LJUILabel LabelVip;
            public LJUILabel LabelLevel;
            public LJUILabel LabelName;
            public LJUILabel LabelKey;
            public LJUILabel LabelValue;
            //等级 icon
            public LJUIImage rankLeft;
            public LJUIImage rankRight;
            public LJUIImage rankCenter;
            public LJUIImage vipImage;

            public LJUIButton clickBtn;

            public string charId;

            public MemberWrapper() {

            }
            /// <summary>
            /// rank is the 1-based list position. Below 10 a single center icon is shown: ranks 1
            /// to 3 use their own sprites, and ranks 4 to 9 use UINewIcon plus the digit, so rank 7
            /// gives UINewIcon7. From 10 up the number is drawn with two icons, tens on the left
            /// and units on the right, so rank 23 gives UINewIcon2 and UINewIcon3. key is the
            /// caption of the active measure and value is its number as text.
            /// </summary>
            public void FillData(int rank,int photoId, int level,int vipLevel, string name, string key, string value) {
                if (rank < 10) {
                    rankLeft.SetVisible(false);
                    rankRight.SetVisible(false);
                    rankCenter.SetVisible(true);
                    switch (rank) {
                        case 1:
                            rankCenter.SetSpriteByName("UINewIcon1st");
                            break;
                        case 2:
                            rankCenter.SetSpriteByName("UINewIcon2nd");
                            break;
                        case 3:
                            rankCenter.SetSpriteByName("UINewIcon3rd");
                            break;
                        default:
                            rankCenter.SetSpriteByName("UINewIcon" + rank.ToString());
                            break;
                    }
                    // Sizes the icon to the sprite that was just set.
                    rankCenter.MakePixelPerfect();
                } else {
                    rankLeft.SetVisible(true);
                    rankRight.SetVisible(true);
                    rankCenter.SetVisible(false);
                    // Integer division and remainder split the rank into tens and units, for
                    // example 15 gives 1 and 5.
                    rankLeft.SetSpriteByName("UINewIcon" + (rank / 10));
                    rankRight.SetSpriteByName("UINewIcon" + (rank % 10));
                    rankLeft.MakePixelPerfect();
                    rankRight.MakePixelPerfect();
                }

                UIUtils.SetActive(Go, true);

                ImgPhoto.SetIcon(photoId);
                LabelKey.SetText(key);
                LabelValue.SetText(value);
                LabelLevel.SetText(level.ToString());
                LabelName.SetText(name);
                LabelVip.SetText(vipLevel.ToString());
               
                // The badge image and the VIP label are shown or hidden together, hidden only when
                // the VIP level is 0.
                if (vipLevel == 0) {
                    vipImage.Visible = false;
                    LabelVip.Visible = false;
                } else {
                    vipImage.Visible = true;
                    LabelVip.Visible = true;
                }
            }
            /// <summary>
            /// Hides the row but keeps all widget references, unlike Release.
            /// </summary>
            public void ClearData() {
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Called by the panel's Destroy for each row. It destroys the image widgets the
            /// wrapper holds and only drops its references to the labels and the button.
            /// </summary>
            public void Release() {
                Go = null;

                if (ImgPhoto != null) {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }

                LabelLevel = null;
                LabelKey = null;
                LabelValue = null;
                LabelVip = null;
                LabelName = null;
                if (rankLeft != null) {
                    rankLeft.Destroy();
                    rankLeft = null;
                }
                if (rankCenter != null) {
                    rankCenter.Destroy();
                    rankCenter = null;
                }
                if (rankRight != null) {
                    rankRight.Destroy();
                    rankRight = null;
                }
                clickBtn = null;
            }
        }
        /// <summary>
        /// Name of the scroll list widget looked up in IntialValues.
        /// </summary>
        private const String ScrollTabName = "ScrollPanel";
        /// <summary>
        /// Prefix of the row items. Each created row is named ItemName plus its index, e.g.
        /// LJUIButtonRecordList0, and its button child has that same name.
        /// </summary>
        private const String ItemName = "LJUIButtonRecordList";
        /// <summary>
        /// Message name raised by OnTabClick after the selected index is stored; this panel does
        /// not refill itself on a tab click.
        /// </summary>
        public const String OnTabClickEvent = "OnTabClickEvent";

        private LJUIScrollist _scrollMember;
        private LJUILabel _labelItemVipLevel;
        private LJUILabel _labelItemLevel;
        private LJUILabel _labelItemName;
        private LJUILabel _labelItemKey;
        private LJUILabel _labelItemValue;
        private LJUIImage _vip;
        private LJUIImage _itemPhoto;
        private LJUIImage _itemSide;
        /// <summary>
        /// OnDataQuery casts its selected index straight to RankType, so the tab order follows the
        /// enum order.
        /// </summary>
        private LJUITab tab;
        private LJUIButton closeBtn;
        /// <summary>
        /// Set only by SetData; the re-query path and the row click read
        /// LJUIDataAllianceCharRank.Instance instead.
        /// </summary>
        private LJUIDataAllianceCharRank charInfo;

        //等级 icon
        private LJUIImage   selfRankLeft;
        /// <summary>
        /// Same one-icon or two-icon layout as the row rank icons, for the viewer's own bar.
        /// </summary>
        private LJUIImage selfRankCenter;
        private LJUIImage selfRankRight;

        /// <summary>
        /// Entry i belongs to row ItemName + i and to CharAlliacneInfos[i]. The list is rebuilt by
        /// each FillData and set to null by Destroy.
        /// </summary>
        private List<MemberWrapper> _members = new List<MemberWrapper>();

        public LJUIPanelAllianceCharRank(Int32 id)
            : base(id) {
        }

        /// <summary>
        /// Looks up the widgets of the player's own rank bar, the scroll list and the tabs. It then
        /// registers for changes on IdDtAlliance, which Destroy unregisters.
        /// </summary>
        public override void IntialValues() {
            // _labelItemKey binds LJUILabelNameSelfValue and _labelItemValue binds
            // LJUILabelNameSelfKey, the same pairing FillData uses for the row labels.
            _labelItemName = FindWidget<LJUILabel>("LJUILabelNameSelfName", null, true);
            _labelItemVipLevel = FindWidget<LJUILabel>("LJUILabelLevelInfoSelf", null, true);
            _labelItemLevel = FindWidget<LJUILabel>("LJUILabelLevelInfoRank2", null, true);
            _labelItemKey = FindWidget<LJUILabel>("LJUILabelNameSelfValue", null, true);
            _labelItemValue = FindWidget<LJUILabel>("LJUILabelNameSelfKey", null, true);
            _itemPhoto = FindWidget<LJUIImage>("LJUIImageHeroIconSelf",null,true);
            _itemSide = FindWidget<LJUIImage>("LJUIImageEquipSide2",null,true);
            selfRankLeft = FindWidget<LJUIImage>("LJUIImageRankBigSelf3", null, true);
            selfRankRight = FindWidget<LJUIImage>("LJUIImageRankBigSelf2", null, true);
            selfRankCenter = FindWidget<LJUIImage>("LJUIImageRankBigSelf4", null, true);
            _vip = FindWidget<LJUIImage>("LJUIImageVipSelf",null,true);
            _scrollMember = FindWidget<LJUIScrollist>(ScrollTabName, null, true);
            tab = FindWidget<LJUITab>("LJUITabGroup",null,true);
   
            // When the panel is opened from the alliance battle, the tab group is initialized with
            // 4; otherwise it is initialized with 0.
            if( LJUIDataAllianceBattle.Instance.fromAllianceBattle ){
                tab.InitTab(4);
            }else{
                tab.InitTab(0);
            }
            // Tab and close clicks are routed to OnTabClick and OnCloseBtnClick.
            tab.AddMsgHandler(this.OnTabClick);
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose",null,true);
            closeBtn.AddMsgHandler(this.OnCloseBtnClick);

            //注册消息
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAlliance,
                                                                        OnDataChange));
        }

        public override void Destroy() {
            // While isScaleDone is false, only delayDestroy is set: nothing is released and the
            // data handler stays registered.
            if (!isScaleDone) {
                delayDestroy = true;
                return;
            }
            //销毁消息
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAlliance,
                                                                    OnDataChange));

            _labelItemValue = null;
            _labelItemKey = null;
            _labelItemName = null;
            _labelItemLevel = null;
            if (selfRankLeft != null) {
                selfRankLeft.Destroy();
                selfRankLeft = null;
            }
            if (selfRankRight != null) {
                selfRankRight.Destroy();
                selfRankRight = null;
            }
            if (selfRankCenter != null) {
                selfRankCenter.Destroy();
                selfRankCenter = null;
            }

            if (_itemSide != null) {
                _itemSide.Destroy();
                _itemSide = null;
            }

            if (_itemPhoto != null) {
                _itemPhoto.Destroy();
                _itemPhoto = null;
            }

            // Each row releases its own images before the list is cleared. The null check lets a
            // later Destroy skip this part once _members is null.
            if (_members != null) {
                for (Int32 i = 0; i < _members.Count; i++) {
                    _members[i].Release();
                    _members[i] = null;
                }
                _members.Clear();
                _members = null;
            }

            // The base teardown runs last, after the panel's own widgets are released.
            base.Destroy();
        }

        /// <summary>
        /// The sender is the tab group. Its index is written to the shared rank data so that
        /// whoever handles OnTabClickEvent reads it from there.
        /// </summary>
        private void OnTabClick(System.Object obj) {
            LJUITab tab = (LJUITab)obj;
            LJUIDataAllianceCharRank.Instance.tabIndex =
                tab.GetSelectedIndex();
            SendMessage(OnTabClickEvent);
        }

        /// <summary>
        /// Returns false, with nothing filled, when base.SetData rejects the data. Data of any
        /// other type still returns true and leaves the list unchanged.
        /// </summary>
        public override Boolean SetData(LJUIData data) {
            if (base.SetData(data)) {
                if (data is LJUIDataAllianceCharRank) {
                    charInfo = data as LJUIDataAllianceCharRank;
                    FillData(charInfo);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reacts only to kick results on the alliance data. For each kick result, it shows the
        /// kick success message and queries IdDtAlliance again, so the list is rebuilt without the
        /// kicked member.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams) {
            // Several kick results in one change each show the message and send a separate query.
            if (data is LJDtAlliance) {
                for (Int32 i = 0; i < changeParams.Count; i++) {
                    LJDtOperationParam p = changeParams[i];
                    if (p is LJDtAlliance.OPAllianceKickRes) {
                        // String.Empty is passed as the extra text of the success message.
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_KICK_SUCCESS, String.Empty);

                        LJDtAlliance.QPAllianceAfter param = new LJDtAlliance.QPAllianceAfter();
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                    new LJMsgDtQuery(LJDataGlobal.IdDtAlliance,
                                                                     OnDataQuery, param));
                    }
                }
            }
        }

        /// <summary>
        /// Receives the query sent after a kick. It sets currentRankType from the selected tab
        /// index, e.g. index 2 becomes RankType value 2, and then refills from the shared instance.
        /// </summary>
        private void OnDataQuery(LJData data) {
            if (data is LJDtAlliance) {
                Int32 i = tab.GetSelectedIndex();
                LJUIDataAllianceCharRank.Instance.currentRankType=(LJUIDataAllianceCharRank.RankType)i;
                FillData(LJUIDataAllianceCharRank.Instance);
            }
        }


        /// <summary>
        /// Forwards the close click as the standard panel close message.
        /// </summary>
        private void OnCloseBtnClick(System.Object obj){
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }

        /// <summary>
        /// Scroll items and wrappers are cleared before the null and empty check. With null or
        /// empty data the list is therefore left empty, and the self bar keeps what it showed
        /// before.
        /// </summary>
        private void FillData(LJUIDataAllianceCharRank data) {
            _scrollMember.ClearItem();
            _members.Clear();
            
            if (data == null || data.CharAlliacneInfos.Count == 0) {
                return;
            }
          
            Int32 count = data.CharAlliacneInfos.Count;
            // Creates count rows; with 3 members they are LJUIButtonRecordList0 to
            // LJUIButtonRecordList2, matched by buttonName in the loop below.
            _scrollMember.CreateItems(count, ItemName);
            for (Int32 i = 0; i < count; i++) {
                String buttonName = ItemName + i;
                MemberWrapper member = new MemberWrapper();
                member.LabelName = _scrollMember.FindWidget<LJUILabel>(buttonName, "LJUILabelNameName");
                member.LabelKey = _scrollMember.FindWidget<LJUILabel>(buttonName, "LJUILabelNameValue");
                member.LabelValue = _scrollMember.FindWidget<LJUILabel>(buttonName, "LJUILabelNameKey");
                member.ImgPhoto = _scrollMember.FindWidget<LJUIImage>(buttonName, "LJUIImageHeroIcon");
                member.LabelVip = _scrollMember.FindWidget<LJUILabel>(buttonName, "LJUILabelLevelInfo");
                member.LabelLevel = _scrollMember.FindWidget<LJUILabel>(buttonName, "LJUILabelLevelInfoRank1");
                // 等级Icon
                member.rankLeft = _scrollMember.FindWidget<LJUIImage>(buttonName, "LJUIImageRankBig3");
                member.rankRight = _scrollMember.FindWidget<LJUIImage>(buttonName, "LJUIImageRankBig2");
                member.rankCenter = _scrollMember.FindWidget<LJUIImage>(buttonName, "LJUIImageRankBig4");
                member.vipImage = _scrollMember.FindWidget<LJUIImage>(buttonName, "LJUIImageVip");
                // 点击按钮
                member.clickBtn = _scrollMember.FindWidget<LJUIButton>(buttonName,buttonName);
                // Click handlers are added here, but userData is set later by the Update methods.
                // A click therefore uses the index written by the last Update call.
                member.clickBtn.AddMsgHandler(userMemberClick);

                _members.Add(member);
            }

            // If currentRankType matches none of these cases, the rows are created but keep their
            // prefab content.
            switch (data.currentRankType) {  
                case LJUIDataAllianceCharRank.RankType.TeamLevel:
                    UpdateRankLevel(data);
                    break;
                case LJUIDataAllianceCharRank.RankType.FightLevel:
                    UpdateRankFightValue(data);
                    break;
                case LJUIDataAllianceCharRank.RankType.DayContribution:
                    UpdateRankDayContribution(data);
                    break;
                case LJUIDataAllianceCharRank.RankType.weekContribution:
                    UpdateRankWeekContribution(data);
                    break;
                case LJUIDataAllianceCharRank.RankType.DonateBattleItem:
                    UpdateRankDonateItem(data);
                    break;
            }
        }

        //点击成员处理
        private void userMemberClick(System.Object obj) {
            // Handles a row click: it copies the clicked member into
            // LJUIDataAlliance.CurSelectMember and opens the promote panel only if the viewer may
            // act on that member.
            LJUIButton btn = obj as LJUIButton;

            //可能成员被踢掉，list是根据datachange刷新出来的
            int index =Convert.ToInt32( btn.userData );
            //初始化成员信息
            LJUIDataAlliance.MemberWrapper mem = new LJUIDataAlliance.MemberWrapper();
            mem.CharId = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].CharId;
            mem.Level = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].Level;
            mem.Name = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].Name;
            mem.Vocation = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].JobType;
            mem.Vip = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].VipRank;
            mem.PhotoId = LJUIDataAllianceCharRank.Instance.CharAlliacneInfos[index].LogoId;

            // CurSelectMember is set before the role checks, so it holds the clicked member even
            // when no panel opens.
            LJUIDataAlliance.Instance.CurSelectMember = mem;

            // The viewer's own role is read from the alliance data, and the member's role from the
            // wrapper just built.
            LJDtAlliance alliance = LJUIDataAlliance.Instance.AllianceDt;
            //自己是成员，啥也不干
            if (alliance.GetMyVocation() == LJAllianceJobType.Leaguer) {
                return;
            }
            //不能对自己操作
            if (LJPlayerSetting.Instance.GetCharId() == LJUIDataAlliance.Instance.CurSelectMember.CharId) {
                return;
            }
            //帮主不能操作
            if (LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Chairman) {
                return;
            }
            //长老不能操作长老
            if (LJUIDataAlliance.Instance.currentAllianceType == LJAllianceJobType.Presbyter
                &&
                LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Presbyter) {
                return;
            }

            // Reached only when the viewer is not a Leaguer, the target is neither the viewer nor
            // the Chairman, and it is not a Presbyter acting on another Presbyter.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAlliancePromote, true);
        }
        
        /// <summary>
        /// Fills each row with the ArmyLevelTeam caption and the member's level. It needs _members
        /// to have one entry per list item, which FillData creates just before. The rank is the
        /// position plus 1, so the list is expected to be in ranking order.
        /// </summary>
        private void UpdateRankLevel(LJUIDataAllianceCharRank data) {
            Int32 listCount = data.CharAlliacneInfos.Count;

            for (Int32 i = 0; i < listCount; i++) {
                LJCharAlliacneInfo info = data.CharAlliacneInfos[i];
                // Every wrapper receives data.charId, the id the self bar is matched against, not
                // the id of its own member.
                _members[i].charId = data.charId;
                // The row index is saved as text for userMemberClick to read back.
                _members[i].clickBtn.userData = i.ToString();
                _members[i].FillData(i + 1, info.LogoId, info.Level, (Int32)info.VipRank, info.Name, 
                    LJUIUtils.Instance.GetString("ArmyLevelTeam"), info.Level.ToString());
                //填充信息条
                if (info.CharId == data.charId) {
                    // Only the row whose CharId equals data.charId fills the self bar. If no row
                    // matches, the bar keeps its earlier values.
                    _labelItemName.SetText(info.Name);
                    _labelItemVipLevel.SetText(((Int32)(info.VipRank)).ToString());
                    _labelItemLevel.SetText(info.Level.ToString());
                    _labelItemKey.SetText(LJUIUtils.Instance.GetString("ArmyLevelTeam"));
                    _labelItemValue.SetText(info.Level.ToString());

                    // As in the rows, the self VIP badge and label are hidden together when the
                    // level is 0.
                    if ((Int32)(info.VipRank) == 0) {
                        _vip.Visible = false;
                        _labelItemVipLevel.Visible = false;
                    } else {
                        _vip.Visible = true;
                        _labelItemVipLevel.Visible = true;
                    }
                    // Uses the same icon rule as the rows, e.g. rank 12 shows UINewIcon1 on the
                    // left and UINewIcon2 on the right.
                    Int32 curRank = i+1;
                    if (curRank < 10) {
                        selfRankLeft.SetVisible(false);
                        selfRankRight.SetVisible(false);
                        selfRankCenter.SetVisible(true);
                        switch (curRank) {
                            case 1:
                                selfRankCenter.SetSpriteByName("UINewIcon1st");
                                break;
                            case 2:
                                selfRankCenter.SetSpriteByName("UINewIcon2nd");
                                break;
                            case 3:
                                selfRankCenter.SetSpriteByName("UINewIcon3rd");
                                break;
                            default:
                                selfRankCenter.SetSpriteByName("UINewIcon" + curRank.ToString());
                                break;
                        }
                        selfRankCenter.MakePixelPerfect();
                    } else {
                        selfRankLeft.SetVisible(true);
                        selfRankRight.SetVisible(true);
                        selfRankCenter.SetVisible(false);
                        selfRankLeft.SetSpriteByName("UINewIcon" + curRank / 10);
                        selfRankRight.SetSpriteByName("UINewIcon" + curRank % 10);
                        selfRankLeft.MakePixelPerfect();
                        selfRankRight.MakePixelPerfect();
                    }
                    
                    // The self portrait uses the same LogoId that the row's photo shows.
                    _itemPhoto.SetIcon(info.LogoId);
                }
                
            }
        }

        /// <summary>
        /// Works like UpdateRankLevel, but the caption is HeroFightPowerGuild and the value is the
        /// member's FightValue.
        /// </summary>
        private void UpdateRankFightValue(LJUIDataAllianceCharRank data) {
            Int32 listCount = data.CharAlliacneInfos.Count;

            for (Int32 i = 0; i < listCount; i++) {
                LJCharAlliacneInfo info = data.CharAlliacneInfos[i];
                _members[i].charId = data.charId;
                _members[i].clickBtn.userData = i.ToString();
                _members[i].FillData(i + 1, info.LogoId, info.Level, (Int32)info.VipRank, info.Name,
                    LJUIUtils.Instance.GetString("HeroFightPowerGuild"), info.FightValue.ToString());
                //填充信息条
                if (info.CharId == data.charId) {
                    _labelItemName.SetText(info.Name);
                    _labelItemVipLevel.SetText(((Int32)(info.VipRank)).ToString());
                    _labelItemLevel.SetText(info.Level.ToString());
                    _labelItemKey.SetText(LJUIUtils.Instance.GetString("HeroFightPowerGuild"));
                    // The self bar shows the fight value and its caption, while the level label
                    // still shows the member level.
                    _labelItemValue.SetText(info.FightValue.ToString());

                    if ((Int32)(info.VipRank) == 0) {
                        _vip.Visible = false;
                        _labelItemVipLevel.Visible = false;
                    } else {
                        _vip.Visible = true;
                        _labelItemVipLevel.Visible = true;
                    }
                    // Rank follows list position, so the fight list is expected to be sorted by
                    // the data source.
                    Int32 curRank = i + 1;
                    if (curRank < 10) {
                        selfRankLeft.SetVisible(false);
                        selfRankRight.SetVisible(false);
                        selfRankCenter.SetVisible(true);
                        switch (curRank) {
                            case 1:
                                selfRankCenter.SetSpriteByName("UINewIcon1st");
                                break;
                            case 2:
                                selfRankCenter.SetSpriteByName("UINewIcon2nd");
                                break;
                            case 3:
                                selfRankCenter.SetSpriteByName("UINewIcon3rd");
                                break;
                            default:
                                selfRankCenter.SetSpriteByName("UINewIcon" + curRank.ToString());
                                break;
                        }
                        selfRankCenter.MakePixelPerfect();
                    } else {
                        selfRankLeft.SetVisible(true);
                        selfRankRight.SetVisible(true);
                        selfRankCenter.SetVisible(false);
                        selfRankLeft.SetSpriteByName("UINewIcon" + curRank / 10);
                        selfRankRight.SetSpriteByName("UINewIcon" + curRank % 10);
                        selfRankLeft.MakePixelPerfect();
                        selfRankRight.MakePixelPerfect();
                    }

                    _itemPhoto.SetIcon(info.LogoId);
                }
                
            }
        }

        /// <summary>
        /// Works like UpdateRankLevel, but the caption is DevoteDay and the value is the member's
        /// Contribution.
        /// </summary>
        private void UpdateRankDayContribution(LJUIDataAllianceCharRank data) {
            Int32 listCount = data.CharAlliacneInfos.Count;

            for (Int32 i = 0; i < listCount; i++) {
                LJCharAlliacneInfo info = data.CharAlliacneInfos[i];
                _members[i].charId = data.charId;
                _members[i].clickBtn.userData = i.ToString();
                _members[i].FillData(i + 1, info.LogoId, info.Level, (Int32)info.VipRank, info.Name,
                    LJUIUtils.Instance.GetString("DevoteDay"), info.Contribution.ToString());
                //填充信息条
                if (info.CharId == data.charId) {
                    _labelItemName.SetText(info.Name);
                    _labelItemVipLevel.SetText(((Int32)(info.VipRank)).ToString());
                    _labelItemLevel.SetText(info.Level.ToString());
                    _labelItemKey.SetText(LJUIUtils.Instance.GetString("DevoteDay"));
                    // The daily ranking displays the Contribution field.
                    _labelItemValue.SetText(info.Contribution.ToString());

                    if ((Int32)(info.VipRank) == 0) {
                        _vip.Visible = false;
                        _labelItemVipLevel.Visible = false;
                    } else {
                        _vip.Visible = true;
                        _labelItemVipLevel.Visible = true;
                    }

                    // Rank 9 still uses the single center icon, UINewIcon9; rank 10 switches to
                    // UINewIcon1 and UINewIcon0.
                    Int32 curRank = i + 1;
                    if (curRank < 10) {
                        selfRankLeft.SetVisible(false);
                        selfRankRight.SetVisible(false);
                        selfRankCenter.SetVisible(true);
                        switch (curRank) {
                            case 1:
                                selfRankCenter.SetSpriteByName("UINewIcon1st");
                                break;
                            case 2:
                                selfRankCenter.SetSpriteByName("UINewIcon2nd");
                                break;
                            case 3:
                                selfRankCenter.SetSpriteByName("UINewIcon3rd");
                                break;
                            default:
                                selfRankCenter.SetSpriteByName("UINewIcon" + curRank.ToString());
                                break;
                        }
                        selfRankCenter.MakePixelPerfect();
                    } else {
                        selfRankLeft.SetVisible(true);
                        selfRankRight.SetVisible(true);
                        selfRankCenter.SetVisible(false);
                        selfRankLeft.SetSpriteByName("UINewIcon" + curRank / 10);
                        selfRankRight.SetSpriteByName("UINewIcon" + curRank % 10);
                        selfRankLeft.MakePixelPerfect();
                        selfRankRight.MakePixelPerfect();
                    }

                    _itemPhoto.SetIcon(info.LogoId);
                }
                
            }
        }

        /// <summary>
        /// Works like UpdateRankLevel, but the caption is DevoteWeek and the value is the member's
        /// WeekContribution.
        /// </summary>
        private void UpdateRankWeekContribution(LJUIDataAllianceCharRank data) {
            Int32 listCount = data.CharAlliacneInfos.Count;

            for (Int32 i = 0; i < listCount; i++) {
                LJCharAlliacneInfo info = data.CharAlliacneInfos[i];
                _members[i].charId = data.charId;
                _members[i].clickBtn.userData = i.ToString();
                _members[i].FillData(i + 1, info.LogoId, info.Level, (Int32)info.VipRank, info.Name,
                    LJUIUtils.Instance.GetString("DevoteWeek"), info.WeekContribution.ToString());
                //填充信息条
                if (info.CharId == data.charId) {
                    _labelItemName.SetText(info.Name);
                    _labelItemVipLevel.SetText(((Int32)(info.VipRank)).ToString());
                    _labelItemLevel.SetText(info.Level.ToString());
                    _labelItemKey.SetText(LJUIUtils.Instance.GetString("DevoteWeek"));
                    // The weekly ranking displays WeekContribution rather than Contribution.
                    _labelItemValue.SetText(info.WeekContribution.ToString());

                    if ((Int32)(info.VipRank) == 0) {
                        _vip.Visible = false;
                        _labelItemVipLevel.Visible = false;
                    } else {
                        _vip.Visible = true;
                        _labelItemVipLevel.Visible = true;
                    }

                    // Same position-based rank and icon rule as the other rankings.
                    Int32 curRank = i + 1;
                    if (curRank < 10) {
                        selfRankLeft.SetVisible(false);
                        selfRankRight.SetVisible(false);
                        selfRankCenter.SetVisible(true);
                        switch (curRank) {
                            case 1:
                                selfRankCenter.SetSpriteByName("UINewIcon1st");
                                break;
                            case 2:
                                selfRankCenter.SetSpriteByName("UINewIcon2nd");
                                break;
                            case 3:
                                selfRankCenter.SetSpriteByName("UINewIcon3rd");
                                break;
                            default:
                                selfRankCenter.SetSpriteByName("UINewIcon" + curRank.ToString());
                                break;
                        }
                        selfRankCenter.MakePixelPerfect();
                    } else {
                        selfRankLeft.SetVisible(true);
                        selfRankRight.SetVisible(true);
                        selfRankCenter.SetVisible(false);
                        selfRankLeft.SetSpriteByName("UINewIcon" + curRank / 10);
                        selfRankRight.SetSpriteByName("UINewIcon" + curRank % 10);
                        selfRankLeft.MakePixelPerfect();
                        selfRankRight.MakePixelPerfect();
                    }

                    _itemPhoto.SetIcon(info.LogoId);
                }
                
            }
        }

        /// <summary>
        /// Works like UpdateRankLevel, but the caption is HonourWeek and the value is the member's
        /// WeekHonour.
        /// </summary>
        private void UpdateRankDonateItem(LJUIDataAllianceCharRank data) {
            Int32 listCount = data.CharAlliacneInfos.Count;

            for (Int32 i = 0; i < listCount; i++) {
                LJCharAlliacneInfo info = data.CharAlliacneInfos[i];
                _members[i].charId = data.charId;
                _members[i].clickBtn.userData = i.ToString();
                _members[i].FillData(i + 1, info.LogoId, info.Level, (Int32)info.VipRank, info.Name,
                    LJUIUtils.Instance.GetString("HonourWeek"), info.WeekHonour.ToString());
                //填充信息条
                if (info.CharId == data.charId) {
                    _labelItemName.SetText(info.Name);
                    _labelItemVipLevel.SetText(((Int32)(info.VipRank)).ToString());
                    _labelItemLevel.SetText(info.Level.ToString());
                    _labelItemKey.SetText(LJUIUtils.Instance.GetString("HonourWeek"));
                    // The donation ranking displays the WeekHonour field under the HonourWeek
                    // caption.
                    _labelItemValue.SetText(info.WeekHonour.ToString());

                    if ((Int32)(info.VipRank) == 0) {
                        _vip.Visible = false;
                        _labelItemVipLevel.Visible = false;
                    } else {
                        _vip.Visible = true;
                        _labelItemVipLevel.Visible = true;
                    }

                    // Same position-based rank and icon rule as the other rankings; ranks 1 to 3
                    // use the 1st, 2nd and 3rd sprites.
                    Int32 curRank = i + 1;
                    if (curRank < 10) {
                        selfRankLeft.SetVisible(false);
                        selfRankRight.SetVisible(false);
                        selfRankCenter.SetVisible(true);
                        switch (curRank) {
                            case 1:
                                selfRankCenter.SetSpriteByName("UINewIcon1st");
                                break;
                            case 2:
                                selfRankCenter.SetSpriteByName("UINewIcon2nd");
                                break;
                            case 3:
                                selfRankCenter.SetSpriteByName("UINewIcon3rd");
                                break;
                            default:
                                selfRankCenter.SetSpriteByName("UINewIcon" + curRank.ToString());
                                break;
                        }
                        selfRankCenter.MakePixelPerfect();
                    } else {
                        selfRankLeft.SetVisible(true);
                        selfRankRight.SetVisible(true);
                        selfRankCenter.SetVisible(false);
                        selfRankLeft.SetSpriteByName("UINewIcon" + curRank / 10);
                        selfRankRight.SetSpriteByName("UINewIcon" + curRank % 10);
                        selfRankLeft.MakePixelPerfect();
                        selfRankRight.MakePixelPerfect();
                    }

                    // The portrait is set last, after the text fields and the rank icons of the
                    // self bar.
                    _itemPhoto.SetIcon(info.LogoId);
                }
                
            }
        }
    }
}
