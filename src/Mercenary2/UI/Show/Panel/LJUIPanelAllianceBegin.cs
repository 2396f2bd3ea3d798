/*
 * Drives the pre-membership alliance screen, with three tabs for joining a listed alliance,
 * creating one and searching one by id. IntialValues locates the widgets, wraps each tab's
 * controls in a small holder class and registers data-change handlers. Show then queries player
 * and alliance data, and FillData fills the UI only once both answers are held. User actions
 * become data operations sent through LJGame. Their results come back in OnDataChange, which shows
 * a notice or raises ShowAllianceMain. Destroy unregisters the handlers before it drops any widget
 * reference.
 */
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using System.Collections.Generic;
using UnityEngine;
using System;
using Cymevel.Mercenary2.TalkingDataShareSdk;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Panel with three tab roots, one active at a time: index 0 is the join list, 1 is create and
    /// 2 is find. All server work goes through data messages, so every result arrives
    /// asynchronously in OnDataQuery or OnDataChange.
    /// </summary>
    public class LJUIPanelAllianceBegin : LJUIPanel
    {

        #region Panel Define

        #region event define
        public const string BtnQuitEvent = "BtnQuitEvent";
        /// <summary>
        /// Raised after an alliance is created, after a direct join, or when the player's alliance
        /// id becomes positive. It asks the owner to switch to the alliance main screen.
        /// </summary>
        public const string ShowAllianceMain = "ShowAllianceMain";
        /// <summary>
        /// Raised by the icon button on the create tab. The chosen icon comes back through
        /// SetCreatIconId.
        /// </summary>
        public const string ChangeAllianceIconEvent = "ChangeAllianceIconEvent";
        #endregion

        #region control define

        #region widget root
        private Transform _trsJoin;//加入的widget
        private Transform _trsCreate;//创建的
        private Transform _trsFind;//搜索的
        #endregion

        #region public
        private LJUIButton _btnQuit;
        private LJUITab _tabGroup;
        private LJUIScrollist _scrollListJoinTab;
        private LJUILabel _noAlliance;

        /// <summary>
        /// Colliders of the create and find tab toggles. IntialValues disables them and FillData
        /// enables them again, so those tabs cannot be clicked before data has been filled.
        /// </summary>
        private BoxCollider createBox;
        private BoxCollider findBox;

        #endregion

        #region join tab
        /// <summary>
        /// One wrapper per pre-created scroll row, in row order. Row i's join button carries the
        /// string i as userData, which indexes currentJoinAllianceInfos.
        /// </summary>
        private List<JoinAllianceWrapper> _listAllianceWrapper = new List<JoinAllianceWrapper>();
        #endregion

        #region create tab
        private CreatAllianceWrapper _creatAllianceWrapper = new CreatAllianceWrapper();
        #endregion

        #region find tab
        private FindAllianceWrapper _findAllianceWrapper = new FindAllianceWrapper();
        #endregion

        #endregion

        #region static data
        /// <summary>
        /// Index of the visible tab: 0 join, 1 create, 2 find. OnTabChange compares against it to
        /// skip re-selecting the same tab.
        /// </summary>
        private int _selectedTabIndex = 0;
        /// <summary>
        /// Alliance configuration table. It supplies the row count, member cap, rejoin wait, name
        /// length, creation cost and the default manifesto key.
        /// </summary>
        private LJDtAllianceMasterTab _allianceMasterTab;
        #endregion

        #region runtime data
        /// <summary>
        /// Both data objects arrive from separate queries. FillData runs only when both are
        /// non-null.
        /// </summary>
        private LJDtAlliance _DtAlliance;
        private LJDtPlayerMe _playerme;
        /// <summary>
        /// Icon used for a new alliance. Show seeds it with the first shown icon, and
        /// SetCreatIconId replaces it with any non-zero id.
        /// </summary>
        private int _NowIconId = 0;
        /// <summary>
        /// The ranked alliance list last written to the join rows. Position i here matches row i
        /// and that row's join button userData.
        /// </summary>
        private List<LJAllianceInfo> currentJoinAllianceInfos;
        #endregion

        #endregion

        public LJUIPanelAllianceBegin(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Builds the join-tab rows. The row count comes from the config, not from the server list,
        /// so at most AllianceInfoNumber alliances can ever be displayed.
        /// </summary>
        private void FindJoinTabWrapper()
        {

            //scroll list必须先init
            int itemNumber = _allianceMasterTab.AllianceInfoNumber;
            // Rows must exist before FindWidget can resolve them. CreateItems names them "Item0"
            // to "Item(n-1)", which the loop below rebuilds.
            _scrollListJoinTab.CreateItems(itemNumber, "Item");
            for (int i = 0; i < itemNumber; i++)
            {
                string itemName = "Item" + i;
                JoinAllianceWrapper wrapper = new JoinAllianceWrapper();
                wrapper.go = FindChild(itemName, cachedTransform).gameObject;
                wrapper.labelAllianceDesc = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelDesc");
                wrapper.labelAllianceMemberNum = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelNumber");
                wrapper.labelAllianceName = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelArmyName");
                wrapper.labelJoinBtn = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelJoinControl");
                wrapper.labelJoinLimitLevel = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelLimitValue");
                wrapper.labelJoinLimit = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelLimit");
                wrapper.imgAllianceIcon = _scrollListJoinTab.FindWidget<LJUIImage>(itemName, "LJUIImageEquipIcon");
                wrapper.btnJoin = _scrollListJoinTab.FindWidget<LJUIButton>(itemName, "LJUIButtonJoin");
                wrapper.btnAllianceInfo = _scrollListJoinTab.FindWidget<LJUIButton>(itemName, "LJUIButtonAlliance");
                wrapper.labelAllianceId = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelNumberGuil2");

                wrapper.labelAlliancelevel = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelFactionNature3");

                wrapper.labelLanguage = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelFactionLG");
                wrapper.label3DayContribution = _scrollListJoinTab.FindWidget<LJUILabel>(itemName, "LJUILabelNumberRight2");

                /* look at OnJoinAllianceBtnClick */
                wrapper.btnJoin.userData = i.ToString();
                // Both row buttons share handlers. The join handler tells rows apart by userData
                // index, and the info handler reads the "level|members|type" string that FillData
                // writes.
                wrapper.btnJoin.AddMsgHandler(OnJoinAllianceBtnClick);
                wrapper.btnAllianceInfo.AddMsgHandler(OnTipAllianceBtnClick);
                _listAllianceWrapper.Add(wrapper);
                // Rows start hidden and are shown one by one by JoinAllianceWrapper.FillData, so
                // rows beyond the number of alliances stay invisible.
                wrapper.go.SetActive(false);
            }
        }

        /// <summary>
        /// Resolves the create-tab widgets under the create root and wires its three buttons. It
        /// also seeds the alliance language from the current game language.
        /// </summary>
        private void FindCreatTabWrapper()
        {
            _creatAllianceWrapper.labelCreatAllianceCost = FindWidget<LJUILabel>("LJUILabelSpendValue", _trsCreate);
            _creatAllianceWrapper.inputAllianceName = FindWidget<LJUIInput>("LJUIInputAllianceID", _trsCreate);
            _creatAllianceWrapper.btnChangeAllianceIcon = FindWidget<LJUIButton>("LJUIButtonSelectSign", _trsCreate);
            _creatAllianceWrapper.btnCreatAlliance = FindWidget<LJUIButton>("LJUIButtonCreate", _trsCreate);
            _creatAllianceWrapper.btnCreatLanguage = FindWidget<LJUIButton>("LJUIButtonLanguage", _trsCreate);
            _creatAllianceWrapper.lanageLabel = FindWidget<LJUILabel>("LJUILabelLanguage", _trsCreate);
            _creatAllianceWrapper.imgIcon = FindWidget<LJUIImage>("LJUIImageSignIcon", _trsCreate);
            _creatAllianceWrapper.trsInput = FindChild("LJUIInputAllianceID", _trsCreate);
            _creatAllianceWrapper.btnChangeAllianceIcon.AddMsgHandler(OnChangeAllianceIconBtnClick);
            _creatAllianceWrapper.btnCreatLanguage.AddMsgHandler(OnSelectLanguageClick);
            _creatAllianceWrapper.btnCreatAlliance.AddMsgHandler(OnCreatAllianceBtnClick);

            string KeyWord = LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetCurLanuageKeyWord());
            // The game language index becomes the starting alliance language.
            // OnCallBackDialogCheck later sends this value as the new alliance's language.
            LJUIDataLanguage.Instance.CurAllianceLanguageClickKey = LJLanguageSetting.Instance.GetLanguage();
            _creatAllianceWrapper.lanageLabel.SetText(KeyWord);
            // Button sprite names are 1-based while the language key is 0-based. For example, key
            // 0 selects sprite "GongHui1" and key 2 selects "GongHui3".
            _creatAllianceWrapper.btnCreatLanguage.SetButtonSpriteByName("GongHui" + (LJUIDataLanguage.Instance.CurAllianceLanguageClickKey + 1));
        }

        /// <summary>
        /// Runs when the panel returns to the top of the UI stack, for example after the language
        /// panel opened by OnSelectLanguageClick closes. It rebuilds the language label and sprite
        /// from CurAllianceLanguageClickKey, so the create tab reflects the key as it is now.
        /// </summary>
        public override void SwitchTop()
        {
            base.SwitchTop();
            string KeyWord = LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(LJUIDataLanguage.Instance.CurAllianceLanguageClickKey));
            _creatAllianceWrapper.lanageLabel.SetText(KeyWord);
            _creatAllianceWrapper.btnCreatLanguage.SetButtonSpriteByName("GongHui" + (LJUIDataLanguage.Instance.CurAllianceLanguageClickKey + 1));
        }

        /// <summary>
        /// Resolves the find-tab widgets, which show a single search result.
        /// </summary>
        private void FindFindingTabWrapper()
        {
            _findAllianceWrapper.inputAllianceName = FindWidget<LJUIInput>("LJUIInputAllianceID", _trsFind);
            _findAllianceWrapper.btnFind = FindWidget<LJUIButton>("LJUIButtonFindControl", _trsFind);
            _findAllianceWrapper.btnAllianceInfo = FindWidget<LJUIButton>("LJUIButtonAlliance", _trsFind);
            _findAllianceWrapper.labelAllianceDesc = FindWidget<LJUILabel>("LJUILabelDesc", _trsFind);
            _findAllianceWrapper.labelAllianceMemberNum = FindWidget<LJUILabel>("LJUILabelNumber", _trsFind);
            _findAllianceWrapper.labelAllianceName = FindWidget<LJUILabel>("LJUILabelArmyName", _trsFind);
            _findAllianceWrapper.labelJoinBtn = FindWidget<LJUILabel>("LJUILabelJoinControl", _trsFind);
            _findAllianceWrapper.labelJoinLimitLevel = FindWidget<LJUILabel>("LJUILabelLimitValue", _trsFind);
            _findAllianceWrapper.imgAllianceIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon", _trsFind);
            _findAllianceWrapper.btnJoin = FindWidget<LJUIButton>("LJUIButtonJoin", _trsFind);
            _findAllianceWrapper.labelAllianceId = FindWidget<LJUILabel>("LJUILabelNumberGuil2", _trsFind);
            _findAllianceWrapper.labelLanguage = FindWidget<LJUILabel>("LJUILabelFactionLG2", _trsFind);
            _findAllianceWrapper.label3DayContribution = FindWidget<LJUILabel>("LJUILabelNumberRight2", _trsFind);

            _findAllianceWrapper.btnJoin.AddMsgHandler(OnJoinFindingAllianceClick);
            _findAllianceWrapper.btnAllianceInfo.AddMsgHandler(OnTipAllianceBtnClick);
            // The info button stays hidden until a search result fills the wrapper, and
            // FindAllianceWrapper.Hide hides it again.
            _findAllianceWrapper.btnAllianceInfo.Visible = false;
            _findAllianceWrapper.btnFind.AddMsgHandler(OnFindAllianceBtnClick);
        }

        /// <summary>
        /// One-time setup. The tab roots must be found before FindCreatTabWrapper and
        /// FindFindingTabWrapper, which search under them. The config table must be loaded before
        /// FindJoinTabWrapper, which reads its row count.
        /// </summary>
        public override void IntialValues()
        {

            #region find control node
            _trsJoin = FindChild("LJUIScrollPanelActiveList", cachedTransform);
            _trsCreate = FindChild("LJUICreate", cachedTransform);
            _trsFind = FindChild("LJUIFind", cachedTransform);
            #endregion

            #region ui
            _btnQuit = FindWidget<LJUIButton>("LJUIButtonClose", null, true);
            _tabGroup = FindWidget<LJUITab>("LJUIAlliance", null, true);
            _scrollListJoinTab = FindWidget<LJUIScrollist>("ScrollPanel", null, true);
            _noAlliance = FindWidget<LJUILabel>("LJUILabelNoAlliance", null, true);

            #region create box collider
            // GameObject.Find searches the whole scene by name and returns null if nothing
            // matches. Both toggles are disabled only when both colliders were found.
            GameObject createGo = GameObject.Find("LJUIToggleCreate");
            if (createGo != null)
            {
                createBox = createGo.GetComponent<BoxCollider>();
            }
            GameObject findGo = GameObject.Find("LJUIToggleFind");
            if (findGo != null)
            {
                findBox = findGo.GetComponent<BoxCollider>();
            }
            if (createBox != null && findBox != null)
            {
                createBox.enabled = false;
                findBox.enabled = false;
            }
            #endregion

            _btnQuit.AddMsgHandler(OnClickQuitBtn);
            // Selects the stored tab and then shows only the join root to match it. The handler is
            // attached after SelectTab.
            _tabGroup.SelectTab(_selectedTabIndex);
            _tabGroup.AddMsgHandler(OnTabChange);
            UIUtils.SetActive(_trsJoin.gameObject, true);
            UIUtils.SetActive(_trsCreate.gameObject, false);
            UIUtils.SetActive(_trsFind.gameObject, false);
            #endregion

            _allianceMasterTab = LJUIUtils.Instance.GetAllianceMasterTab();


            // Subscribes to change notifications for both data sets. Destroy removes the same two
            // handlers; without that, callbacks could reach this panel after its fields are
            // nulled.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));

            #region find all tab widget
            // The join rows are built before the other tabs are wrapped. The order matters only in
            // that all three must finish before Show triggers FillData.
            FindJoinTabWrapper();
            FindCreatTabWrapper();
            FindFindingTabWrapper();
            #endregion
        }

        /// <summary>
        /// Returns false without querying if the base panel refuses to show. Otherwise it resets
        /// the create icon and starts two queries whose answers meet in OnDataQuery.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJUIDataAlliance.Instance.GetIcons();
            // Takes index 0 of IconListShow, so GetIcons must leave at least one entry there.
            _NowIconId = LJUIDataAlliance.Instance.IconListShow[0];
            //data
            LJDtAlliance.QPAllianceBefor queryJoin = new LJDtAlliance.QPAllianceBefor();
            queryJoin.Refresh = true;
            // The player query refreshes the player data that the join checks and level colouring
            // read. Its answer arrives in OnDataQuery like the alliance answer.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, 
                new LJDtPlayer.QPBase()));//刷新公会贡献的时间依据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, queryJoin));

            return true;
        }

        /// <summary>
        /// Tears down in a fixed order: unregister handlers, drop widget references, release the
        /// wrappers, then clear data and call the base.
        /// </summary>
        public override void Destroy()
        {
            //防止过场动画中资源没有释放，直接释放会导致代码崩溃
            if (!isScaleDone)
            {
                // While the scale transition is still running, it only sets delayDestroy and
                // returns, leaving every handler and reference in place.
                delayDestroy = true;
                return;
            }

            // Handlers go first so no data change can run against the nulled fields below.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            //先销毁数据
            _trsJoin = null;
            _trsCreate = null;
            _trsFind = null;
            _btnQuit = null;
            _tabGroup = null;
            _scrollListJoinTab = null;
            _noAlliance = null;
            findBox = null;
            createBox = null;
            // Each wrapper's Release destroys its icon image and clears its widget fields. The
            // null checks keep a second pass through Destroy from failing.
            if (_listAllianceWrapper != null)
            {
                for (int i = 0; i < _listAllianceWrapper.Count; i++)
                {
                    _listAllianceWrapper[i].Release();
                    _listAllianceWrapper[i] = null;
                }
                _listAllianceWrapper.Clear();
                _listAllianceWrapper = null;
            }
            if (_creatAllianceWrapper != null)
            {
                _creatAllianceWrapper.Release();
                _creatAllianceWrapper = null;
            }
            if (_findAllianceWrapper != null)
            {
                _findAllianceWrapper.Release();
                _findAllianceWrapper = null;
            }
            //数值不释放
            _allianceMasterTab = null;
            _DtAlliance = null;
            _playerme = null;
            base.Destroy();
        }

        /// <summary>
        /// Shared callback for both queries. It stores whichever data object arrives, and the
        /// arrival order does not matter.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtAlliance)
            {
                _DtAlliance = data as LJDtAlliance;
            }
            if (data is LJDtPlayerMe)
            {
                _playerme = data as LJDtPlayerMe;
            }
            // FillData runs only once both objects are held, and again on any later query answer,
            // since both fields stay set.
            if (_DtAlliance != null && _playerme != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// Handles the server results of the operations this panel sends. Every param in the batch
        /// is checked, so one batch can trigger several reactions.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtAlliance)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    //服务器返回创建结果
                    if (param is LJDtAlliance.OPAllianceCreateRes)
                    {
                        // Creation succeeded. The notice with id 57 is shown before the switch
                        // request.
                        LJUIUtils.Instance.ShowUIErrorInfo(57, string.Empty);
                        SendMessage(ShowAllianceMain);
                    }
                    //搜索帮派返回结果
                    else if (param is LJDtAlliance.OPAllianceSearchRes)
                    {
                        LJDtAlliance.OPAllianceSearchRes res = param as LJDtAlliance.OPAllianceSearchRes;
                        LJAllianceInfo info = res.Res.AllianceInfo;
                        // A manifesto equal to the configured default key is replaced with its
                        // localized text. This writes into the info object itself, so later
                        // readers see the translated string.
                        if (info.Manifesto != null && _allianceMasterTab.InitManifesto == info.Manifesto)
                        {
                            info.Manifesto = LJUIUtils.Instance.GetString(_allianceMasterTab.InitManifesto);
                        }
                        // The searched alliance's id is stored in the find wrapper, and the find
                        // tab's join button later reads it from there.
                        _findAllianceWrapper.FillData(
                           info.LogoId,
                           info.Name,
                           info.Number,
                           info.JoinLevel.ToString(),
                           info.Manifesto,
                           info.AllianceType,
                           _allianceMasterTab.MaxNumber,
                           info.Id,
                           info.Language,
                           info.DaysContributionSum
                        );
                    }
                    else if (param is LJDtAlliance.OPAllianceJoinRes)
                    {
                        LJDtAlliance.OPAllianceJoinRes res = param as LJDtAlliance.OPAllianceJoinRes;
                        //直接加入公会，需要刷新
                        if (res.Res.JoinType == LJAllianceSettingType.All)
                        {
                            // The success notice is delayed 0.3 seconds while ShowAllianceMain is
                            // raised at once.
                            LJBhvDelaySystem.Instance.DelayTime(DelayShowSucceedJoinErr, 0.3f);
                            SendMessage(ShowAllianceMain);
                        }
                        //申请加入
                        else if (res.Res.JoinType == LJAllianceSettingType.Request)
                        {
                            // A request-type alliance only receives an application, so the panel
                            // stays open and shows notice 49.
                            LJUIUtils.Instance.ShowUIErrorInfo(49, string.Empty);
                        }
                    }
                }
            }

            // Any change giving the player a positive alliance id also leaves this screen, however
            // the membership came about.
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    if (param is LJDtPlayer.OPAllianceInfoChangeRes)
                    {
                        LJDtPlayer.OPAllianceInfoChangeRes res = param as LJDtPlayer.OPAllianceInfoChangeRes;
                        if (res.AllianceId > 0)
                        {
                            SendMessage(ShowAllianceMain);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoked through LJBhvDelaySystem after a direct join. It only shows notice 63.
        /// </summary>
        private void DelayShowSucceedJoinErr()
        {
            //提交请求成功了
            LJUIUtils.Instance.ShowUIErrorInfo(63, string.Empty);
        }

        //数据 to ui
        private void FillData()
        {
            // Hides the previous search result's info button before the join list is redrawn.
            _findAllianceWrapper.Hide();

            List<LJAllianceInfo> infoList = _DtAlliance.GetAllianceInfos();
            // Ranks the server list, which also reorders the server's own list in place. The
            // result decides which alliance each row index maps to.
            currentJoinAllianceInfos = GetLanguageRank(infoList);
            if (currentJoinAllianceInfos != null && currentJoinAllianceInfos.Count > 0)
            {
                for (int i = 0; i < currentJoinAllianceInfos.Count; i++)
                {
                    LJAllianceInfo info = currentJoinAllianceInfos[i];
                    if (info.Manifesto != null && _allianceMasterTab.InitManifesto == info.Manifesto)
                    {
                        info.Manifesto = LJUIUtils.Instance.GetString(_allianceMasterTab.InitManifesto);
                    }
                    // Writes alliance i into row i. There are only AllianceInfoNumber rows, so the
                    // ranked list must not hold more entries than that.
                    _listAllianceWrapper[i].FillData(
                       info.LogoId,
                       info.Name,
                       info.Number,
                       info.JoinLevel.ToString(),
                       info.Manifesto,
                       info.AllianceType,
                       _allianceMasterTab.MaxNumber,
                       _playerme.Level,
                       info.Id,
                       info.Language,
                       info.DaysContributionSum,
                       info.Level
                    );
                }
                // The "no alliance" label shows only when the ranked list is null or empty.
                _noAlliance.Visible = false;
            }
            else
            {
                _noAlliance.Visible = true;
            }
            // Re-lays out the scroll table after rows were shown or changed.
            ResetNGUITable("ScrollPanel");

            // The cost comes from config as a string. _NowIconId was set in Show or by
            // SetCreatIconId.
            _creatAllianceWrapper.FillCreatCost(_allianceMasterTab.CreateAllianceSpend, _NowIconId);

            //从loading界面过来执行的快速进程人工智障的方式切换了Alliance界面，不设置Selected，就会出现黄色背景覆盖神秘军团名字，且不能操作等BUG
            if (LJUIDataAlliance.Instance.QuickQuestAllianceID != 0)
            {
                // A pending quick-search id forces the find tab. SelectTab alone does not run
                // OnSelectTab, so it is called directly to switch the roots.
                _selectedTabIndex = 2;
                _tabGroup.SelectTab(_selectedTabIndex);
                OnSelectTab(_selectedTabIndex);

                _findAllianceWrapper.inputAllianceName.SetText(LJUIDataAlliance.Instance.QuickQuestAllianceID.ToString());
                QuestAlliance();
                // The id is reset after one use, so the forced search happens only on the first
                // fill.
                LJUIDataAlliance.Instance.QuickQuestAllianceID = 0;
            }

            // Tab toggles become clickable only now that data is on screen.
            if (createBox != null && findBox != null)
            {
                createBox.enabled = true;
                findBox.enabled = true;
            }
        }

        //按照编号排序
        private void BubbleSortNumber(List<LJAllianceInfo> infos)
        {
            // Stable ascending sort by member count. Each pass walks from the end toward i and
            // moves the smallest remaining entry to position i.
            int length = infos.Count;
            int i = 0;
            int j = 0;
            LJAllianceInfo temp;
            int flag = 0;
            for (i = 0; i < length - 1; i++)
            {
                flag = 0;
                for (j = length - 1; j > i; j--)
                    if (infos[j].Number < infos[j - 1].Number)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        flag = 1;
                    }
                // A pass with no swap means the list is already ordered, so the remaining passes
                // are skipped.
                if (flag == 0) break;
            }
        }
        //按照贡献排序
        private void BubbleSortContribution(List<LJAllianceInfo> infos)
        {
            // Stable descending sort by three-day contribution. Only strictly greater values swap,
            // so equal contributions keep the order set by BubbleSortNumber.
            int length = infos.Count;
            int i = 0;
            int j = 0;
            LJAllianceInfo temp;
            int flag = 0;
            for (i = 0; i < length - 1; i++)
            {
                flag = 0;
                for (j = length - 1; j > i; j--)
                    if (infos[j].DaysContributionSum > infos[j - 1].DaysContributionSum)
                    {
                        temp = infos[j];
                        infos[j] = infos[j - 1];
                        infos[j - 1] = temp;
                        flag = 1;
                    }
                if (flag == 0) break;
            }
        }

        /// <summary>
        /// Orders alliances for the join list. First comes contribution, highest first; equal
        /// contributions go by fewer members; then alliances in the game's current language are
        /// moved ahead of all others, keeping that order within each group.
        /// </summary>
        private List<LJAllianceInfo> GetLanguageRank(List<LJAllianceInfo> originInfos)
        {
            int CurSelectClickKey = LJLanguageSetting.Instance.GetLanguage();

            List<LJAllianceInfo> inMyLanageInfo = new List<LJAllianceInfo>();
            List<LJAllianceInfo> outMyLanageInfo = new List<LJAllianceInfo>();
            List<LJAllianceInfo> SortLanageInfo = new List<LJAllianceInfo>();

            // The number sort must run first. Because the contribution sort is stable, member
            // count becomes the tie-breaker. Example: C(5 contribution, 3 members), A(5, 10), B(9)
            // sorts to B, C, A.
            BubbleSortNumber(originInfos);

            BubbleSortContribution(originInfos);

            // The split keeps the sorted order inside each group. If C and A use the current
            // language and B does not, the result is C, A, B.
            foreach (var item in originInfos)
            {
                if (item.Language == CurSelectClickKey)
                {
                    inMyLanageInfo.Add(item);
                }
                else
                {
                    outMyLanageInfo.Add(item);
                }
            }
            foreach (var item in inMyLanageInfo)
            {
                SortLanageInfo.Add(item);
            }
            foreach (var item in outMyLanageInfo)
            {
                SortLanageInfo.Add(item);
            }
            //逻辑层函数要注意销毁
            inMyLanageInfo.Clear();
            inMyLanageInfo = null;
            outMyLanageInfo.Clear();
            outMyLanageInfo = null;
            // Returns a new list. The two sorts above have already reordered originInfos itself.
            return SortLanageInfo;
        }

        /// <summary>
        /// Comparer by distance between an alliance's language index and the current one, nearer
        /// first. For example, with current 2, language 3 (distance 1) comes before language 0
        /// (distance 2).
        /// </summary>
        private int LanguageCompleValue(LJAllianceInfo info1, LJAllianceInfo info2)
        {
            int CurSelectClickKey = LJLanguageSetting.Instance.GetLanguage();
            int info1temp = Mathf.Abs(info1.Language - CurSelectClickKey);
            int info2temp = Mathf.Abs(info2.Language - CurSelectClickKey);
            if (info1temp < info2temp)
            {
                return -1;
            }
            else if (info1temp > info2temp)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Comparer placing higher three-day contribution first, with 0 for equal values.
        /// </summary>
        private int LanguageCompleContributonValue(LJAllianceInfo info1, LJAllianceInfo info2)
        {
            if (info1.DaysContributionSum > info2.DaysContributionSum)
            {
                return -1;
            }
            else if (info1.DaysContributionSum < info2.DaysContributionSum)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Comparer placing fewer members first, with 0 for equal values.
        /// </summary>
        private int LanguageCompleLeftNumValue(LJAllianceInfo info1, LJAllianceInfo info2)
        {
            if (info1.Number < info2.Number)
            {
                return -1;
            }
            else if (info1.Number > info2.Number)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Hides every join row and the tips panel before asking the owner to close through the
        /// base CloseBtnClickEvent.
        /// </summary>
        private void OnClickQuitBtn(object data)
        {
            // Loops over the configured row count, which equals the number of wrappers
            // FindJoinTabWrapper built.
            for (int i = 0; i < _allianceMasterTab.AllianceInfoNumber; i++)
            {
                _listAllianceWrapper[i].Hide();
            }
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUITipsInfo));
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Called by the tab group with itself as the argument. It switches content only when the
        /// selected index actually changed.
        /// </summary>
        private void OnTabChange(object obj)
        {
            LJUITab tabGroup = (LJUITab)obj;
            int selectedTabIndex = tabGroup.GetSelectedIndex();
            if (_selectedTabIndex != selectedTabIndex)
            {
                _selectedTabIndex = selectedTabIndex;
                OnSelectTab(_selectedTabIndex);
            }
        }

        /// <summary>
        /// Activates exactly one of the three tab roots for indexes 0, 1 and 2. Any other index
        /// changes no root, though the tips panel is still hidden.
        /// </summary>
        private void OnSelectTab(int tabIndex)
        {
            if (tabIndex == 0)
            {
                UIUtils.SetActive(_trsJoin.gameObject, true);
                UIUtils.SetActive(_trsCreate.gameObject, false);
                UIUtils.SetActive(_trsFind.gameObject, false);
            }
            if (tabIndex == 1)
            {
                UIUtils.SetActive(_trsJoin.gameObject, false);
                UIUtils.SetActive(_trsCreate.gameObject, true);
                UIUtils.SetActive(_trsFind.gameObject, false);
            }
            if (tabIndex == 2)
            {
                UIUtils.SetActive(_trsJoin.gameObject, false);
                UIUtils.SetActive(_trsCreate.gameObject, false);
                UIUtils.SetActive(_trsFind.gameObject, true);
                // Entering the find tab hides the last result's info button.
                _findAllianceWrapper.Hide();
            }
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUITipsInfo));
        }

        //判断是否可以加入公会
        private bool CheckCanJoinAlliance(out TimeSpan leveTime)
        {
            // leveTime stays zero whenever joining is allowed.
            leveTime = new TimeSpan();
            // No recorded exit time means the player never left an alliance, so there is no wait.
            if (!_DtAlliance.LastExitTime.HasValue)
            {
                return true;
            }
            // Joining is allowed once OneWaitTime seconds have passed since the last exit,
            // measured on server time.
            TimeSpan timeSpan = LJTime.ServerTime - _DtAlliance.LastExitTime.Value;
            if (timeSpan.TotalSeconds >= _allianceMasterTab.OneWaitTime)
            {
                return true;
            }
            // The remaining wait is exit time plus the wait minus now. Example: a wait of 86400 s
            // with 3600 s elapsed leaves 82800 s, shown as 23 h 0 min 0 s.
            leveTime = _DtAlliance.LastExitTime.Value - LJTime.ServerTime + new TimeSpan(0, 0, _allianceMasterTab.OneWaitTime);
            return false;
        }

        //加入公会
        private void OnJoinFindingAllianceClick(object obj)
        {
            // The cooldown check comes before any request. The tip's first value is the wait in
            // whole hours, for example 86400 / 3600 = 24.
            TimeSpan leveTime;
            if (!CheckCanJoinAlliance(out leveTime))
            {
                string str = LJUIUtils.Instance.GetString("QuitAllianceInfo2");
                str = string.Format(str, _allianceMasterTab.OneWaitTime / 3600, leveTime.Hours, leveTime.Minutes, leveTime.Seconds);
                LJUIUtils.Instance.ShowTipInfo(str);
                return;
            }

            LJDtAlliance.OPAllianceJoin param = new LJDtAlliance.OPAllianceJoin();
            // Uses the id stored by the last search result. If nothing has been searched, the
            // field holds its default of 0.
            param.AllianceId = _findAllianceWrapper.AllianceId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, param));
        }

        //加入公会
        private void OnJoinAllianceBtnClick(object obj)
        {
            // Same cooldown gate as the find-tab join, checked before the row index is read.
            TimeSpan leveTime;
            if (!CheckCanJoinAlliance(out leveTime))
            {
                string str = LJUIUtils.Instance.GetString("QuitAllianceInfo2");
                str = string.Format(str, _allianceMasterTab.OneWaitTime / 3600, leveTime.Hours, leveTime.Minutes, leveTime.Seconds);
                LJUIUtils.Instance.ShowTipInfo(str);
                return;
            }
            LJUIButton wrapper = (LJUIButton)obj;
            // userData was set to the row index in FindJoinTabWrapper.
            int userData = int.Parse(wrapper.userData);
            // Rows can exist beyond the current list length, so an index outside the list sends
            // nothing.
            if (currentJoinAllianceInfos == null || userData < 0 || userData >= currentJoinAllianceInfos.Count)
            {
                return;
            }

            LJDtAlliance.OPAllianceJoin param = new LJDtAlliance.OPAllianceJoin();
            param.AllianceId = currentJoinAllianceInfos[userData].Id;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, param));
        }

        /// <summary>
        /// Only raises the event. The new icon arrives later through SetCreatIconId.
        /// </summary>
        private void OnChangeAllianceIconBtnClick(object obj)
        {
            SendMessage(ChangeAllianceIconEvent);
        }

        //check alliance name
        private bool CheckAllianceName(string name)
        {
            // Returns true when the name is rejected, after showing the reason. Null or empty
            // gives notice 48.
            if (name == null || name.Length == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(48, string.Empty);
                return true;
            }
            // Any space anywhere in the name gives notice 51. For example, "Red Wolf" is rejected
            // at index 3.
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i].Equals(' '))
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(51, string.Empty);
                    return true;
                }
            }
            bool isBad = false;
            // Only the isBad flag is used; the replaced text is discarded. A name with a filtered
            // word also gives notice 51.
            LJUIDataChatWorldsReplace.Instance.ReplaceBadWord(name, out isBad);
            if (isBad)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(51, string.Empty);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the language panel as choosing the alliance language, then opens it. SwitchTop
        /// refreshes this tab when the panel returns.
        /// </summary>
        private void OnSelectLanguageClick(object obj)
        {
            LJUIDataLanguage.Instance.SelectAllianceLanguage = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILanuageSetting, true, true, false, null);
        }

        //创建工会
        private void OnCreatAllianceBtnClick(object obj)
        {
            // Checks run in order: rejoin cooldown (with its own tip text), diamond balance, name
            // content, name length. Only then is the player asked to confirm.
            TimeSpan leveTime;
            if (!CheckCanJoinAlliance(out leveTime))
            {
                string str = LJUIUtils.Instance.GetString("QuitAllianceInfo5");
                str = string.Format(str, _allianceMasterTab.OneWaitTime / 3600, leveTime.Hours, leveTime.Minutes, leveTime.Seconds);
                LJUIUtils.Instance.ShowTipInfo(str);
                return;
            }
            // The creation cost is stored as a string in config and parsed here. A shortage offers
            // to open the recharge panel.
            if (_playerme.Diamond < int.Parse(_allianceMasterTab.CreateAllianceSpend))//钻石不足
            {
                LJUIUtils.Instance.ShowUIDialog(
                LJUIUtils.Instance.GetString("DiamondLack"),
                    LJUIUtils.Instance.GetString("Yes"),
                    LJUIUtils.Instance.GetString("No"),
                    DialogStyle.OK_CLOSE, OnCallBackDialogLackDiamond);
                return;
            }
            // A rejected name is cleared from the input so the player types a new one.
            string name = _creatAllianceWrapper.inputAllianceName.GetText();
            if (CheckAllianceName(name))
            {
                _creatAllianceWrapper.inputAllianceName.ClearText();
                return;
            }
            // The length limit is checked after content checks, so an over-long name with a space
            // reports the space.
            if (name.Length > _allianceMasterTab.NameLength)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(135, string.Empty);
                return;
            }
            // Creation is only sent from the dialog callback, after the player confirms.
            LJUIUtils.Instance.ShowUIDialog(
              LJUIUtils.Instance.GetString("IsCreatAlliance"),
                  LJUIUtils.Instance.GetString("Yes"),
                  LJUIUtils.Instance.GetString("No"),
                  DialogStyle.OK_CLOSE, OnCallBackDialogCheck);
        }

        /// <summary>
        /// Reads the pressed button from the shared dialog data rather than from the argument.
        /// </summary>
        private void OnCallBackDialogCheck(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // Records a purchase event through the share SDK script before the creation
                // request is sent.
                LJTalkingDataShareSdkScript.Instance.OnPurchase("Diamond-创建公会",1,1000);
                LJDtAlliance.OPAllianceCreate param = new LJDtAlliance.OPAllianceCreate();
                // The name is read again from the input at confirm time, together with the current
                // icon and alliance language.
                param.Name = _creatAllianceWrapper.inputAllianceName.GetText();
                param.LogoId = _NowIconId;
                param.Language = LJUIDataLanguage.Instance.CurAllianceLanguageClickKey;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, param));
                _creatAllianceWrapper.inputAllianceName.ClearText();
            }
        }

        /// <summary>
        /// On Ok, opens the recharge panel as a modal that does not close automatically.
        /// </summary>
        private void OnCallBackDialogLackDiamond(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPanRecharge, arg));
            }
        }

        //查找公会
        private void OnFindAllianceBtnClick(object obj)
        {
            // Shares its search logic with the quick search started from FillData.
            QuestAlliance();
        }
        /// <summary>
        /// Searches by numeric id typed into the find input. Non-numeric text such as "abc" shows
        /// notice 79 and sends nothing.
        /// </summary>
        private void QuestAlliance()
        {
            string allianceIdStr = _findAllianceWrapper.inputAllianceName.GetText();

            int allianceId = 0;
            if (int.TryParse(allianceIdStr, out allianceId))
            {
                LJDtAlliance.OPAllianceSearch param = new LJDtAlliance.OPAllianceSearch();
                param.AllianceId = allianceId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAlliance, param));
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(79, string.Empty);
            }
            // The input is cleared in both cases, including after a quick search filled it.
            _findAllianceWrapper.inputAllianceName.ClearText();
        }

        /// <summary>
        /// Public entry for the chosen alliance icon. Id 0 is ignored and keeps the current icon.
        /// </summary>
        public void SetCreatIconId(int id)
        {
            if (id == 0)
            {
                return;
            }
            _NowIconId = id;
            _creatAllianceWrapper.FillCreatIcon(_NowIconId);
        }

        /// <summary>
        /// Parses the "level|members|type" string written by the wrappers' FillData. Anything not
        /// split into exactly three parts is ignored.
        /// </summary>
        private void OnTipAllianceBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            string userData = btn.userData;
            string[] splits = userData.Split('|');
            if(splits.Length != 3)
            {
                return;
            }
            string joinLeve = splits[0];
            string membNum = splits[1];
            int type = int.Parse(splits[2]);//(int)LJAllianceSettingType
            // Type value 3 shows notice 176. Otherwise it checks the player's level against the
            // join level, then the member count against MaxNumber, and shows a tip for the first
            // failing check.
            if (type == 3)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(176, string.Empty);
                return;
            }
            else if (_playerme.Level < int.Parse(joinLeve))
            {
                string str = LJUIUtils.Instance.GetString("E_S1607");
                LJUIUtils.Instance.ShowTipInfo(str);
                return;
            }
            else if (int.Parse(membNum) >= _allianceMasterTab.MaxNumber)
            {
                string str = LJUIUtils.Instance.GetString("E_S1617");
                LJUIUtils.Instance.ShowTipInfo(str);
                return;
            }
        }

        #region WRAPPER_JOIN_TAB
        /// <summary>
        /// Holds the widgets of one join-list row. The panel reuses the same rows on every
        /// FillData.
        /// </summary>
        class JoinAllianceWrapper
        {
            public GameObject go;
            public LJUIImage imgAllianceIcon;
            public LJUILabel labelAllianceName;
            public LJUILabel labelAllianceMemberNum;
            public LJUILabel labelJoinLimit;
            public LJUILabel labelJoinLimitLevel;
            public LJUILabel labelLimit;
            public LJUILabel labelAllianceDesc;
            public LJUILabel labelJoinBtn;
            public LJUIButton btnJoin;
            public LJUIButton btnAllianceInfo;
            public LJUILabel labelAllianceId;
            public LJUILabel labelLanguage;
            public LJUILabel label3DayContribution;
            public LJUILabel labelAlliancelevel;

            /// <summary>
            /// Writes one alliance into its row. Zero or null values skip their label, so that
            /// label keeps whatever text it held before.
            /// </summary>
            public void FillData(int iconId, string allianceName, int allianceMemberNum, string allianceJoinLimitLevel
                , string allianceDesc, LJAllianceSettingType type, int maxNum, int teamLevel, int allianceId,
                int language, int contribution, int alliancelevel)
            {
                labelAlliancelevel.SetText(alliancelevel.ToString());
                if (labelAllianceId != null)
                {
                    labelAllianceId.SetText(allianceId.ToString());
                }

                // The row is activated and the join button reset to visible and enabled on every
                // fill, so a row reused from an earlier fill does not keep a hidden button.
                go.SetActive(true);
                btnJoin.SetEnable(true);
                btnJoin.Visible = true;
                // Packs the join level, member count and setting type as integers, for example
                // "30|15|" followed by the type's number, for OnTipAllianceBtnClick.
                btnAllianceInfo.userData = allianceJoinLimitLevel + "|" + allianceMemberNum + "|" + (int)type;
                if (iconId != 0)
                {
                    imgAllianceIcon.SetIcon(iconId);
                }
                if (allianceName != null)
                {
                    labelAllianceName.SetText(allianceName);
                }
                if (allianceMemberNum != 0)
                {
                    labelAllianceMemberNum.SetText(allianceMemberNum.ToString());
                }
                if (allianceJoinLimitLevel != null)
                {
                    labelJoinLimitLevel.SetText(allianceJoinLimitLevel);
                    // The join level is a number converted to text by the caller, so it parses
                    // back. The limit labels turn red when the player is below it and green
                    // otherwise.
                    if (teamLevel < int.Parse(allianceJoinLimitLevel))
                    {
                        labelJoinLimitLevel.SetColor(new Color(0.8f, 0.0f, 0.0f));
                        labelJoinLimit.SetColor(new Color(0.8f, 0.0f, 0.0f));
                    }
                    else
                    {
                        labelJoinLimitLevel.SetColor(new Color(0.2f, 0.41960784313725490196078431372549f, 0.12156862745098039215686274509804f));
                        labelJoinLimit.SetColor(new Color(0.2f, 0.41960784313725490196078431372549f, 0.12156862745098039215686274509804f));
                    }
                }
                if (allianceDesc != null)
                {
                    labelAllianceDesc.SetText(allianceDesc);
                }
                // Full alliances and type No get no join button. All shows the direct-join text
                // and Request the apply text.
                if (allianceMemberNum >= maxNum || type == LJAllianceSettingType.No)
                {
                    btnJoin.Visible = false;
                }
                else if (type == LJAllianceSettingType.All)
                {
                    labelJoinBtn.SetTextByKeyWord("JoinAllianceNow");
                }
                else if (type == LJAllianceSettingType.Request)
                {
                    labelJoinBtn.SetTextByKeyWord("ApplyForJoinAlliance");
                }
                else
                {
                    // Any other setting type hides the button and logs an error.
                    btnJoin.Visible = false;
                    Debug.LogError("server alliance type wrong!!!");
                }
                labelLanguage.SetText(LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(language)));
                label3DayContribution.SetText(contribution.ToString());
            }
            /// <summary>
            /// Only deactivates the row object; its widget texts are kept.
            /// </summary>
            public void Hide()
            {
                go.SetActive(false);
            }
            /// <summary>
            /// Destroys the icon image and drops widget references. After this call the row must
            /// not be filled again.
            /// </summary>
            public void Release()
            {
                go = null;
                if (imgAllianceIcon != null)
                {
                    imgAllianceIcon.Destroy();
                    imgAllianceIcon = null;
                }
                labelAllianceName = null;
                labelAllianceMemberNum = null;
                labelJoinLimitLevel = null;
                labelJoinLimit = null;
                labelAllianceDesc = null;
                labelJoinBtn = null;
                btnJoin = null;
                labelAllianceId = null;
                labelLanguage = null;
                label3DayContribution = null;
            }
        }
        #endregion
        #region WRAODPER_CREATE_TAB
        /// <summary>
        /// Holds the create-tab widgets and fills the cost and icon.
        /// </summary>
        class CreatAllianceWrapper
        {
            public LJUIInput inputAllianceName;
            public Transform trsInput;
            public LJUIButton btnChangeAllianceIcon;
            public LJUIButton btnCreatAlliance;
            public LJUIButton btnCreatLanguage;
            public LJUILabel labelCreatAllianceCost;
            public LJUIImage imgIcon;
            public LJUILabel lanageLabel;
            
            /// <summary>
            /// A null cost leaves the cost label unchanged, and icon 0 leaves the icon unchanged.
            /// </summary>
            public void FillCreatCost(string CreatCost, int iconId)
            {
                if (CreatCost != null)
                {
                    labelCreatAllianceCost.SetText(CreatCost);
                }

                if(iconId != 0)
                {
                    imgIcon.SetIcon(iconId);
                }
            }

            /// <summary>
            /// Used by SetCreatIconId to change only the icon. Icon 0 is ignored.
            /// </summary>
            public void FillCreatIcon(int iconId)
            {
                if (iconId != 0)
                {
                    imgIcon.SetIcon(iconId);
                }
            }
            /// <summary>
            /// Destroys the icon image and drops the other references.
            /// </summary>
            public void Release()
            {
                inputAllianceName = null;
                trsInput = null;
                btnChangeAllianceIcon = null;
                btnCreatAlliance = null;
                labelCreatAllianceCost = null;
                lanageLabel = null;
                btnCreatLanguage = null;
                if (imgIcon != null)
                {
                    imgIcon.Destroy();
                    imgIcon = null;
                }
            }
        }
        #endregion
        #region WRAPPER_FIND_TAB
        /// <summary>
        /// Holds the single search result on the find tab and the id used by its join button.
        /// </summary>
        class FindAllianceWrapper
        {
            public LJUIInput inputAllianceName;
            public LJUIImage imgAllianceIcon;
            public LJUILabel labelAllianceName;
            public LJUILabel labelAllianceMemberNum;
            public LJUILabel labelJoinLimitLevel;
            public LJUILabel labelAllianceDesc;
            public LJUILabel labelJoinBtn;
            public LJUIButton btnJoin;
            public LJUIButton btnFind;
            public LJUIButton btnAllianceInfo;
            public LJUILabel labelAllianceId;
            /// <summary>
            /// Id of the last search result, read by OnJoinFindingAllianceClick.
            /// </summary>
            public int AllianceId;
            public LJUILabel labelLanguage;
            public LJUILabel label3DayContribution;
            /// <summary>
            /// Same filling rules as a join row, except there is no level colouring and no row
            /// object to activate. It also stores the alliance id for joining.
            /// </summary>
            public void FillData(int iconId, string allianceName, int allianceMemberNum, string allianceJoinLimitLevel, string allianceDesc, LJAllianceSettingType type,
                int maxNum, int allianceId, int language, int contribution)
            {
                AllianceId = allianceId;
                if (labelAllianceId != null)
                {
                    labelAllianceId.SetText(AllianceId.ToString());
                }
                // Shows the info button that Hide and FindFindingTabWrapper keep hidden until a
                // result exists.
                btnAllianceInfo.Visible = true;
                btnJoin.Visible = true;
                btnAllianceInfo.userData = allianceJoinLimitLevel + "|" + allianceMemberNum + "|" + (int)type;
                if (iconId != 0)
                {
                    imgAllianceIcon.SetIcon(iconId);
                }
                if (allianceName != null)
                {
                    labelAllianceName.SetText(allianceName);
                }
                if (allianceMemberNum != 0)
                {
                    labelAllianceMemberNum.SetText(allianceMemberNum.ToString());
                }
                if (allianceJoinLimitLevel != null)
                {
                    labelJoinLimitLevel.SetText(allianceJoinLimitLevel);
                }
                if (allianceDesc != null)
                {
                    labelAllianceDesc.SetText(allianceDesc);
                }
                if (allianceMemberNum >= maxNum || type == LJAllianceSettingType.No)
                {
                    btnJoin.Visible = false;
                }
                else if (type == LJAllianceSettingType.All)
                {
                    labelJoinBtn.SetTextByKeyWord("JoinAllianceNow");
                }
                else if (type == LJAllianceSettingType.Request)
                {
                    labelJoinBtn.SetTextByKeyWord("ApplyForJoinAlliance");
                }
                else
                {
                    btnJoin.Visible = false;
                    Debug.LogError("server alliance type wrong!!!");
                }
                labelLanguage.SetText(LJUIUtils.Instance.GetString(LJLanguageSetting.Instance.GetLanguageKeyWordByIndex(language)));
                label3DayContribution.SetText(contribution.ToString());
            }
            /// <summary>
            /// Hides only the info button. The labels and join button keep showing the previous
            /// result.
            /// </summary>
            public void Hide()
            {
                btnAllianceInfo.Visible = false;
            }
            /// <summary>
            /// Destroys the result icon and drops the other widget references.
            /// </summary>
            public void Release()
            {
                inputAllianceName = null;
                if (imgAllianceIcon != null)
                {
                    imgAllianceIcon.Destroy();
                    imgAllianceIcon = null;
                }
                labelAllianceName = null;
                labelAllianceMemberNum = null;
                labelJoinLimitLevel = null;
                labelAllianceDesc = null;
                labelJoinBtn = null;
                btnJoin = null;
                btnFind = null;
                btnAllianceInfo = null;
                labelAllianceId = null;
                labelLanguage = null;
                label3DayContribution = null;
            }
        }
        #endregion
    }
}
