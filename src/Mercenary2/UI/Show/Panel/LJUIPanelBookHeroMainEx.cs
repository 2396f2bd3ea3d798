/*
 * Drives a book panel with two views: a hero view that shows the filtered hero list as facing
 * pages of nine portraits each, and an exclusive-equipment view that lists five-star exclusive
 * items beside a detail area for the selected one. IntialValues binds the widgets by name,
 * attaches the handlers and asks the data layer for the equipment and hero tables. OnDataQuery
 * stores each table as it arrives, and the hero table also rebuilds the pages. Page turns, from
 * the arrow buttons or from a drag in OnUpdate, move the page counters by two and lock input while
 * LJBookMaker captures the old and new pages around FillData. The selected equipment, its
 * highlight and the clicked hero are kept on the LJUIDataExclusiveEquip and LJUIDataBook
 * singletons.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelBookHeroMainEx : LJUIPanel
    {
        /// <summary>
        /// 是否初始化了英雄索引界面上专属装备书相关的控件
        /// </summary>
        private bool InitExclusiveEquipBookValue = false;

        /// <summary>
        /// Holds the widgets of the equipment detail area. IntialExclusiveEquipBookValue creates it
        /// the first time a detail is shown and fills only the icon, quality, name, six property
        /// slots, hero label and description.
        /// </summary>
        public class ExclusiveEquip
        {
            public LJUIImage imgExclusiveIcon;       //专属装备书Icon
            public LJUIImage imgExclusiveQuality;    //品质底
            public LJUIImage[] stars;                //星星
            public LJUIImage[] starGray;             //灰色星
            public LJUILabel labelEquipName;         //装备名称
            public LJUILabel labelCanEngrave;        //可刻印伙伴
            public LJUILabel labelCanEvolve;         //可进化伙伴
            public LJUILabel[] propertyNames;        //属性名字
            public LJUILabel[] propertyValues;       //属性值
            public LJUILabel[] propertyAddValues;    //属性附加值
            public LJUIImage[] arrowsNature;         //装备属性提示箭头
            public LJUILabel carryHeros;             //伙伴
            public LJUILabel equipDescribe;          //装备描述

            /// <summary>
            /// Image fields and every entry of each array are destroyed before the reference is
            /// cleared. The single label fields are only set to null. Null fields and null array
            /// entries are skipped, so fields that were never filled do no harm.
            /// </summary>
            public void Destroy()
            {
                if (imgExclusiveIcon != null) { imgExclusiveIcon.Destroy(); }
                imgExclusiveIcon = null;

                if (imgExclusiveQuality != null) { imgExclusiveQuality.Destroy(); }
                imgExclusiveQuality = null;

                labelEquipName = null;
                labelCanEngrave = null;
                labelCanEvolve = null;

                carryHeros = null;
                equipDescribe = null;

                if (stars != null)
                {
                    foreach (var var in stars)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    stars = null;
                }

                if (starGray != null)
                {
                    foreach (var var in starGray)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    starGray = null;
                }

                if (propertyNames != null)
                {
                    foreach (var var in propertyNames)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    propertyNames = null;
                }

                if (propertyValues != null)
                {
                    foreach (var var in propertyValues)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    propertyValues = null;
                }

                if (propertyAddValues != null)
                {
                    foreach (var var in propertyAddValues)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    propertyAddValues = null;
                }

                if (arrowsNature != null)
                {
                    foreach (var var in arrowsNature)
                    {
                        if (var != null) { var.Destroy(); }
                    }
                    arrowsNature = null;
                }
            }
        }

        //表示界面显示模式的类型
        public enum MainBookShowType
        {
            /// <summary>
            /// Show unboxes its argument as an int and casts it to this enum, so any value other
            /// than 1 opens the hero view.
            /// </summary>
            enum_ShowType_Hero          = 0, // 显示伙伴
            enum_ShowType_Exclusive     = 1, // 显示专属装备
        }

        /// <summary>
        /// Event name that OnClickChangeBtn sends through SendMessage.
        /// </summary>
        public const string ClickChangeBtnEvent = "ClickChangeBtnEvent";
        /// <summary>
        /// Page n holds _showHeros[n*9] to _showHeros[n*9+8], and one spread (cover) shows two
        /// pages, which is 18 heroes.
        /// </summary>
        private const int OnePageHeroCount = 9; //一页有9个头像
        /// <summary>
        /// A drag counts only when the mouse press hits a collider with exactly this name on the UI
        /// layer.
        /// </summary>
        private const string ColliderName = "HeroBookCollider";

        /// <summary>
        /// Container of the equipment view. While it is active in the hierarchy, OnUpdate ignores
        /// drags.
        /// </summary>
        private GameObject _HandleBook;
        private GameObject _HandleLeft;
        private GameObject _HandleRight;

        private LJUIButton _btnBack;
        private LJUIButton _btnChange;
        private LJUIButton _btnLeftPage;
        private LJUIButton _btnRightPage;
        private LJUIButton _btnChangeMode;

        private LJUITab _tabGroup;
        private LJUIScrollist _EquipScrollList;
        private LJUIScrollist _HeroScrollList;
        private LJUILabel _labelPage;

        //切换是显示伙伴，还是专属装备
        private LJUIToggleButton m_BtnSwitchToExclusive;
        private LJUIToggleButton m_BtnSwitchToHeroes;

        private List<HeroWrapper> _leftHeroWrapper = new List<HeroWrapper>();
        private List<HeroWrapper> _rightHeroWrapper = new List<HeroWrapper>();

        private List<LJUIDataBook.HeroData> _showHeros = new List<LJUIDataBook.HeroData>();

        /// <summary>
        /// Tabs 1 to 3 keep the heroes whose HeroAttackRange equals the tab index. Tab 4 and any
        /// other index keep no heroes.
        /// </summary>
        private int _selectedTabIndex; //当前界面分页的索引，0 是全部
        private int _maxPage; //最大页码
        /// <summary>
        /// Number of 18-hero spreads, rounded up. It is the denominator of the page label.
        /// </summary>
        private int _maxCover; //最大封面
        /// <summary>
        /// The three counters move together: _curRightPage is always _curLeftPage + 1, and
        /// _curCover is _curLeftPage / 2 + 1. For example, left 2 and right 3 give cover 2.
        /// </summary>
        private int _curCover = 1; //当前封面编号
        private int _curLeftPage; //左边页面编号
        private int _curRightPage = 1; //右边页面编号
        private float _mouseStartX; //鼠标起始滑动坐标
        /// <summary>
        /// Horizontal distance in screen pixels that a drag must go past, in either direction,
        /// before it turns a page.
        /// </summary>
        private float _checkX = 30f; //用来检查翻转方向的X移动距离
        private Camera _uiCamera; //UI摄像机
        /// <summary>
        /// Set when a press lands on the book collider, and cleared when the button is released.
        /// </summary>
        private bool _isControl; //判断是左翻还是右翻
        /// <summary>
        /// False from DisableWidget until EnableWidget, so a turn cannot start while another turn
        /// is running.
        /// </summary>
        private bool _turnOverBook = true; //判断是否可翻转书本
        private LJDtEquipCfg equipCfg;
        protected LJDtHeroCfg heroCfg;          // 伙伴配置数据

        private int wide = 128;
        private int high = 128;
        private float pad = 3f;
        /// <summary>
        /// Set only at the end of FillData and FillEquipmentBooks. The switch handlers and
        /// OnDataQuery read it to decide whether to act.
        /// </summary>
        private MainBookShowType m_CurShowType = MainBookShowType.enum_ShowType_Hero;

        /// <summary>
        /// 英雄索引界面上专属装备书相关的控件
        /// </summary>
        private ExclusiveEquip ExclusiveEquipBook;

        public LJUIPanelBookHeroMainEx(int id)
            : base(id)
        {
        }

        /// <summary>
        /// 显示书本两边的按钮
        /// </summary>
        /// <param name="bShowEquip">是否显示装备</param>
        private void ShowPagePanel(bool bShowEquip)
        {
            // In the equipment view the tabs and both arrows are hidden directly. In the hero view
            // the arrows are not set here: UpdateWidget sets them from the page counters.
            if (bShowEquip)
            {
                if (_HandleBook)
                    _HandleBook.SetActive(true);

                if (_HandleLeft)
                    _HandleLeft.SetActive(false);
                if (_HandleRight)
                    _HandleRight.SetActive(false);

                if (_tabGroup != null)
                    _tabGroup.Visible = false;
                //----------   翻页按钮   ---------
                if (_btnLeftPage != null)
                    _btnLeftPage.Visible = false;
                if (_btnRightPage != null)
                    _btnRightPage.Visible = false;
            }
            else
            {
                if (_HandleBook)
                    _HandleBook.SetActive(false);

                if (_tabGroup != null)
                    _tabGroup.Visible = true;

                if (_HandleLeft)
                    _HandleLeft.SetActive(true);
                if (_HandleRight)
                    _HandleRight.SetActive(true);

                UpdateWidget();
            }
        }

        /// <summary>
        /// FindChild(...).gameObject is called straight on each result, so a child missing from the
        /// prefab throws here. Both scroll lists are created with zero items; items are appended
        /// later.
        /// </summary>
        public override void IntialValues()
        {
            _HandleLeft = FindChild("LJUIIconLeft", cachedTransform).gameObject;
            _HandleRight = FindChild("LJUIIconRight", cachedTransform).gameObject;
            _HandleBook = FindChild("LJUIHandBook", cachedTransform).gameObject;
            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnChange = FindWidget<LJUIButton>("LJUIButtonChange");
            _btnLeftPage = FindWidget<LJUIButton>("LJUIButtonLeft");
            _btnRightPage = FindWidget<LJUIButton>("LJUIButtonRight");
            _btnChangeMode = FindWidget<LJUIButton>("LJUIButtonChangeHead");

            m_BtnSwitchToExclusive = FindWidget<LJUIToggleButton>("LJUIButtonEquipNew");
            m_BtnSwitchToHeroes = FindWidget<LJUIToggleButton>("LJUIButtonHero");

            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");

            _EquipScrollList = FindWidget<LJUIScrollist>("LJUIScrollPanelHandBook");
            _EquipScrollList.CreateItems(0, "LJUIButtonFightHero");
            _HeroScrollList = FindWidget<LJUIScrollist>("HeroScrollPanel");
            _HeroScrollList.CreateItems(0, "LJUIButtonFightHero");


            _labelPage = FindWidget<LJUILabel>("LJUILabelPageQuantity");

            // The initial tab is selected before OnTabChange is attached at the next step.
            _tabGroup.SelectTab(_selectedTabIndex);

            _tabGroup.AddMsgHandler(OnTabChange);

            _btnBack.AddMsgHandler(OnClickBackBtn);
            _btnChange.AddMsgHandler(OnClickChangeBtn);
            _btnLeftPage.AddMsgHandler(OnClickLeftPageBtn);
            _btnRightPage.AddMsgHandler(OnClickRightPageBtn);
            _btnChangeMode.AddMsgHandler(OnClickChangeModeBtn);

            m_BtnSwitchToExclusive.AddMsgHandler(OnClickSwitchToExclusive);
            m_BtnSwitchToHeroes.AddMsgHandler(OnClickSwitchToHeroes);

            // Each slot button stores its zero-based slot index as text in userData. Buttons 1 to
            // 9 map to _leftHeroWrapper[0..8], and buttons 10 to 18 map to
            // _rightHeroWrapper[0..8]. For example, "LJUIButtonFightHero12" gets "2".
            int index = 0;
            for (int i = 1; i <= OnePageHeroCount; ++i)
            {
                HeroWrapper leftHeroWrapper = new HeroWrapper();
                leftHeroWrapper.Go = FindChild("LJUIButtonFightHero" + i, cachedTransform).gameObject;
                leftHeroWrapper.ImgPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
                leftHeroWrapper.starTran = FindChild("LJUIStar" + i, cachedTransform);
                leftHeroWrapper.ImgStar1 = FindWidget<LJUIImage>("1LJUIImageStar" + i);
                leftHeroWrapper.ImgStar2 = FindWidget<LJUIImage>("2LJUIImageStar" + i);
                leftHeroWrapper.ImgStar3 = FindWidget<LJUIImage>("3LJUIImageStar" + i);
                leftHeroWrapper.ImgStar4 = FindWidget<LJUIImage>("4LJUIImageStar" + i);
                leftHeroWrapper.ImgStar5 = FindWidget<LJUIImage>("5LJUIImageStar" + i);
                var btnFightBtn = FindWidget<LJUIButton>("LJUIButtonFightHero" + i);
                btnFightBtn.userData = index.ToString();
                btnFightBtn.AddMsgHandler(OnClickLeftHeroPhotoBtn);
                _leftHeroWrapper.Add(leftHeroWrapper);
                ++index;
            }
            index = 0;
            // The range 10 to 18 is OnePageHeroCount + 1 to 2 * OnePageHeroCount, written out as
            // numbers.
            for (int i = 10; i <= 18; ++i)
            {
                HeroWrapper rightHeroWrapper = new HeroWrapper();
                rightHeroWrapper.Go = FindChild("LJUIButtonFightHero" + i, cachedTransform).gameObject;
                rightHeroWrapper.ImgPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
                rightHeroWrapper.starTran = FindChild("LJUIStar" + i, cachedTransform);
                rightHeroWrapper.ImgStar1 = FindWidget<LJUIImage>("1LJUIImageStar" + i);
                rightHeroWrapper.ImgStar2 = FindWidget<LJUIImage>("2LJUIImageStar" + i);
                rightHeroWrapper.ImgStar3 = FindWidget<LJUIImage>("3LJUIImageStar" + i);
                rightHeroWrapper.ImgStar4 = FindWidget<LJUIImage>("4LJUIImageStar" + i);
                rightHeroWrapper.ImgStar5 = FindWidget<LJUIImage>("5LJUIImageStar" + i);
                var btnFightBtn = FindWidget<LJUIButton>("LJUIButtonFightHero" + i);
                btnFightBtn.userData = index.ToString();
                btnFightBtn.AddMsgHandler(OnClickRightHeroPhotoBtn);
                _rightHeroWrapper.Add(rightHeroWrapper);
                ++index;
            }
            
            // The camera is found by scene object name. OnUpdate casts its rays through it.
            _uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            _turnOverBook = true;

            // Both tables are requested for all rows. They arrive through OnDataQuery, and until
            // both have arrived FillEquipmentBooks leaves the equipment list empty.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
        }

        /// <summary>
        /// With no argument object the hero view opens. A boxed value that is not an int makes the
        /// unboxing cast throw.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg) == false)
                return false;

            var type = MainBookShowType.enum_ShowType_Hero;
            if (arg.obj != null)
            {
                type = (MainBookShowType)((int)arg.obj);
            }

            if(type == MainBookShowType.enum_ShowType_Exclusive)
                ShowExclusivePage();
            else
                ShowHeroPage();

            return true;
        }

         /// <summary>
         /// If the opening scale effect has not finished, only delayDestroy is set and nothing is
         /// released.
         /// </summary>
         public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _btnBack = null;
            _btnChange = null;
            _btnLeftPage = null;
            _btnRightPage = null;
            _tabGroup = null;
            m_BtnSwitchToExclusive = null;
            m_BtnSwitchToHeroes = null;

            // Each wrapper destroys its images before its entry is set to null. After this the
            // lists are null, so the page methods that index them must not run afterwards.
            if (_leftHeroWrapper != null)
            {
                for (int i = 0; i < _leftHeroWrapper.Count; ++i)
                {
                    _leftHeroWrapper[i].Release();
                    _leftHeroWrapper[i] = null;
                }
                _leftHeroWrapper.Clear();
                _leftHeroWrapper = null;
            }
            if (_rightHeroWrapper != null)
            {
                for (int i = 0; i < _rightHeroWrapper.Count; ++i)
                {
                    _rightHeroWrapper[i].Release();
                    _rightHeroWrapper[i] = null;
                }
                _rightHeroWrapper.Clear();
                _rightHeroWrapper = null;
            }
            if (_showHeros != null)
            {
                _showHeros.Clear();
                _showHeros = null;
            }
            if (_EquipScrollList != null)
            {
                _EquipScrollList.ClearItem();
            }
            _EquipScrollList = null;
            if (_HeroScrollList != null)
            {
                _HeroScrollList.ClearItem();
            }
            _HeroScrollList = null;
            _HandleLeft = null;
            _HandleRight = null;
            _HandleBook = null;

            _labelPage = null;
            // The detail widgets are destroyed only if a detail was ever shown, because
            // ExclusiveEquipBook is created lazily.
            if (ExclusiveEquipBook != null) { ExclusiveEquipBook.Destroy(); }
            ExclusiveEquipBook = null;
            base.Destroy();
        }
        /// <summary>
        /// 更新，检测鼠标点击并且拖动的事件
        /// </summary>
        public override void OnUpdate()
        {
            // Drags turn hero pages only, so they are ignored while the equipment view is shown.
            if (_HandleBook != null && _HandleBook.activeInHierarchy)
            {
                return;
            }
            // A press only records where the drag started and then returns. The release is checked
            // on a later frame by the branch below.
            if (Input.GetMouseButtonDown(0))
            {
                _isControl = false;
                Ray ray = _uiCamera.ScreenPointToRay(Input.mousePosition);//从相机发出到点击坐标的射线
                // The mask 1 << 8 limits the ray to layer 8. RaycastAll returns every collider hit
                // within 10000 units, so the book collider is found even under other UI.
                int idUILayer = 1 << 8; //UI层
                RaycastHit[] hit = Physics.RaycastAll(ray, 10000, idUILayer);
                for (int i = 0; i < hit.Length; i++)
                {
                    if (hit[i].collider.gameObject.name == ColliderName)
                    {
                        _mouseStartX = Input.mousePosition.x;
                        _isControl = true;
                        break;
                    }
                }
                return;
            }
                
            // Moving right turns back, and moving left turns forward. For example, a press at
            // x=500 and a release at x=540 gives 40 > 30 and turns back. A 20-pixel move turns
            // nothing but still ends the drag.
            if (_isControl && Input.GetMouseButtonUp(0))
            {
                float moveX = Input.mousePosition.x - _mouseStartX;
                if (moveX > _checkX)
                {
                    // The page handlers ignore their argument, so null is passed.
                    OnClickLeftPageBtn(null);
                }
                else if (moveX < -_checkX)
                {
                    OnClickRightPageBtn(null);
                }
                _isControl = false;
            }
        }

        private void OnDataQuery(LJData data)
        {
            // The two type checks are independent, and each delivery fills whichever field
            // matches.
            if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }

            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
                // The hero table may come after Show: the hero pages are filled once it has.
                LJUIDataBook.Instance.InitHeroData(heroCfg);
                // The mode starts as hero, so a table that arrives before Show still runs
                // PrepareData. FillData then returns early if the panel has no transform yet.
                if (m_CurShowType == MainBookShowType.enum_ShowType_Hero)
                {
                    PrepareData();
                    FillData();
                }
            }
        }

        /// <summary>
        /// 准备数据
        /// </summary>
        private void PrepareData()
        {
            // Every rebuild goes back to the first spread: left page 0, right page 1, cover 1.
            _showHeros.Clear();
            _curCover = 1;
            _curLeftPage = 0;
            _curRightPage = 1;
            // A separate list with the same heroes is handed to LJUIDataBook.CurWatchHeroes at the
            // end, so _showHeros and the shared list are different objects.
            List<LJUIDataBook.HeroData> oriHeros = new List<LJUIDataBook.HeroData>();
            for (int i = 0; i < LJUIDataBook.Instance.AllHeros.Count; ++i)
            {
                LJUIDataBook.HeroData heroData = LJUIDataBook.Instance.AllHeros[i];
                if (_selectedTabIndex == 0)//全部
                {
                    _showHeros.Add(heroData);
                    oriHeros.Add(heroData);
                }
                else if (_selectedTabIndex == 1)//近战
                {
                    if (heroData.HeroAttackRange == 1)
                    {
                        _showHeros.Add(heroData);
                        oriHeros.Add(heroData);
                    }
                }
                else if (_selectedTabIndex == 2)//远程
                {
                    if (heroData.HeroAttackRange == 2)
                    {
                        _showHeros.Add(heroData);
                        oriHeros.Add(heroData);
                    }
                }
                else if (_selectedTabIndex == 3)//攻击
                {
                    if (heroData.HeroAttackRange == 3)
                    {
                        _showHeros.Add(heroData);
                        oriHeros.Add(heroData);
                    }
                }
                else if (_selectedTabIndex == 4)//专属装备
                {
                    continue;
                }
            }

            // Rounds up. For 25 heroes, 25/9 = 2 with a remainder, so _maxPage = 3, and 25/18 = 1
            // with a remainder, so _maxCover = 2. With no heroes both are 0.
            _maxPage = _showHeros.Count / OnePageHeroCount;
            if (_showHeros.Count % OnePageHeroCount != 0)
            {
                _maxPage += 1;
            }
            _maxCover = _showHeros.Count / 18;
            if (_showHeros.Count % 18 != 0)
            {
                _maxCover += 1;
            }
            //设置查看界面所需要的数据上下文
            LJUIDataBook.Instance.CurWatchHeroes = oriHeros;
        }
        /// <summary>
        /// 填充数据
        /// </summary>
        private void FillData()
        {
            // Returns before m_CurShowType is set, so the mode flag does not change when the panel
            // has no transform.
            if (cachedTransform == null)
            {
                return;
            }
            // All 18 slots are hidden first. The fill steps then show only the slots that get a
            // hero, so slots left over on a short last page stay hidden.
            ClearLeftHero();
            ClearRightHero();

            FillLeftData();
            FillRightData();

            UpdateWidget();

            m_CurShowType = MainBookShowType.enum_ShowType_Hero;
        }
        /// <summary>
        /// 填充左边数据
        /// </summary>
        private void FillLeftData()
        {
            // Slot i on the left page takes the i-th hero of that page. GetPageHeroData returns at
            // most nine heroes, which matches the nine wrappers.
            List<LJUIDataBook.HeroData> pageHeros = GetPageHeroData(_curLeftPage);
            for (int i = 0; i < pageHeros.Count; ++i)
            {
                LJUIDataBook.HeroData heroData = pageHeros[i];
                _leftHeroWrapper[i].FillData(heroData.HeroId, heroData.HeroIconId, heroData.HeroType, heroData.InitStar);
            }
        }
        /// <summary>
        /// 填充右边数据
        /// </summary>
        private void FillRightData()
        {
            List<LJUIDataBook.HeroData> pageHeros = GetPageHeroData(_curRightPage);
            for (int i = 0; i < pageHeros.Count; ++i)
            {
                LJUIDataBook.HeroData heroData = pageHeros[i];
                _rightHeroWrapper[i].FillData(heroData.HeroId, heroData.HeroIconId, heroData.HeroType, heroData.InitStar);
            }
        }

        private void OnClickBackBtn(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnClickChangeBtn(object data)
        {
            SendMessage(ClickChangeBtnEvent);
        }

        /// <summary>
        /// The counters move before the capture calls, so FillData, run from the CaptureOldTex
        /// callback, draws the new spread. The lock from DisableWidget is lifted only in the
        /// CaptureNewTex callback.
        /// </summary>
        private void OnClickLeftPageBtn(object data)
        {
            if (!IsCanMoveLeftPage())
            {
                return;
            }
            if (!_turnOverBook)
            {
                return;
            }
            // Example: left 2, right 3, cover 2 become 0, 1, 1.
            _curLeftPage -= 2;
            _curRightPage -= 2;
            _curCover -= 1;
            DisableWidget();
            LJBookMaker.Instance.CaptureOldTex(
                delegate
                {
                    FillData();
                });
            // The last argument is true for this backward turn and false in OnClickRightPageBtn.
            LJBookMaker.Instance.CaptureNewTex(null,
                delegate
                {
                    EnableWidget();
                }, true);
        }

        private void OnClickRightPageBtn(object data)
        {
            if (!IsCanMoveRightPage())
            {
                return;
            }
            if (!_turnOverBook)
            {
                return;
            }
            // Example with 25 heroes: left 0, right 1, cover 1 become 2, 3, 2. Page 2 holds heroes
            // 18 to 24, and page 3 is empty.
            _curLeftPage += 2;
            _curRightPage += 2;
            _curCover += 1;
            DisableWidget();
            LJBookMaker.Instance.CaptureOldTex(
                delegate
                {
                    FillData();
                });
            LJBookMaker.Instance.CaptureNewTex(null,
                delegate
                {
                    EnableWidget();
                }, false);
        }

        private void OnClickLeftHeroPhotoBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            // userData holds the slot index set in IntialValues, not a hero id. The id comes from
            // the wrapper, and a cleared slot holds -1.
            int index = System.Convert.ToInt32(btn.userData);
            
            // The chosen hero id is stored on the shared book data before the group panel is
            // opened.
            LJUIDataBook.Instance.CurCheckHeroId = _leftHeroWrapper[index].HeroId;
            ShowHeroGroupPanel();
        }

        private void OnClickRightHeroPhotoBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            int index = System.Convert.ToInt32(btn.userData);

            LJUIDataBook.Instance.CurCheckHeroId = _rightHeroWrapper[index].HeroId;
            ShowHeroGroupPanel();
        }

        private void OnClickChangeModeBtn(object data)
        {
        }

        /// <summary>
        /// Acts only when the index really changes. Tab 4 stores the index but does not rebuild,
        /// and the current hero pages stay on screen.
        /// </summary>
        private void OnTabChange(object obj)
        {
            var tab = (LJUITab)obj;
            int selectIndex = tab.GetSelectedIndex();
            if (_selectedTabIndex != selectIndex)
            {
                _selectedTabIndex = selectIndex;
                if (_selectedTabIndex != 4)
                {
                    ShowHeroPage();
                }
            }
        }

        /// <summary>
        /// _selectedTabIndex is set to 0 before SelectTab(0), so any OnTabChange that SelectTab
        /// raises finds no change and does not rebuild a second time.
        /// </summary>
        private void OnClickSwitchToHeroes(object obj)
        {
            if (m_CurShowType == MainBookShowType.enum_ShowType_Hero)
                return;

            _selectedTabIndex = 0;
            ShowHeroPage();
            _tabGroup.SelectTab(0);
        }

        /// <summary>
        /// Rebuilds the list for the current tab, returns to the first spread and turns the
        /// hero-view widgets on, including the shared book page image.
        /// </summary>
        private void ShowHeroPage()
        {
            PrepareData();
            FillData();
            ShowPagePanel(false);

            m_BtnSwitchToExclusive.SetToggleState(false);
            m_BtnSwitchToHeroes.SetToggleState(true);

            GameObject BookPageObj = FindChild("LJUIImageBookPage", cachedTransform).gameObject;
            BookPageObj.SetActive(true);
        }

        private void ShowExclusivePage()
        {
            // m_CurShowType changes only inside FillEquipmentBooks. If either table has not
            // arrived yet, the widgets and toggles switch but the mode flag stays as it was.
            ShowPagePanel(true);
            FillEquipmentBooks();

            m_BtnSwitchToExclusive.SetToggleState(true);
            m_BtnSwitchToHeroes.SetToggleState(false);

            GameObject BookPageObj = FindChild("LJUIImageBookPage", cachedTransform).gameObject;
            BookPageObj.SetActive(false);
        }

        private void OnClickSwitchToExclusive(object obj)
        {
            if (m_CurShowType == MainBookShowType.enum_ShowType_Exclusive)
                return;
            ShowExclusivePage();
        }


        /// <summary>
        /// Clearing _turnOverBook also blocks page turns started by a drag, because both page
        /// handlers check it.
        /// </summary>
        private void DisableWidget()
        {
            if (cachedTransform == null)
            {
                return;
            }
            _btnLeftPage.SetEnable(false);
            _btnRightPage.SetEnable(false);
            _turnOverBook = false;
        }

        private void EnableWidget()
        {
            // Runs before the transform check, so it happens even when the panel is gone by the
            // time the turn finishes.
            Resources.UnloadUnusedAssets();
            if (cachedTransform == null)
            {
                return;
            }
            _btnLeftPage.SetEnable(true);
            _btnRightPage.SetEnable(true);
            _turnOverBook = true;
        }

        private void UpdateWidget()
        {
            // Example with 25 heroes on the first spread: the label reads "1/2", the left arrow is
            // hidden (0 - 2 < 0), and the right arrow is shown (1 + 2 <= 3).
            _labelPage.SetText(string.Format("{0}/{1}", _curCover, _maxCover));
            _btnLeftPage.Visible = IsCanMoveLeftPage();
            _btnRightPage.Visible = IsCanMoveRightPage();
        }

        private void ClearLeftHero()
        {
            for (int i = 0; i < _leftHeroWrapper.Count; ++i)
            {
                _leftHeroWrapper[i].Clear();
            }
        }

        private void ClearRightHero()
        {
            for (int i = 0; i < _rightHeroWrapper.Count; ++i)
            {
                _rightHeroWrapper[i].Clear();
            }
        }

        private bool IsCanMoveLeftPage()
        {
            // A backward turn needs left page 2 or higher.
            return _curLeftPage - 2 >= 0;
        }
        private bool IsCanMoveRightPage()
        {
            // This is the same as requiring the next left page, _curLeftPage + 2, to be below
            // _maxPage. With 18 heroes _maxPage is 2 and 1 + 2 > 2, so there is no forward turn.
            // With 19 heroes it is 3, so the turn is allowed.
            return _curRightPage + 2 <= _maxPage;
        }

        private List<LJUIDataBook.HeroData> GetPageHeroData(int page)
        {
            // Collects the heroes from index page*9 up to nine entries. A page past the end
            // returns an empty list. For example, page 2 of 25 heroes returns indices 18 to 24.
            List<LJUIDataBook.HeroData> heros = new List<LJUIDataBook.HeroData>();
            int heroCount = 0;
            for (int i = page * OnePageHeroCount; i < _showHeros.Count; ++i)
            {
                heros.Add(_showHeros[i]);
                ++heroCount;
                if (heroCount == OnePageHeroCount)
                {
                    break;
                }
            }
            return heros;
        }

        /// <summary>
        /// 显示伙伴面板
        /// </summary>
        private void ShowHeroGroupPanel()
        {
            // Opens the hero group panel. Callers set LJUIDataBook.CurCheckHeroId first.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroGroup, true, false, false, null);
        }

        /// <summary>
        /// 填充专属装备册
        /// </summary>
        private void FillEquipmentBooks()
        {
            // Leaves the list and the mode flag untouched until both tables have arrived.
            if (equipCfg == null || heroCfg == null)
                return;

            List<int> tabKeys = equipCfg.GetTabKeys();

            _EquipScrollList.ResetPosition();
            _EquipScrollList.ClearItem();
            // The selection is reset so that the first item listed below becomes selected.
            LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId = -1;

            int index = 0;
            for (int i = 0; i < tabKeys.Count; i++)
            {
                var tabEquip = equipCfg.GetTab(tabKeys[i]) as LJDtEquipTab;
                if (tabEquip == null)
                    continue;

                //非专属，不可显示
                if (tabEquip.IsExclusive == false)
                    continue;

                //非5星，不显示
                if (tabEquip.Quality < 5)
                    continue;

                // Appended items are looked up by the template name plus a running index. index
                // grows only for items that are appended, so it matches the position of each shown
                // item.
                _EquipScrollList.AppendItem("LJUIButtonHandBookHero");

                string itemName = string.Format("{0}{1}", "LJUIButtonHandBookHero",index);
                LJUIButton equipBoookBtn = _EquipScrollList.FindWidget<LJUIButton>(itemName, itemName);

                equipBoookBtn.AddMsgHandler(OnExclusiveEquipBookClick);

                //设置专属装备书Id
                equipBoookBtn.userData = tabEquip.Id.ToString();

                // Only the first item that passes the filters is selected here. Its dark overlay
                // is shown and stored as the current highlight, and the overlays of all other
                // items are hidden.
                if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId == -1)
                {
                    LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId = tabEquip.Id;
                }

                LJUIImage imgEquipNameBookBlack = _EquipScrollList.FindWidget<LJUIImage>(itemName, "LJUIImageBlackBook");


                if (imgEquipNameBookBlack != null)
                {
                    if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId == tabEquip.Id)
                    {
                        LJUIDataExclusiveEquip.Instance.clickHeroEquipBookBlack = imgEquipNameBookBlack;
                        imgEquipNameBookBlack.Visible = true;
                    }
                    else
                    {
                        imgEquipNameBookBlack.Visible = false;
                    }
                }

                LJUIImage imgEquipIcon = _EquipScrollList.FindWidget<LJUIImage>(itemName, "LJUIImageIconHandBookrHero");
                imgEquipIcon.SetIcon(tabEquip.IconResId);


                LJUIImage imgEquipQuality = _EquipScrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHandBookSide");
                imgEquipQuality.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(
                    LJItemTypeEnum.Equip, tabEquip.Quality));

                index++;
            }

            // If no item passed the filters, the id stays -1 and the detail area is left as it
            // was.
            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId > 0)
            {
                InitEquipHeroInfo();
            }

            m_CurShowType = MainBookShowType.enum_ShowType_Exclusive;
        }

        //专属装备书点击
        private void OnExclusiveEquipBookClick(object obj)
        {
            // The clicked button stores the item id as text in userData, which int.Parse reads
            // back.
            LJUIButton btn = (LJUIButton)obj;
            LJUIDataExclusiveEquip.Instance.clickHeroEquipBook = obj;
            // For a different item, the new item's overlay is shown, the previous highlight is
            // hidden, and the new overlay becomes the stored highlight. Clicking the same item
            // only refreshes the detail below.
            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId != int.Parse(btn.userData))
            {
                LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId = int.Parse(btn.userData);

                LJUIImage imgEquipNameBookBlack = _EquipScrollList.FindWidget<LJUIImage>(btn.Name, "LJUIImageBlackBook");
                if (imgEquipNameBookBlack != null)
                {
                    imgEquipNameBookBlack.Visible = true;
                }

                if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookBlack != null && LJUIDataExclusiveEquip.Instance.clickHeroEquipBookBlack.Visible)
                {
                    LJUIDataExclusiveEquip.Instance.clickHeroEquipBookBlack.Visible = false;
                }

                LJUIDataExclusiveEquip.Instance.clickHeroEquipBookBlack = imgEquipNameBookBlack;


            }

            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId > 0)
            {
                InitEquipHeroInfo();
            }


        }

        /// <summary>
        /// 初始化专属装备书的伙伴信息
        /// </summary>
        private void InitEquipHeroInfo()
        {
            // Reads equipCfg without a null check. Both callers run only after FillEquipmentBooks
            // found both tables loaded.
            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId <= 0)
                return;

            var tabEquip = equipCfg.GetTab(LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId) as LJDtEquipTab;
            if (tabEquip == null)
                return;


            // Finds the detail widgets on the first call only. Later calls reuse them.
            IntialExclusiveEquipBookValue();

            ExclusiveEquipBook.imgExclusiveIcon.SetIcon(tabEquip.IconResId);
            ExclusiveEquipBook.imgExclusiveIcon.MakePixelPerfect();

            string imgName = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, tabEquip.Quality);
            ExclusiveEquipBook.imgExclusiveQuality.SetSpriteByName(imgName);

            ExclusiveEquipBook.labelEquipName.SetTextByKeyWord(tabEquip.Name, string.Empty, string.Empty);

            int index = 0;
            // The slots come from the six labels set up in IntialExclusiveEquipBookValue, so an
            // item with more than six attributes would index past the arrays. Slots left over from
            // an item with more attributes are hidden after the loop.
            foreach (var attr in tabEquip.AttrTypes)
            {
                // The name label shows the localized text keyed by the attribute enum's name,
                // followed by a colon.
                ExclusiveEquipBook.propertyNames[index].SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)attr.Key).ToString()) + ":");
                ExclusiveEquipBook.propertyValues[index].SetText(attr.Value.ToString());
                ExclusiveEquipBook.propertyNames[index].Visible = true;
                ExclusiveEquipBook.propertyValues[index].Visible = true;
                ++index;
            }
            for (; index < ExclusiveEquipBook.propertyNames.Length; ++index)
            {
                ExclusiveEquipBook.propertyNames[index].Visible = false;
                ExclusiveEquipBook.propertyValues[index].Visible = false;
            }

            // The hero list is rebuilt for each item shown.
            _HeroScrollList.ClearItem();


            string heros = string.Empty;

            for (index = 0; index < tabEquip.EquipHeros.Count;index++)
            {
                // An item is appended for every entry, even an entry that gets no icon. This keeps
                // the item suffix equal to index so the lookup below finds the right one.
                _HeroScrollList.AppendItem("LJUIButtonHeroNeed");

                var equipHeros = tabEquip.EquipHeros[index];
                // An entry adds an icon and a name only when it has more than one element and its
                // first element resolves in the hero table. Names are joined with no separator.
                if (equipHeros.Count>1)
                {
                    if (heroCfg.GetTab(equipHeros[0]) != null)
                    {
                        var tab = heroCfg.GetTab(equipHeros[0]) as LJDtHeroTab;
                        //字符串拼接
                        heros += LJUIUtils.Instance.GetString(tab.Name);

                        LJUIImage imgHeroIcon = _HeroScrollList.FindWidget<LJUIImage>("LJUIButtonHeroNeed" + index.ToString(), "LJUIImageNeedHeroIcon");
                        imgHeroIcon.SetIcon(tab.IconResId);
                    }
                }
            }

            ExclusiveEquipBook.carryHeros.SetText(heros);
            ExclusiveEquipBook.equipDescribe.SetTextByKeyWord(tabEquip.Desc, string.Empty, string.Empty);


        }

        //填充英雄索引界面上专属装备书相关的控件
        private void IntialExclusiveEquipBookValue()
        {
            // The flag is set before the lookups, so a lookup that throws is not repeated on later
            // calls.
            if (InitExclusiveEquipBookValue)
                return;

            InitExclusiveEquipBookValue = true;

            ExclusiveEquipBook = new ExclusiveEquip();
            ExclusiveEquipBook.imgExclusiveIcon = FindWidget<LJUIImage>("LJUIImageIconHeadBook");
            ExclusiveEquipBook.imgExclusiveQuality = FindWidget<LJUIImage>("LJUIImageHeadBookSide");
            ExclusiveEquipBook.labelEquipName = FindWidget<LJUILabel>("LJUILabelHeadBook");
            // There are six property slots, all hidden at first. InitEquipHeroInfo shows as many
            // as the item has attributes.
            ExclusiveEquipBook.propertyNames = new LJUILabel[6];
            ExclusiveEquipBook.propertyValues = new LJUILabel[6];


            //复制界面上属性显示值
            for (int i = 0; i < 6; ++i)
            {
                //属性值
                ExclusiveEquipBook.propertyNames[i]         = FindWidget<LJUILabel>("LJUILabelNumericalValue" + (i + 1));
                ExclusiveEquipBook.propertyValues[i]        = FindWidget<LJUILabel>("LJUILabelNumericalValueAdd" + (i + 1));
                ExclusiveEquipBook.propertyNames[i].Visible = false;
                ExclusiveEquipBook.propertyValues[i].Visible = false;
            }
            ExclusiveEquipBook.carryHeros = FindWidget<LJUILabel>("LJUILabelCarryName");
            ExclusiveEquipBook.equipDescribe = FindWidget<LJUILabel>("LJUILabelCarrystate");

        }

        /// <summary>
        /// One portrait slot with up to five star images. HeroId is -1 while the slot is cleared.
        /// </summary>
        private class HeroWrapper
        {
            public int HeroId;
            public GameObject Go;
            public LJUIImage ImgPhoto;
            public Transform starTran;
            public LJUIImage ImgStar1;
            public LJUIImage ImgStar2;
            public LJUIImage ImgStar3;
            public LJUIImage ImgStar4;
            public LJUIImage ImgStar5;

            /// <summary>
            /// Every star is hidden first, then star k is shown when initStar is at least k. For
            /// example, initStar 3 shows stars 1 to 3, values above 5 show all five, and 0 or less
            /// shows none. The star row is then laid out again and the slot is shown.
            /// </summary>
            public void FillData(int heroId, int heroIconId, int heroType, int initStar)
            {

                HeroId = heroId;
                if (ImgPhoto != null)
                {
                    ImgPhoto.SetIcon(heroIconId);
                }
                ImgStar1.Visible = false;
                ImgStar2.Visible = false;
                ImgStar3.Visible = false;
                ImgStar4.Visible = false;
                ImgStar5.Visible = false;


                if (initStar > 0)
                {
                    ImgStar1.Visible = true;
                }
                if (initStar > 1)
                {
                    ImgStar2.Visible = true;
                }
                if (initStar > 2)
                {
                    ImgStar3.Visible = true;
                }
                if (initStar > 3)
                {
                    ImgStar4.Visible = true;
                }
                if (initStar > 4)
                {
                    ImgStar5.Visible = true;
                }

                UIUtils.LayoutChild(starTran, false);

                UIUtils.SetActive(Go, true);
            }

            public void Clear()
            {
                // Hides the slot. The -1 marks it as empty for the portrait click handlers.
                HeroId = -1;

                UIUtils.SetActive(Go, false);
            }

            public void Release()
            {
                // Only the images are destroyed. The slot GameObject and starTran are left in
                // place, and only the GameObject reference is dropped.
                Go = null;
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }
                if (ImgStar1 != null)
                {
                    ImgStar1.Destroy();
                    ImgStar1 = null;
                }
                if (ImgStar2 != null)
                {
                    ImgStar2.Destroy();
                    ImgStar2 = null;
                }
                if (ImgStar3 != null)
                {
                    ImgStar3.Destroy();
                    ImgStar3 = null;
                }
                if (ImgStar4 != null)
                {
                    ImgStar4.Destroy();
                    ImgStar4 = null;
                }
                if (ImgStar5 != null)
                {
                    ImgStar5.Destroy();
                    ImgStar5 = null;
                }
            }
        }
    }

}
