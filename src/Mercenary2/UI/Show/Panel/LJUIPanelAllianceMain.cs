/*
 * Shows the player's alliance: a header with flag, name, id, level, member count, notice and
 * language; a scrollable member list; and buttons that route to other alliance panels. SetData
 * requests four data sets (function-open config, alliance, the player, alliance master config) and
 * registers change handlers for the alliance and the player. OnDataQuery stores each reply and
 * calls FillData once all four are present. OnDataChange reacts to alliance operation results by
 * showing messages, re-querying, or closing panels after a disband or quit. FillData rebuilds the
 * member rows each time, sorting the shared member list in place first. Destroy unregisters the
 * change handlers and the red-dot callback that SetData installed.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceMain : LJUIPanel
    {
        /// <summary>
        /// Neither name is used elsewhere in this class; RuleBtnClickEvent is the message sent by
        /// OnRuleBtnClick.
        /// </summary>
        public const string CoinTipsBtnClickEvent = "CoinTipsBtnClickEvent";
        public const string RuleBtnClickEvent = "RuleBtnClickEvent";
        /// <summary>
        /// Prefix of the scroll-list row names. Row i is looked up as ItemName followed by i, so
        /// row 0 is "Item10" and row 1 is "Item11".
        /// </summary>
        private const string ItemName = "Item1";
        private LJUIImage _imgAllianceFlag;
        private LJUILabel _labelAllianceName;
        private LJUILabel _labelAllianceId;
        private LJUILabel _labelAllianceMemNum;
        private LJUILabel _labelAllianceNotice;
        private LJUILabel _labelWorshipNum;
        private LJUIButton _btnClose;
        private LJUIButton _btnManager;
        private LJUIButton _btnAllianceMission;
        private LJUIButton _btnAllianceGold;
        private LJUIButton _btnAllianceRank;
        private LJUIButton _btnAllianceFight;
        private LJUIButton _btnAllianceDonate;
        private LJUIButton _btnAllianceBattleShop;
        private LJUIButton _btnQuit;
        private LJUIScrollist _scrollMember;
        private LJUILabel _curAllianceLanguage;
        private LJUIButton _mainRule;
        private LJUIImage _imgRedWipe;

        /// <summary>
        /// One wrapper per visible row. Index i matches member i of the sorted CharAlliacneInfos
        /// list and the userData string on row i's button.
        /// </summary>
        private List<MemberWrapper> _members = new List<MemberWrapper>();
        /// <summary>
        /// Child object that FillData activates the first time data is filled.
        /// </summary>
        private GameObject _go;
        private GameObject _FactionNaMeBg;
        private GameObject _EquipSide;
        private LJUILabel AllianceLevel;
        private LJUIButton _btnAllianceScience;


        /// <summary>
        /// Latest alliance data from SetData, a query reply or an AfterRes/LevelUpRes change.
        /// FillData reads it.
        /// </summary>
        private LJDtAlliance _dtAlliance;
        private LJDtPlayerMe playerMe;
        /// <summary>
        /// Alliance master config. FillData needs it, and OnClickBtnQuit reads its first tab for
        /// the quit wait time.
        /// </summary>
        private LJDtAllianceMasterCfg _allianceCfg;
        /// <summary>
        /// Function-open config, used by OnClickAllianceMission to report the required level when
        /// the alliance world is locked.
        /// </summary>
        private LJDtFunctionOpenCfg _cfgFunOpen;
        private int delayTimerId = -1;

        /// <summary>
        /// Set when an alliance battle reply arrives. That only happens after
        /// OnClickAllianceMission sends its query.
        /// </summary>
        private LJDtAllianceBattle _alliancebattle;

        public LJUIPanelAllianceMain(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Looks up every widget by its prefab name and wires button handlers. Only the science
        /// button is null-checked; a missing widget among the others throws here.
        /// </summary>
        public override void IntialValues()
        {
            _imgAllianceFlag = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            _labelAllianceName = FindWidget<LJUILabel>("LJUILabelAllianceName");
            _labelAllianceId = FindWidget<LJUILabel>("LJUILabelAllianceIdValue");
            _labelAllianceMemNum = FindWidget<LJUILabel>("LJUILabelAllianceNumValue");
            _labelAllianceNotice = FindWidget<LJUILabel>("LJUILabelAllianceDecInfo");
            _labelWorshipNum = FindWidget<LJUILabel>("LJUILabelWorshipValue");
            _btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnManager = FindWidget<LJUIButton>("LJUIButtonControl");
            _btnAllianceMission = FindWidget<LJUIButton>("LJUIButtonControl3");
            _btnAllianceGold = FindWidget<LJUIButton>("LJUIButtonControl2");
            _btnAllianceFight = FindWidget<LJUIButton>("LJUIButtonControl1");
            _btnAllianceBattleShop = FindWidget<LJUIButton>("LJUIButtonControl6");
            _btnAllianceDonate = FindWidget<LJUIButton>("LJUIButtonControl7");
            _btnQuit = FindWidget<LJUIButton>("4LJUIButtonExit");
            _scrollMember = FindWidget<LJUIScrollist>("ScrollPanel1");
            _go = FindChild("LJUIActive", cachedTransform).gameObject;
            _curAllianceLanguage = FindWidget<LJUILabel>("LJUILabeFactionLgNm");
            _mainRule = FindWidget<LJUIButton>("LJUIButtonEngraveState");
            _FactionNaMeBg = FindChild("LJUIImageFactionNaMeBg", cachedTransform).gameObject;
            _EquipSide = FindChild("LJUIImageEquipSide", cachedTransform).gameObject;
            AllianceLevel = FindWidget<LJUILabel>("LJUILabelFactionNature");
            _btnAllianceScience = FindWidget<LJUIButton>("LJUIButtonControl5");
            if (_btnAllianceScience != null)
            {
                _btnAllianceScience.AddMsgHandler(OnClickAllianceScience);
            }
            _btnAllianceRank = FindWidget<LJUIButton>("LJUIButtonControl4");
            // The red dot stays hidden until an alliance request-list result sets
            // LJUIDataAlliance.ShowRedApplyWipe and ShowRedWipe runs.
            _imgRedWipe = FindWidget<LJUIImage>("LJUIImageNotice3");
            _imgRedWipe.SetVisible(false);
            _FactionNaMeBg.SetActive(false);
            _EquipSide.SetActive(false);
            _mainRule.AddMsgHandler(OnRuleBtnClick);
            _btnClose.AddMsgHandler(OnClickBtnClose);
            _btnManager.AddMsgHandler(OnClickBtnManager);
            _btnQuit.AddMsgHandler(OnClickBtnQuit);
            _btnAllianceMission.AddMsgHandler(OnClickAllianceMission);
            _btnAllianceGold.AddMsgHandler(OnClickAllianceGold);
            _btnAllianceFight.AddMsgHandler(OnClickAllianceFight);
            _btnAllianceDonate.AddMsgHandler(OnClickAllianceDonate);
            _btnAllianceBattleShop.AddMsgHandler(OnClickAllianceBattleShop);
            _btnAllianceRank.AddMsgHandler(OnClickAllianceRank);
            // Blanks the header labels so nothing stale shows before the queries in SetData
            // return.
            InitalUI();
        }

        /// <summary>
        /// Returns false without sending anything if the base class rejects the data. Otherwise it
        /// starts the asynchronous loads that end in FillData.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (!base.SetData(data))
            {
                return false;
            }
            // Uses the alliance data already cached in LJUIDataAlliance. If the other three data
            // sets arrive before the alliance query, FillData can still run from this value.
            _dtAlliance = LJUIDataAlliance.Instance.AllianceDt;
            // Lets LJUIDataAlliance refresh this panel's red dot. Destroy sets it back to null so
            // the shared object stops calling into a torn-down panel.
            LJUIDataAlliance.Instance.CheckMainShowRedWipeEvent = ShowRedWipe;
            LJUIDataAlliance.Instance.GetIcons();
            LJDtAlliance.QPAllianceAfter query = new LJDtAlliance.QPAllianceAfter();
            // Refresh = true on the alliance query; the re-query in OnDataChange after setting or
            // member changes does not set it.
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgFunctionOpen, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, query));
            // Change handlers added here must be removed by matching LJMsgDtDelChangeHandler
            // messages in Destroy.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster, OnDataQuery, new LJData.QPAll()));
            return true;
        }

        /// <summary>
        /// If the opening scale animation has not finished, it only sets delayDestroy and returns,
        /// releasing nothing yet.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            LJUIDataAlliance.Instance.CheckMainShowRedWipeEvent = null;
            // Removes exactly the two change handlers that SetData added, so OnDataChange stops
            // receiving alliance and player updates.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            if (_imgAllianceFlag != null)
            {
                _imgAllianceFlag.Destroy();
                _imgAllianceFlag = null;
            }
            if (_imgRedWipe != null)
            {
                _imgRedWipe.Destroy();
                _imgRedWipe = null;
            }
            _mainRule = null;
            _btnAllianceRank = null;
            _labelAllianceName = null;
            _labelAllianceId = null;
            _labelAllianceMemNum = null;
            _labelAllianceNotice = null;
            _labelWorshipNum = null;
            _btnClose = null;
            _btnManager = null;
            _btnQuit = null;
            _scrollMember = null;
            _go = null;
            _dtAlliance = null;
            _curAllianceLanguage = null;
            // Each row wrapper destroys its images before the list is cleared and set to null.
            if (_members != null)
            {
                for (int i = 0; i < _members.Count; i++)
                {
                    _members[i].Release();
                    _members[i] = null;
                }
                _members.Clear();
                _members = null;
            }
            _FactionNaMeBg = null;
            _EquipSide = null;
            AllianceLevel = null;
            base.Destroy();
        }

        /// <summary>
        /// Handles pushed alliance and player changes. For the alliance it walks every operation
        /// result in changeParams. A disband or quit result returns at once, skipping the remaining
        /// results and the final FillData.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // A null cachedTransform means the panel's objects are gone, so nothing is updated.
            if (cachedTransform == null)
                return;
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtAlliance)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // The six results that change settings, notice, membership or roles each show
                    // an info message and then trigger a fresh alliance query.
                    if (param is LJDtAlliance.OPAllianceProcessJoinRes || param is LJDtAlliance.OPAllianceSettingRes || param is LJDtAlliance.OPAllianceSetNoticeRes || param is LJDtAlliance.OPAllianceKickRes || param is LJDtAlliance.OPAllianceHandOverRes || param is LJDtAlliance.OPAlliancePresbyterRes)
                    {
                        if (param is LJDtAlliance.OPAllianceSettingRes)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(59,string.Empty);
                        }
                        if (param is LJDtAlliance.OPAllianceSetNoticeRes)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(58, string.Empty);
                        }
                        if (param is LJDtAlliance.OPAllianceHandOverRes)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(60, string.Empty);
                        }
                        if (param is LJDtAlliance.OPAlliancePresbyterRes || param is LJDtAlliance.OPAllianceKickRes)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(61, string.Empty);
                        }
                        if (param is LJDtAlliance.OPAllianceProcessJoinRes)
                        {
                            LJDtAlliance.OPAllianceProcessJoinRes operate = param as LJDtAlliance.OPAllianceProcessJoinRes;
                            // && binds tighter than ||, so message 61 shows for an accepted
                            // request, or for a refused one while the alliance is not full. A
                            // refusal when full shows nothing.
                            if (operate.Res.RequestType == LJRequestType.Refuse && !(_dtAlliance.CheckMemberIsFull()) || operate.Res.RequestType == LJRequestType.OK)
                            {
                                LJUIUtils.Instance.ShowUIErrorInfo(61, string.Empty);
                            }
                        }
                        // 当前联盟信息有变化，发送查询请求
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
                    }

                    // An accepted join request also sends a second alliance query, this one with
                    // Refresh = true, besides the one sent above.
                    if (param is LJDtAlliance.OPAllianceProcessJoinRes)
                    {
                        LJDtAlliance.OPAllianceProcessJoinRes operate = param as LJDtAlliance.OPAllianceProcessJoinRes;
                        if (operate.Res.RequestType == LJRequestType.OK)
                        {
                            LJDtAlliance.QPAllianceAfter query = new LJDtAlliance.QPAllianceAfter();
                            query.Refresh = true;
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, query));
                        }
                    }
                    // After a disband the player's own data is re-queried with no callback, a
                    // dialog is shown and the begin and manager panels are hidden.
                    if (param is LJDtAlliance.OPAllianceDisbandRes)
                    {
                        LJDtPlayer.QPBase query = new LJDtPlayer.QPBase();
                        query.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, query));
                        string yes = LJUIUtils.Instance.GetString("Yes");
                        string tip = LJUIUtils.Instance.GetString("SorryAllianceDown");
                        LJUIUtils.Instance.ShowUIDialog(tip, yes, string.Empty, DialogStyle.OK);
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
                        return;
                    }
                    if (param is LJDtAlliance.OPAllianceQuitRes)
                    {//退出联盟成功，发送查询自身联盟信息
                        string yes = LJUIUtils.Instance.GetString("Yes");
                        string tip = LJUIUtils.Instance.GetString("NinQuitAllianceOk");
                        LJUIUtils.Instance.ShowUIDialog(tip, yes, string.Empty, DialogStyle.OK);
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
                        LJDtPlayer.QPBase query = new LJDtPlayer.QPBase();
                        query.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, query));
                        return;
                    }
                    if (param is LJDtAlliance.OPAllianceAfterRes)
                    {
                        _dtAlliance = data as LJDtAlliance;
                    }
                    // A non-empty request list turns the applications red dot on; a null or empty
                    // list turns it off.
                    if (param is LJDtAlliance.OPAllianceGetRequestListRes)
                    {
                        LJDtAlliance.OPAllianceGetRequestListRes operate = param as LJDtAlliance.OPAllianceGetRequestListRes;

                        if (operate.Res.RequestInfos != null && operate.Res.RequestInfos.Count > 0)
                        {
                            LJUIDataAlliance.Instance.ShowRedApplyWipe = true;
                        }
                        else
                        {
                            LJUIDataAlliance.Instance.ShowRedApplyWipe = false;
                        }
                        ShowRedWipe();
                    }
                    if (param is LJDtAlliance.OPAllianceLevelUpRes)
                    {
                        _dtAlliance = data as LJDtAlliance;
                    }
                }
            }
            // Fills only when alliance, player and master config are all present. Unlike
            // OnDataQuery, it does not wait for the function-open config.
            if (_dtAlliance != null && playerMe != null && _allianceCfg != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// Receives every query reply sent from this panel and dispatches by the reply's runtime
        /// type.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (cachedTransform == null)
            {
                return;
            }
            if (data is LJDtAlliance)
            {
                _dtAlliance = data as LJDtAlliance;
                // Publishes the alliance to shared UI singletons. AlliancePdt gets the same object
                // through "as" and so is null if it is not an LJPDtAlliance.
                LJUIDataAlliance.Instance.AllianceDt = _dtAlliance;
                LJUIDataAllianceTuituData.Instance.AlliancePdt = data as LJPDtAlliance;
                LJUIDataAllianceBattle.Instance.AlliancePeople = _dtAlliance.AllianceData.CharAlliacneInfos.Count;//刷新联盟人数处理神像用
                // Each alliance reply asks for the join request list. That result arrives in
                // OnDataChange as OPAllianceGetRequestListRes and sets the red dot.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceGetRequestList()));
                if (LJUIDataMain.Instance.UpdateAllianceInfo != null)
                {
                    LJUIDataMain.Instance.UpdateAllianceInfo();
                }
            }

            if(data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;;
            }

            if (data is LJDtAllianceMasterCfg)
            {
                _allianceCfg = data as LJDtAllianceMasterCfg;
            }

            // Only the battle-info query from OnClickAllianceMission targets this data set with
            // this callback, so its reply moves straight into the fight.
            if (data is LJDtAllianceBattle)
            {
                _alliancebattle = data as LJDtAllianceBattle;
                gotoWorldFight();
            }

            if (data is LJDtFunctionOpenCfg)
            {
                _cfgFunOpen = data as LJDtFunctionOpenCfg;
            }

            // FillData waits for all four data sets. Each later reply of any of them fills the
            // panel again.
            if (_dtAlliance != null && playerMe != null && _allianceCfg != null && _cfgFunOpen != null)
            {
                FillData();
            }
        }

        private void InitalUI()
        {
            _imgAllianceFlag.Visible = false;
            _labelAllianceName.SetText(string.Empty,0);
            _labelAllianceId.SetText(string.Empty,0);
            _labelAllianceMemNum.SetText(string.Empty,0);
            _labelAllianceNotice.SetText(string.Empty,0);
        }

        /// <summary>
        /// Rebuilds the whole panel from _dtAlliance. Callers reach it only with playerMe set,
        /// which the own-member check below depends on.
        /// </summary>
        private void FillData()
        {
            if (!_go.activeSelf)
            {
                UIUtils.SetActive(_go, true);
            }
            // Clearing rows and wrappers first keeps a repeated fill from duplicating rows. When
            // alliance data is missing, the list is left empty.
            _scrollMember.ClearItem();
            _members.Clear();
            if (_dtAlliance == null || _dtAlliance.AllianceData == null)
            {
                return;
            }
            AllianceLevel.SetText(_dtAlliance.Level.ToString(),0);
            _btnManager.Visible = false;
            _btnQuit.Visible = true;
            _imgAllianceFlag.Visible = true;
            _imgAllianceFlag.SetIcon(_dtAlliance.AllianceData.LogoId);
            _labelAllianceName.SetText(_dtAlliance.AllianceData.Name,0);
            _labelAllianceId.SetText(_dtAlliance.AllianceData.Alliance.ToString(),0);
            // Current members over the configured maximum, e.g. 12 members with MaxNumber 30 gives
            // "12/30".
            string mem = string.Format("{0}/{1}", _dtAlliance.AllianceData.CharAlliacneInfos.Count, LJUIUtils.Instance.GetAllianceMasterTab().MaxNumber);
            _labelAllianceMemNum.SetText(mem,0);
            // Only the default notice (the text key InitManifesto) is localized.
            string notice = _dtAlliance.AllianceData.Notice;
            _labelAllianceNotice.SetText(notice == LJUIUtils.Instance.GetAllianceMasterTab().InitManifesto ? LJUIUtils.Instance.GetString(notice) : notice, 0);
            _labelWorshipNum.Visible = false;
            LJDtAllianceMasterTab cfg = _allianceCfg.GetTab(0) as LJDtAllianceMasterTab;
            // The alliance's language index is turned into a language keyword, then into a
            // localized string.
            string lanString = LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(_dtAlliance.AllianceData.Language));
            _curAllianceLanguage.SetText(lanString,0);
            LJUIDataAlliance.Instance.currentAllianceType = _dtAlliance.GetMyVocation();
            // By default the manager button is hidden and quit shown. A Chairman gets manager and
            // loses quit; a Presbyter gets manager and keeps quit.
            if (_dtAlliance.GetMyVocation() == LJAllianceJobType.Chairman)
            {
                _btnManager.Visible = true;
                _btnQuit.Visible = false;
            }

            if (_dtAlliance.GetMyVocation() == LJAllianceJobType.Presbyter)
            {
                _btnManager.Visible = true;
            }
            int total = _dtAlliance.AllianceData.CharAlliacneInfos.Count;
            if (total > 0)
            {
                // Creates all rows first, then binds a wrapper and the row button for each. Each
                // button's userData carries the row index used by OnClickBtnMember.
                _scrollMember.CreateItems(total, ItemName);
                for (int i = 0; i < total; i++)
                {
                    string itemName = ItemName + i;
                    // Wrapper
                    MemberWrapper wrapper = new MemberWrapper();
                    wrapper.Go = FindChild(itemName, cachedTransform).gameObject;
                    wrapper.ImgPhoto = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageEquipIcon");
                    wrapper.ImgSide = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageEquipSide");
                    wrapper.LabelLevel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelLevel");
                    wrapper.LabelName = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelArmyName");
                    wrapper.LabelVocation = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelLimit");
                    wrapper.BtnWorship = _scrollMember.FindWidget<LJUIButton>(itemName, "LJUIButtonWarship");
                    wrapper.dayContribution = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelDevoteDayNm");
                    wrapper.weakContribution = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelDevoteWeekNm");
                    _members.Add(wrapper);
                    LJUIButton button = _scrollMember.FindWidget<LJUIButton>(itemName, "LJUIButtonAlliance");
                    button.userData = i.ToString();
                    button.AddMsgHandler(OnClickBtnMember);
                }
                // Sorting runs after rows exist but before they are filled, so row i shows the
                // i-th member in sorted order.
                RankMemberInfos();
                for (int i = 0; i < total; i++)
                {
                    LJCharAlliacneInfo member = _dtAlliance.AllianceData.CharAlliacneInfos[i];
                    // Records the player's own daily contribution in LJUIDataMain while filling.
                    if (member.CharId == this.playerMe.CharId)
                    {
                        LJUIDataMain.Instance.dayContribution = member.Contribution;
                    }
                    _members[i].FillData(member.CharId, member.LogoId, member.VipRank, member.Level, member.Name, member.JobType,member.Contribution,member.WeekContribution);
                }
                // The name background and flag side appear only when the alliance has at least one
                // member.
                _FactionNaMeBg.SetActive(true);
                _EquipSide.SetActive(true);
            }
            ResetNGUITable("ScrollPanel");
        }

        /// <summary>
        /// Mirrors the shared ShowRedApplyWipe flag. It is called directly and through the callback
        /// installed in SetData.
        /// </summary>
        private void ShowRedWipe()
        {
            _imgRedWipe.SetVisible(LJUIDataAlliance.Instance.ShowRedApplyWipe);
        }

        /// <summary>
        /// Opens the promote panel for the clicked member when the viewer's role allows it. The
        /// selection is stored before the checks, so it changes even when no panel opens.
        /// </summary>
        private void OnClickBtnMember(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            int index = Convert.ToInt32(btn.userData);
            LJUIDataAlliance.Instance.CurSelectMember = _members[index].ConvertMemberData();
            // Plain members cannot manage anyone. Nobody can manage themselves or the chairman.
            if (_dtAlliance.GetMyVocation() == LJAllianceJobType.Leaguer)
            {
                return;
            }
            if (LJPlayerSetting.Instance.GetCharId() == LJUIDataAlliance.Instance.CurSelectMember.CharId)
            {
                return;
            }
            if (LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Chairman)
            {
                return;
            }
            // A Presbyter cannot act on another Presbyter. E.g. a Chairman clicking a Presbyter
            // opens the panel; a Presbyter clicking a Presbyter does not.
            if ((LJUIDataAlliance.Instance.currentAllianceType == LJAllianceJobType.Presbyter) &&
                (LJUIDataAlliance.Instance.CurSelectMember.Vocation == LJAllianceJobType.Presbyter))
            {
                return;
            }
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAlliancePromote, true, true, false);
        }

        private void OnRuleBtnClick(object obj)
        {
            SendMessage(RuleBtnClickEvent);
        }

        private void OnClickBtnClose(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnClickBtnManager(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceManager, true, true, false);
        }

        /// <summary>
        /// One member row: its widgets plus a copy of the member's values, which ConvertMemberData
        /// hands to other alliance panels.
        /// </summary>
        public class MemberWrapper
        {
            public string CharId;
            public int PhotoId;
            public int Level;
            public string Name;
            public LJAllianceJobType Vocation;
            public LJVipRankEnum Vip;
            public int day;
            public int weak;
            public GameObject Go;
            public LJUIImage ImgPhoto;
            public LJUIImage ImgSide;
            public LJUILabel LabelLevel;
            public LJUILabel LabelName;
            public LJUILabel LabelVocation;
            public LJUIButton BtnWorship;
            public LJUILabel dayContribution;
            public LJUILabel weakContribution;
            /// <summary>
            /// Copies the member values, activates the row and writes them to its widgets.
            /// </summary>
            public void FillData(string charId, int photoId, LJVipRankEnum vip, int level, string name, LJAllianceJobType vocation, int day, int weak)
            {
                this.CharId = charId;
                this.PhotoId = photoId;
                this.Level = level;
                this.Name = name;
                this.Vocation = vocation;
                this.Vip = vip;
                this.weak = weak;
                this.day = day;
                UIUtils.SetActive(this.Go, true);
                this.ImgPhoto.SetIcon(photoId);
                // Any VIP rank above VipRank0 gets the VIP frame; rank 0 gets the plain quality
                // frame.
                if (vip != LJVipRankEnum.VipRank0)
                {
                    this.ImgSide.SetSpriteByName("UINewIconVipSide");
                }
                else
                {
                    this.ImgSide.SetSpriteByName("UINewIconHeroQuality1");
                }
                this.LabelLevel.SetText(level.ToString(),0);
                this.LabelName.SetText(name,0);
                // The contribution labels are optional in the row prefab, so each is null-checked.
                if (dayContribution != null)
                {
                    dayContribution.SetText(day.ToString(),0);
                }
                if (weakContribution != null)
                {
                    weakContribution.SetText(weak.ToString(),0);
                }
                // None shows an empty role. A vocation outside these four leaves the label
                // unchanged.
                if (vocation == LJAllianceJobType.None)
                {
                    LabelVocation.SetText(string.Empty,0);
                }
                if (vocation == LJAllianceJobType.Chairman)
                {
                    LabelVocation.SetTextByKeyWord("Chairman", string.Empty, string.Empty);
                }
                if (vocation == LJAllianceJobType.Leaguer)
                {
                    LabelVocation.SetTextByKeyWord("Member", string.Empty, string.Empty);
                }
                if (vocation == LJAllianceJobType.Presbyter)
                {
                    LabelVocation.SetTextByKeyWord("OldMan", string.Empty, string.Empty);
                }
            }

            /// <summary>
            /// Returns a new LJUIDataAlliance.MemberWrapper holding only the data fields, without
            /// the widget references.
            /// </summary>
            public LJUIDataAlliance.MemberWrapper ConvertMemberData()
            {
                return new LJUIDataAlliance.MemberWrapper
                {
                    CharId = CharId,
                    PhotoId = PhotoId,
                    Level = Level,
                    Name = Name,
                    Vocation = Vocation,
                    Vip = Vip,
                    day = day,
                    weak = weak
                };
            }
            public void ClearData()
            {
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys the two images this row owns and drops every other widget reference without
            /// destroying it.
            /// </summary>
            public void Release()
            {
                Go = null;
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }
                if (ImgSide != null)
                {
                    ImgSide.Destroy();
                    ImgSide = null;
                }
                LabelLevel = null;
                LabelName = null;
                LabelVocation = null;
                BtnWorship = null;
                weakContribution = null;
                dayContribution = null;
            }
        }

        /// <summary>
        /// Asks for confirmation before quitting. The tip's placeholder gets OneWaitTime divided by
        /// 3600, e.g. 86400 gives 24.
        /// </summary>
        private void OnClickBtnQuit(object obj)
        {
            string btnStr = LJUIUtils.Instance.GetString("Yes");
            string btnStr2 = LJUIUtils.Instance.GetString("No");
            string tip = LJUIUtils.Instance.GetString("QuitAllianceInfo1");
            LJDtAllianceMasterTab _allianceTab = _allianceCfg.GetTab(0) as LJDtAllianceMasterTab;

            tip = string.Format(tip, _allianceTab.OneWaitTime / 3600);

            LJUIUtils.Instance.ShowUIDialog(tip, btnStr,
                btnStr2, DialogStyle.OK_CLOSE, delegate(object obje) {
                    // The choice is read from LJUIDataDialog.Instance.operate rather than from the
                    // callback argument. The quit operation is sent only on Ok, and its result
                    // comes back through OnDataChange.
                    if (LJUIDataDialog.Instance.operate == OperateType.Ok)
                    {
                        LJDtAlliance.OPAllianceQuit op = new LJDtAlliance.OPAllianceQuit();
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, op));
                    }
                });
        }
        /// <summary>
        /// Enters the alliance world fight through two steps: a battle-info query here, and
        /// gotoWorldFight when OnDataQuery gets the reply.
        /// </summary>
        void OnClickAllianceMission(object obj)
        {

            if (!LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.AllianceWorld, false))
            {
                // Function-open tab 21 supplies the level shown in the locked tip. If that tab is
                // missing, the click does nothing.
                LJDtFunctionOpenTab cdt = _cfgFunOpen.GetTab(21) as LJDtFunctionOpenTab;//从联盟世界副本入口处开启
                if (cdt == null)
                {
                    return;
                }
                LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("E_C13"), cdt.OpenLevel));
            }
            else
            {
                // Even when the function is open, a closed alliance world shows error 131 and
                // sends no query.
                if (_dtAlliance.IsAllianceWorldClose)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(131, string.Empty);
                    return;
                }
                LJDtAllianceBattle.QPAllianceBattleInfo query = new LJDtAllianceBattle.QPAllianceBattleInfo();
                query.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, query));
            }
        }

        /// <summary>
        /// Requests a refresh of the alliance battle records with no callback, hides the begin
        /// panel and starts the AllianceWorldFight.
        /// </summary>
        private void gotoWorldFight()
        {
            //查询联盟战斗记录
            LJDtAllianceBattle.QPAllianceBattleAllianceRecord query = new LJDtAllianceBattle.QPAllianceBattleAllianceRecord();
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, null, query));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
            LJUIHelperFight.Instance.GoToFight(LJFightType.AllianceWorldFight,string.Empty);
        }

        void OnClickAllianceRank(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceCharRank, true, false, true);
        }

        void OnClickAllianceGold(object obj)
        {
            LJUIDataShop.Instance.GoToShop(LJShopType.ShopAlliance);
        }

        void OnClickAllianceFight(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleBegin, true, false, true);
        }

        /// <summary>
        /// MainToDonate marks that the donate panel was opened from this panel. This panel hides
        /// itself before the donate panel is shown.
        /// </summary>
        void OnClickAllianceDonate(object obj)
        {
            LJUIDataAllianceBattle.Instance.MainToDonate = true;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleDonateMain, true, false, true);
            return;
        }
        /// <summary>
        /// The shop counterpart of the donate handler, setting MainToshop before switching panels.
        /// </summary>
        void OnClickAllianceBattleShop(object obj)
        {
            LJUIDataAllianceBattle.Instance.MainToshop = true;
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleShop, true, false, true);
            return;
        }

        /// <summary>
        /// Hides both the begin panel and this panel before opening the science panel.
        /// </summary>
        void OnClickAllianceScience(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleTelenologymain, true, false, true);
        }

        /// <summary>
        /// Sorts the shared member list in place with four stable passes, so the last pass is the
        /// main key. Result: lower JobType first; ties by higher weekly contribution, then higher
        /// daily contribution, then higher level. E.g. two members with equal job and weekly
        /// contribution and daily 50 vs 30 put the 50 first.
        /// </summary>
        private void RankMemberInfos()
        {
            BubbleSortTeamLevel(_dtAlliance.AllianceData.CharAlliacneInfos);
            BubbleSortDayContribution(_dtAlliance.AllianceData.CharAlliacneInfos);
            BubbleSortWeakContribution(_dtAlliance.AllianceData.CharAlliacneInfos);
            BubbleSortJobType(_dtAlliance.AllianceData.CharAlliacneInfos);
        }
        /// <summary>
        /// Bubble sort, highest Level first. Each pass walks from the end down to i and carries the
        /// largest remaining value to position i. It stops early after a pass with no swap. Lists
        /// of 0 or 1 items are untouched.
        /// </summary>
        void BubbleSortTeamLevel(List<LJCharAlliacneInfo> infos)
        {
            int count = infos.Count;
            int i = 0;
            int j = 0;
            LJCharAlliacneInfo temp;
            int isExchange = 0;
            for (i = 0; i < count - 1; i++)
            {
                isExchange = 0;
                for (j = count - 1; j > i; j--)
                {
                    // A strict comparison never swaps equal levels, which keeps the sort stable.
                    // RankMemberInfos relies on this.
                    if (infos[j].Level > infos[j - 1].Level)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        isExchange = 1;
                    }

                }
                if (isExchange == 0)
                    break;
            }
        }

        /// <summary>
        /// Same bubble sort keyed on daily Contribution, highest first, stable for ties.
        /// </summary>
        void BubbleSortDayContribution(List<LJCharAlliacneInfo> infos)
        {
            int count = infos.Count;
            int i = 0;
            int j = 0;
            LJCharAlliacneInfo temp;
            int isExchange = 0;
            for (i = 0; i < count - 1; i++)
            {
                isExchange = 0;
                for (j = count - 1; j > i; j--)
                {
                    if (infos[j].Contribution > infos[j - 1].Contribution)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        isExchange = 1;
                    }

                }
                if (isExchange == 0)
                    break;
            }
        }
        /// <summary>
        /// Same bubble sort keyed on WeekContribution, highest first, stable for ties.
        /// </summary>
        void BubbleSortWeakContribution(List<LJCharAlliacneInfo> infos)
        {
            int count = infos.Count;
            int i = 0;
            int j = 0;
            LJCharAlliacneInfo temp;
            int isExchange = 0;
            for (i = 0; i < count - 1; i++)
            {
                isExchange = 0;
                for (j = count - 1; j > i; j--)
                {
                    if (infos[j].WeekContribution > infos[j - 1].WeekContribution)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        isExchange = 1;
                    }

                }
                if (isExchange == 0)
                    break;
            }
        }
        /// <summary>
        /// Same bubble sort keyed on JobType, but ascending, so the lower enum value comes first.
        /// As the last pass, this is the primary ordering of the member list.
        /// </summary>
        void BubbleSortJobType(List<LJCharAlliacneInfo> infos)
        {
            int count = infos.Count;
            int i = 0;
            int j = 0;
            LJCharAlliacneInfo temp;
            int isExchange = 0;
            for (i = 0; i < count - 1; i++)
            {
                isExchange = 0;
                for (j = count - 1; j > i; j--)
                {
                    if (infos[j].JobType < infos[j - 1].JobType)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        isExchange = 1;
                    }

                }
                if (isExchange == 0)
                    break;
            }
        }
    }
}
