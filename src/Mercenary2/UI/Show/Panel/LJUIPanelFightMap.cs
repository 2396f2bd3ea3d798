/*
 * Drives the fight-map screen. IntialValues looks up widgets and child objects once. Button, tab
 * and map-camera swipe input go to handlers that mostly just send string events (close, left,
 * right, general tab, elite tab) for other code to act on. SetData redraws the page, name, arrows,
 * stars and chest from LJUIDataMap. Show subscribes PassBoxState to LJUIDataFight's box-state
 * event and Destroy removes it. When IsBackToAlliance is set, the star box, tab group and map name
 * stay hidden, and box-state events are ignored.
 */
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelFightMap : LJUIPanel
    {
        /// <summary>
        /// Event names passed to SendMessage. The left and right events are also sent by swipes on
        /// the map camera, so either input source produces the same message.
        /// </summary>
        public const string LeftBtnEvent = "LeftBtnEvent";
        public const string RightBtnEvent = "RightBtnEvent";
        public const string GeneralMapTabEvent = "GeneralMapTabEvent";
        public const string EliteMapTabEvent = "EliteMapTabEvent";
        private LJUIButton _btnBack;
        private LJUIButton _btnLeft;
        private LJUIButton _btnRight;
        private LJUIButton _btnCase;
        private LJUIToggleButton _btnElite;
        private LJUILabel _labelMapPage;
        private LJUILabel _labelMapName;
        private LJUILabel _labelStar;
        private LJUIImage _imgBox;
        private LJUITab _tabGroup;
        private LJBhvSlide _bhvSlide;

        /// <summary>
        /// Glow effect that is active only while some gift can be claimed but not all gifts have
        /// been taken.
        /// </summary>
        private GameObject _effect;
        private GameObject _goBox;
        private GameObject _uiCase;
        private GameObject _tuitu_baoxiang_a;
        private GameObject _tuitu_baoxiang_b;
        /// <summary>
        /// The same child as _imgBox ("LJUIImageCase"). Its Animation component plays the chest
        /// state clips.
        /// </summary>
        private GameObject _goAnimation;
        private LJUILabel _labelSelectUp;
        private LJUILabel _labelSelectDown;
        private LJUILabel _labelEliteSelectUp;
        private LJUILabel _labelEliteSelectDown;
        private LJUIImage _imgStar3;
        private GameObject _objTuiTu;

        /// <summary>
        /// 0 is the general tab and 1 is the elite tab. OnTabChange compares the tab's new index
        /// against this value so that it only reacts to real changes.
        /// </summary>
        private int _selectedIndex = 0;

        public LJUIPanelFightMap(int id) : base(id)
        {
            
        }

        /// <summary>
        /// Every lookup must finish before the handlers are attached and before tabSelect runs,
        /// because tabSelect touches _uiCase, _imgStar3, _labelStar and the four select labels.
        /// </summary>
        public override void IntialValues()
        {
            _btnBack = base.FindWidget<LJUIButton>("LJUIButtonClose");
            _btnLeft = base.FindWidget<LJUIButton>("LJUIButtonLeft");
            _btnRight = base.FindWidget<LJUIButton>("LJUIButtonRight");
            _btnCase = FindWidget<LJUIButton>("LJUIButtonCase");

            _goAnimation = FindChild("LJUIImageCase", cachedTransform).gameObject;
            _tuitu_baoxiang_a = FindChild("Tuitu_baoxiang_a", cachedTransform).gameObject;
            _tuitu_baoxiang_b = FindChild("Tuitu_baoxiang_b", cachedTransform).gameObject;
            _goBox = FindChild("LJUIStar",cachedTransform).gameObject;
            _uiCase = FindChild("LJUICase",cachedTransform).gameObject;

            _btnElite = FindWidget<LJUIToggleButton>("2LJUIToggleSelect");
            _labelMapPage = FindWidget<LJUILabel>("LJUILabelPage");
            _labelMapName = FindWidget<LJUILabel>("LJUILabelScene");
            _labelStar = FindWidget<LJUILabel>("LJUILabelStarValue");
            _imgBox = FindWidget<LJUIImage>("LJUIImageCase");
            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");
            
            _effect = FindChild("Tx_Ui_HeroLvUp", cachedTransform).gameObject;;
            _labelSelectUp = FindWidget<LJUILabel>("LJUILabelSelectUp1");

            _labelSelectDown = FindWidget<LJUILabel>("LJUILabelSelectDown1");
            _labelEliteSelectUp = FindWidget<LJUILabel>("LJUILabelSelectUp2");
            _labelEliteSelectDown = FindWidget<LJUILabel>("LJUILabelSelectDown2");
            _imgStar3 = FindWidget<LJUIImage>("LJUIImageStar3");

            _btnBack.AddMsgHandler(OnBackBtnClick);
            _btnLeft.AddMsgHandler(OnLeftBtnClick);
            _btnRight.AddMsgHandler(OnRightBtnClick);
            _btnCase.AddMsgHandler(OnCaseBtnClick);
            // Sets the tab widget to the initial index before the change handler is attached.
            _tabGroup.SelectTab(_selectedIndex);
            _tabGroup.AddMsgHandler(OnTabChange);

            // The arrows stay hidden until SetData copies the enable flags from LJUIDataMap.
            _btnLeft.Visible = false;
            _btnRight.Visible = false;
            tabSelect(_selectedIndex);

            Transform objTu = FindChild("Tuitu_Map", cachedTransform, false);
            _objTuiTu = objTu.gameObject;
            // NGUITools.SetLayer applies layer 12 to the Tuitu_Map object and all of its children.
            NGUITools.SetLayer(objTu.gameObject, 12);
        }

        /// <summary>
        /// If the base panel refuses to show, this returns false before touching the camera or
        /// subscribing to any event.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            GameObject mapCameraObj = GameObject.Find("MapCamera");
            _bhvSlide = mapCameraObj.GetComponent<LJBhvSlide>();

            // Swipe callbacks are registered only when MapCamera carries an LJBhvSlide component;
            // without one, paging works only through the arrow buttons.
            if (_bhvSlide != null)
            {
                _bhvSlide.SetSlideLeftCallback(OnSlideLeft);
                _bhvSlide.SetSlideRightCallback(OnSlideRight);
            }

            //透视宝箱
            LJUIDataFight.Instance.OnPveFightPassBoxState += PassBoxState;

            //非主城进来,隐藏盒子,难度
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                UIUtils.SetActive(_goBox, false);
                UIUtils.SetActive(_tabGroup.cachedTransform.gameObject, false);
            }else
            {
                UIUtils.SetActive(_goBox, true);
                UIUtils.SetActive(_tabGroup.cachedTransform.gameObject,true);
            }
            return true;
        }

        //PassBoxState
        public void PassBoxState(bool show)
        {
            // Matches the hiding done in Show, so a box-state event cannot reveal the star box
            // when arriving from outside the main city.
            if (LJUIDataFight.Instance.IsBackToAlliance){
                return;
            }
            if(_goBox != null){
                _goBox.SetActive(show);
            }
        }

        /// <summary>
        /// The redraw runs only for LJUIDataMap input, and it reads LJUIDataMap.Instance rather
        /// than the passed object. Any other data type just returns the base result.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataMap)
                {
                    //副本数据
                    _labelMapPage.SetText(LJUIDataMap.Instance.MapPage);
                    //非主城进来,隐藏副本名称
                    if (LJUIDataFight.Instance.IsBackToAlliance){
                        _labelMapName.SetVisible(false);
                    }else{
                        _labelMapName.SetVisible(true);
                        _labelMapName.SetTextByKeyWord(LJUIDataMap.Instance.MapName,string.Empty,string.Empty);
                    }
                    
                    _btnLeft.Visible = LJUIDataMap.Instance.EnableLeftButton;
                    _btnRight.Visible = LJUIDataMap.Instance.EnableRightButton;
                    // 保留的星星/难度星星
                    string starText = string.Format("{0}/{1}",LJUIDataMap.Instance.MapKeepStarCount,LJUIDataMap.Instance.MapMaxStarCount);

                    _labelStar.SetText(starText);
                    UpdateBoxEffect();

                    // The general tab index comes from casting LJMapType.General, while the elite
                    // tab uses the literal 1. For any other map type _selectedIndex is left
                    // unchanged, and tabSelect simply reapplies it.
                    if (LJMapManager.Instance.GetCurMapType() == LJMapType.General)
                    {
                        _selectedIndex = (int)LJMapType.General;
                        _tabGroup.SelectTab(_selectedIndex);
                    }else if (LJMapManager.Instance.GetCurMapType() == LJMapType.Elite)
                    {
                        _selectedIndex = 1;
                        _tabGroup.SelectTab(_selectedIndex);
                    }

                    tabSelect(_selectedIndex);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// While the scale animation is unfinished, this only sets delayDestroy and returns. All
        /// references and the PassBoxState subscription stay in place.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)    
            {    
                delayDestroy = true;    
                return;    
            }
            _btnBack = null;
            _btnLeft = null;
            _btnRight = null;
            _btnCase = null;

            _btnElite = null;
            _labelMapPage = null;
            _labelMapName = null;
            _labelStar = null;
            _labelSelectUp = null;
            _labelSelectDown = null;
            _labelEliteSelectUp = null;
            _labelEliteSelectDown = null;

            // Only _imgBox and _imgStar3 have Destroy called on them; the other widget references
            // are just dropped.
            if (_imgBox != null)
            {
                _imgBox.Destroy();
                _imgBox = null;
            }
            if (_imgStar3 != null)
            {
                _imgStar3.Destroy();
                _imgStar3 = null;
            }
            _tabGroup = null;
            _bhvSlide = null;

            _goBox = null;
            _effect = null;
            _tuitu_baoxiang_a = null;
            _tuitu_baoxiang_b = null;
            _goAnimation = null;

            //处理ngui prefab bug
            _uiCase.transform.parent = null;
            _uiCase = null;
            _objTuiTu = null;
            // Removes the handler that Show added, before the base panel tears down.
            LJUIDataFight.Instance.OnPveFightPassBoxState -= PassBoxState;
            base.Destroy();
        }

        /// <summary>
        /// Picks one of three chest states. All gifts collected gives the open sprite, no glow and
        /// the "open" clip. Some gift claimable gives the closed sprite, the glow and "Tips".
        /// Otherwise it gives the closed sprite, no glow and "Start". SetData and SwitchTop call
        /// it.
        /// </summary>
        private void UpdateBoxEffect()
        {
            if (LJUIDataMap.Instance.IsGetAllGift())
            {
                _imgBox.SetSpriteByName("UINewIconPassCaseOpen");
                _effect.SetActive(false);
                playAnimation("open");

            }
            else
            {
                _imgBox.SetSpriteByName("UINewIconPassCase");
                if (LJUIDataMap.Instance.IsCanGetAnyGift())
                {
                    _effect.SetActive(true);
                    playAnimation("Tips");
                }
                else
                {
                    _effect.SetActive(false);
                    playAnimation("Start");
                }
            }
        }

        private void playAnimation(string name)
        {
            // Uses the legacy Component.animation property, so the clip names must exist on that
            // object's Animation component.
            _goAnimation.animation.Play(name);
        }

        /// <summary>
        /// Turns off the glow while another panel covers this one. SwitchTop recomputes it from
        /// current data, so gifts claimed in the meantime are reflected.
        /// </summary>
        public override void SwitchBack()
        {
            base.SwitchBack();
            _effect.SetActive(false);
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            UpdateBoxEffect();
        }

        #region 事件

        private void OnBackBtnClick(object obj)
        {
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }

        private void OnLeftBtnClick(object obj)
        {
            SendMessage(LeftBtnEvent);
        }

        private void OnRightBtnClick(object obj)
        {
            SendMessage(RightBtnEvent);
        }

        /// <summary>
        /// Sends GeneralMapTabEvent or EliteMapTabEvent and swaps the labels for a real tab change.
        /// Re-selecting the current tab does nothing.
        /// </summary>
        private void OnTabChange(object obj)
        {
            LJUITab tab = (LJUITab)obj;
            var index = tab.GetSelectedIndex();
            if(_selectedIndex != index)
            {
                _selectedIndex = index;
                if(_selectedIndex == 0)
                {
                    SendMessage(GeneralMapTabEvent);
                    tabSelect(0);
                }
                if(_selectedIndex == 1)
                {
                    // If elite is locked, this shows error 138, forces the tab back to 0 and
                    // resets _selectedIndex. No event is sent and tabSelect is not called, so the
                    // general labels remain.
                    if (!LJUIDataMap.Instance.EnableEliteToggleButton)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(138, string.Empty);
                        tab.SelectTab(0);
                        _selectedIndex = 0;
                        return;
                    }

                    SendMessage(EliteMapTabEvent);
                    tabSelect(1);
                }

            }
        }

        /// <summary>
        /// flag is true for the general tab. Index 0 shows SelectDown1 and SelectUp2, and index 1
        /// shows SelectUp1 and SelectDown2. Any index other than 0 or 1 also hides the chest, the
        /// star image and the star label.
        /// </summary>
        private void tabSelect(int idx)
        {
            // Stars and the star chest are shown on both difficulties; only the tab labels swap.
            var showStar = idx == 0 || idx == 1;
            var flag = idx == 0;
            _uiCase.SetActive(showStar);
            _imgStar3.SetVisible(showStar);
            _labelStar.SetVisible(showStar);
            _labelSelectUp.SetVisible(!flag);
            _labelSelectDown.SetVisible(flag);
            _labelEliteSelectUp.SetVisible(flag);
            _labelEliteSelectDown.SetVisible(!flag);
        }

        private void OnCaseBtnClick(object obj)
        {
            // Opens the box-gift panel by its global id.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxGift, true, true, false, null);
        }

        /// <summary>
        /// A swipe counts only while the matching arrow is visible, so swiping cannot page further
        /// than SetData allows.
        /// </summary>
        private void OnSlideLeft()
        {
            if (_btnLeft.Visible)
            {
                SendMessage(LeftBtnEvent);
            }
        }

        private void OnSlideRight()
        {
            if (_btnRight.Visible)
            {
                SendMessage(RightBtnEvent);
            }
        }
        #endregion
    }
}
