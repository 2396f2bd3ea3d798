/*
 * Shows the equipment catalogue as a two-page book with sixteen slots per page, so each open
 * spread holds 32 entries. IntialValues finds the widgets, builds a slot wrapper for each of the
 * 32 slots and asks the data layer for the equipment config. The query callback passes that config
 * to LJUIDataBook, then PrepareData filters the list by the selected quality tab and counts pages,
 * and FillData draws the current spread. The arrow buttons and a horizontal drag over a named
 * collider both move the page indices by two and redraw inside LJBookMaker capture callbacks.
 * Clicking a slot stores its equipment id in LJUIDataBook and opens the detail panel.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelBookEquipMain : LJUIPanel
    {
        #region 子类

        /// <summary>
        /// One slot on a page: its root object plus icon and quality-frame images. FillData shows
        /// the slot, Clear hides it and marks it empty, and Release drops the references when the
        /// panel is destroyed.
        /// </summary>
        private class EquipWrapper
        {
            public int EquipId;
            public GameObject Go;
            public LJUIImage ImgPhoto;
            public LJUIImage ImgQuality;

            /// <summary>
            /// EquipId is set before the images so a click on this slot reads the equipment now
            /// shown. A missing image is skipped, but the slot is still activated.
            /// </summary>
            public void FillData(int equipId, int equipIconId, int equipQuality)
            {
                EquipId = equipId;

                //头像
                if (ImgPhoto != null)
                {
                    ImgPhoto.SetIcon(equipIconId);
                }

                if (ImgQuality != null)
                {
                    // The quality is narrowed to a byte for the sprite-name lookup.
                    string quality = LJUIUtils.Instance.GetItemBIconByQuality(MercenarySoldier2.Protocols.LJItemTypeEnum.Equip, (byte)equipQuality);
                    ImgQuality.SetSpriteByName(quality);
                }

                UIUtils.SetActive(Go, true);
            }

            public void Clear()
            {
                // -1 marks a slot with no equipment; the click handlers read this value as it
                // stands.
                EquipId = -1;
                UIUtils.SetActive(Go, false);
            }

            public void Release()
            {
                // The root object is only dereferenced here, while both images are destroyed.
                Go = null;
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }

                if (ImgQuality != null)
                {
                    ImgQuality.Destroy();
                    ImgQuality = null;
                }
            }
        }

        #endregion

        #region 公共属性

        /// <summary>
        /// Message name sent when the change button is clicked; it is public so receivers can
        /// compare against it.
        /// </summary>
        public const string ClickChangeBtnEvent = "ClickChangeBtnEvent";

        #endregion

        #region 静态变量

        /// <summary>
        /// Slots per page; a spread of two pages holds twice this many.
        /// </summary>
        private const int OnePageEquipCount = 16; //左右各16个

        /// <summary>
        /// The mouse press must raycast onto a collider with this object name to start a drag.
        /// </summary>
        private const string ColliderName = "HeroBookCollider";

        #endregion

        #region 成员变量

        private LJUILabel _labelPage;
        private LJUIButton _btnBack;
        private LJUIButton _btnChange;
        private List<EquipWrapper> _leftEquipWrapper = new List<EquipWrapper>();
        private List<EquipWrapper> _rightEquipWrapper = new List<EquipWrapper>();
        private LJUIButton _btnLeftPage;
        private LJUIButton _btnRightPage;
        private LJUITab _tabGroup;
        private LJUIButton m_BtnSwitchToExcusive;

        private LJDtEquipCfg _cfgEquip;
        //用翻开和闭合记录页数
        private int _curCover = 1;

        /// <summary>
        /// The left page index is always even and the right page is always left + 1. Both move
        /// together by two.
        /// </summary>
        private int _curLeftPage = 0;
        private int _curRightPage = 1;

        private int _selectedTabIndex = 0;

        /// <summary>
        /// Count of 16-slot pages in _showEquips; _maxCover is the count of 32-slot spreads.
        /// </summary>
        private int _maxPage = 0;
        private int _maxCover = 0;
        private float _mouseStartX = 0f;

        private Camera _uiCamera;
        /// <summary>
        /// True only between a mouse press on the book collider and the following release.
        /// </summary>
        private bool _isControl = false;

        //显示的已获得装备
        private List<LJUIDataBook.EquipData> _showEquips = new List<LJUIDataBook.EquipData>();

        //滑动的位置需要特判，因为有在边界的问题
        private float _checkX = 30f;

        //书的翻页
        private bool _turnOverBook = true;

        #endregion

        #region 构造函数

        public LJUIPanelBookEquipMain(int id) : base(id)
        {
        }

        #endregion

        #region 成员函数

        public override void IntialValues()
        {
            _labelPage = FindWidget<LJUILabel>("LJUILabelPage");

            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnChange = FindWidget<LJUIButton>("LJUIButtonHeroGain");
            _btnLeftPage = FindWidget<LJUIButton>("LJUIButtonLeft");
            _btnRightPage = FindWidget<LJUIButton>("LJUIButtonRight");
            m_BtnSwitchToExcusive = FindWidget<LJUIButton>("LJUIButtonSoleEquip");

            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");
            // The equipment toggle is forced on because this panel is the equipment view.
            FindWidget<LJUIToggleButton>("LJUIButtonChangeEquip").SetToggleState(true);


            //默认选中tab
            _tabGroup.SelectTab(_selectedTabIndex);

            // _selectedTabIndex already equals the default tab, so a change message for that same
            // tab would be skipped by OnTabChange and cause no rebuild.
            _tabGroup.AddMsgHandler(OnTabChange);

            _btnBack.AddMsgHandler(OnClickBackBtn);
            _btnChange.AddMsgHandler(OnClickChangeBtn);
            _btnLeftPage.AddMsgHandler(OnClickLeftPageBtn);
            _btnRightPage.AddMsgHandler(OnClickRightPageBtn);
            m_BtnSwitchToExcusive.AddMsgHandler(OnClickSwitchToExclusive);

            // Slots 1–16 form the left page; userData holds "0".."15", which is the slot's index
            // into _leftEquipWrapper.
            int leftNo = 0;
            for (int i = 1; i <= OnePageEquipCount; i++)
            {
                EquipWrapper wrapper = new EquipWrapper();
                wrapper.Go = FindChild("LJUIButtonSelectEquip" + i, cachedTransform).gameObject;
                wrapper.ImgPhoto = FindWidget<LJUIImage>("LJUIImageEquipIcon" + i);
                wrapper.ImgQuality = FindWidget<LJUIImage>("LJUIImageEquipSide" + i);
                LJUIButton button = FindWidget<LJUIButton>("LJUIButtonSelectEquip" + i);
                button.userData = leftNo.ToString();
                button.AddMsgHandler(OnClickLeftEquipPhotoBtn);
                _leftEquipWrapper.Add(wrapper);
                leftNo++;
            }

            // Slots 17–32 form the right page; their userData also restarts at "0", so the index
            // is local to _rightEquipWrapper.
            int rightNo = 0;
            for (int i = OnePageEquipCount + 1; i <= 2*OnePageEquipCount; i++)
            {
                EquipWrapper wrapper = new EquipWrapper();
                wrapper.Go = FindChild("LJUIButtonSelectEquip" + i, cachedTransform).gameObject;
                wrapper.ImgPhoto = FindWidget<LJUIImage>("LJUIImageEquipIcon" + i);
                wrapper.ImgQuality = FindWidget<LJUIImage>("LJUIImageEquipSide" + i);
                LJUIButton button = FindWidget<LJUIButton>("LJUIButtonSelectEquip" + i);
                button.userData = rightNo.ToString();
                button.AddMsgHandler(OnClickRightEquipPhotoBtn);
                _rightEquipWrapper.Add(wrapper);
                rightNo++;
            }

            // Requests every equipment config entry; the list is first filled when OnDataQuery
            // receives the result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJDtQueryParam[] {new LJData.QPAll()}));
            // OnUpdate uses this camera to cast rays from the mouse position.
            _uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

            _turnOverBook = true;
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            

            return true;
        }


        /// <summary>
        /// Turns a horizontal drag across the book into a page turn. All input is ignored while
        /// LJUIDataBook reports BookEquipOpen.
        /// </summary>
        public override void OnUpdate()
        {
            if (LJUIDataBook.Instance.BookEquipOpen)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                _isControl = false;
                Ray ray = _uiCamera.ScreenPointToRay(Input.mousePosition);
                // Only colliders on layer 8 are tested.
                int layMask = 1 << 8; // get the BG layer
                RaycastHit[] hits = Physics.RaycastAll(ray, 10000, layMask);
                for (int i = 0; i < hits.Length; i++)
                {
                    // The drag starts at the first hit whose name matches ColliderName; any other
                    // hits are ignored.
                    if (hits[i].collider.gameObject.name == ColliderName)
                    {
                        _mouseStartX = Input.mousePosition.x;
                        _isControl = true;
                        break;
                    }
                }
            }
            else if (_isControl && Input.GetMouseButtonUp(0))
            {
                // Example: a press at x=100 and a release at x=150 gives 50 > 30, so the previous
                // spread opens. A release at x=60 gives -40, so the next spread opens. A drag of
                // 30 pixels or less turns no page.
                float deltaX = Input.mousePosition.x - _mouseStartX;
                if (deltaX > _checkX)
                {
                    OnClickLeftPageBtn(null);
                }
                else if (deltaX < -_checkX)
                {
                    OnClickRightPageBtn(null);
                }
                _isControl = false;
            }
        }

        /// <summary>
        /// While the scale animation is unfinished, only delayDestroy is set and cleanup is left
        /// for later.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _labelPage = null;
            _btnBack = null;
            _btnChange = null;
            _btnLeftPage = null;
            _btnRightPage = null;
            _tabGroup = null;
            _cfgEquip = null;
            m_BtnSwitchToExcusive = null;

            if (_leftEquipWrapper != null)
            {
                for (int i = 0; i < _leftEquipWrapper.Count; i++)
                {
                    _leftEquipWrapper[i].Release();
                    _leftEquipWrapper[i] = null;
                }
                _leftEquipWrapper.Clear();
                _leftEquipWrapper = null;
            }

            if (_rightEquipWrapper != null)
            {
                for (int i = 0; i < _rightEquipWrapper.Count; i++)
                {
                    _rightEquipWrapper[i].Release();
                    _rightEquipWrapper[i] = null;
                }
                _rightEquipWrapper.Clear();
                _rightEquipWrapper = null;
            }

            // _showEquips is set to null here, and PrepareData checks for that.
            _showEquips.Clear();
            _showEquips = null;

            base.Destroy();
        }

        /// <summary>
        /// Any other data type still triggers a redraw if a config was stored by an earlier call.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtEquipCfg)
            {
                _cfgEquip = (data as LJDtEquipCfg);
                LJUIDataBook.Instance.InitEquipData(_cfgEquip);
            }

            if (_cfgEquip != null)
            {
                PrepareData();
                FillData();
            }
        }


        /// <summary>
        /// 处理所有装备数据
        /// </summary>
        private void PrepareData()
        {
            // The list is null only after Destroy, so a late callback returns without work.
            if (_showEquips == null)
            {
                return;
            }
            _showEquips.Clear();

            // Every rebuild, including a tab change, returns the book to the first spread.
            _curCover = 1;
            _curLeftPage = 0;
            _curRightPage = 1;

            for (int i = 0; i < LJUIDataBook.Instance.AllEquips.Count; i++)
            {
                LJUIDataBook.EquipData equipInfo = LJUIDataBook.Instance.AllEquips[i];

                // Tab 0 takes every item; tabs 1–5 keep a single quality each in AllEquips order;
                // any other index shows nothing.
                if (_selectedTabIndex == 0)
                {
                    // 全部
                    _showEquips.Add(equipInfo);
                    // Tab 0 sorts by ascending quality. List.Sort is not stable, so items of equal
                    // quality may change order.
                    _showEquips.Sort((LJUIDataBook.EquipData data1, LJUIDataBook.EquipData data2) =>
                        {
                            return data1.EquipQuality.CompareTo(data2.EquipQuality);
                        });
                }
                else if (_selectedTabIndex == 1)
                {
                    // 白
                    if (equipInfo.EquipQuality == (int) MercenarySoldier2.Protocols.ItemQualityEnum.White)
                    {
                        _showEquips.Add(equipInfo);
                    }
                }
                else if (_selectedTabIndex == 2)
                {
                    //绿
                    if (equipInfo.EquipQuality == (int) MercenarySoldier2.Protocols.ItemQualityEnum.Green)
                    {
                        _showEquips.Add(equipInfo);
                    }
                }
                else if (_selectedTabIndex == 3)
                {
                    //蓝
                    if (equipInfo.EquipQuality == (int) MercenarySoldier2.Protocols.ItemQualityEnum.Blue)
                    {
                        _showEquips.Add(equipInfo);
                    }
                }
                else if (_selectedTabIndex == 4)
                {
                    //紫
                    if (equipInfo.EquipQuality == (int) MercenarySoldier2.Protocols.ItemQualityEnum.Purple)
                    {
                        _showEquips.Add(equipInfo);
                    }
                }
                else if (_selectedTabIndex == 5)
                {
                    //橙
                    if (equipInfo.EquipQuality == (int) MercenarySoldier2.Protocols.ItemQualityEnum.Orange)
                    {
                        _showEquips.Add(equipInfo);
                    }
                }
            }

            //计算一个最大页数
            _maxPage = _showEquips.Count / OnePageEquipCount;

            // 不整除, 页数+1 
            if (_showEquips.Count % OnePageEquipCount != 0)
            {
                _maxPage++;
            }

            //计算最大翻开页数
            _maxCover = _showEquips.Count/(OnePageEquipCount*2);

            // 不整除, 多翻一页
            if (_showEquips.Count%(OnePageEquipCount*2) != 0)
            {
                _maxCover++;
            }
        }

        /// <summary>
        /// All 32 slots are hidden first, so slots past the end of the list stay hidden. Nothing is
        /// done once the panel's transform is gone.
        /// </summary>
        private void FillData()
        {
            if (cachedTransform == null)
            {
                return;
            }

            ClearLeftHero();
            ClearRightHero();

            //还是需要分左右页来
            FillLeftData();
            FillRightData();

            UpdateWidget();
        }

        private void FillLeftData()
        {
            // GetPageEquipData returns at most 16 entries, which matches the 16 wrappers per side.
            List<LJUIDataBook.EquipData> dList = GetPageEquipData(_curLeftPage);

            for (int i = 0; i < dList.Count; i++)
            {
                LJUIDataBook.EquipData equipInfo = dList[i];
                _leftEquipWrapper[i].FillData(equipInfo.EquipId, equipInfo.EquipIconId, equipInfo.EquipQuality);
            }
        }

        private void FillRightData()
        {
            List<LJUIDataBook.EquipData> dList = GetPageEquipData(_curRightPage);

            for (int i = 0; i < dList.Count; i++)
            {
                LJUIDataBook.EquipData equipInfo = dList[i];
                _rightEquipWrapper[i].FillData(equipInfo.EquipId, equipInfo.EquipIconId, equipInfo.EquipQuality);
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

        private void OnClickSwitchToExclusive(object data)
        {
            SendMessage("ClickSwitchToExclusiveBtn");
        }

        /// <summary>
        /// Opens the previous spread. Both page indices drop by two. Controls are disabled, the
        /// slots are refilled inside the old-texture capture callback, and controls are re-enabled
        /// when the new capture finishes. The last argument is true here and false in
        /// OnClickRightPageBtn.
        /// </summary>
        private void OnClickLeftPageBtn(object data)
        {
            //看看当前是不是第一页
            if (IsCanMoveLeftPage() && _turnOverBook)
            {
                _curLeftPage -= 2;
                _curRightPage -= 2;
                _curCover--;

                DisableWidget();
                LJBookMaker.Instance.CaptureOldTex(() =>
                {
                    FillData();
                });
                LJBookMaker.Instance.CaptureNewTex(null, () =>
                {
                    EnableWidget();
                }, true);
            }
        }

        /// <summary>
        /// Opens the next spread, in the same order of steps as OnClickLeftPageBtn.
        /// </summary>
        private void OnClickRightPageBtn(object data)
        {
            //看看当前是不是最后一页
            if (IsCanMoveRightPage()&& _turnOverBook)
            {
                _curLeftPage += 2;
                _curRightPage += 2;
                _curCover++;

                DisableWidget();
                LJBookMaker.Instance.CaptureOldTex(() =>
                {
                    FillData();
                });
                LJBookMaker.Instance.CaptureNewTex(null, () =>
                {
                    EnableWidget();
                }, false);
            }
        }

        /// <summary>
        /// Converts userData back to the slot index set in IntialValues and stores that slot's
        /// EquipId for the info panel to read.
        /// </summary>
        private void OnClickLeftEquipPhotoBtn(object data)
        {
            LJUIButton btnWidget = data as LJUIButton;
            int leftNo = Convert.ToInt32(btnWidget.userData);
            LJUIDataBook.Instance.CurCheckEquipId = _leftEquipWrapper[leftNo].EquipId;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipInfo);
        }

        private void OnClickRightEquipPhotoBtn(object data)
        {
            LJUIButton btnWidget = data as LJUIButton;
            int rightNo = Convert.ToInt32(btnWidget.userData);
            LJUIDataBook.Instance.CurCheckEquipId = _rightEquipWrapper[rightNo].EquipId;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipInfo);
        }

        /// <summary>
        /// Rebuilds only when the index really changes, which also resets the book to the first
        /// spread.
        /// </summary>
        private void OnTabChange(object obj)
        {
            LJUITab tabGroup = (LJUITab)obj;

            int index = tabGroup.GetSelectedIndex();
            if (_selectedTabIndex != index)
            {
                _selectedTabIndex = index;

                PrepareData();
                FillData();
            }
        }

        /// <summary>
        /// Locks out both arrows and the drag gesture while a page turn is running.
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

        /// <summary>
        /// Unused assets are unloaded before the transform check, so this happens even after the
        /// panel's transform is gone.
        /// </summary>
        private void EnableWidget()
        {
            //把不用的资源释放掉
            Resources.UnloadUnusedAssets();

            if (cachedTransform == null)
            {
                return;
            }
            _btnLeftPage.SetEnable(true);
            _btnRightPage.SetEnable(true);
            _turnOverBook = true;
        }

        /// <summary>
        /// The label reads "current spread/total spreads". The arrows are hidden by the same checks
        /// that guard the turn handlers.
        /// </summary>
        private void UpdateWidget()
        {
            _labelPage.SetText(string.Format("{0}/{1}", _curCover, _maxCover));
            _btnLeftPage.Visible = IsCanMoveLeftPage();
            _btnRightPage.Visible = IsCanMoveRightPage();
        }

        private void ClearLeftHero()
        {
            for (int i = 0; i < _leftEquipWrapper.Count; i++)
            {
                _leftEquipWrapper[i].Clear();
            }
        }

        private void ClearRightHero()
        {
            for (int i = 0; i < _rightEquipWrapper.Count; i++)
            {
                _rightEquipWrapper[i].Clear();
            }
        }

        /// <summary>
        /// 能否点击左页
        /// </summary>
        private bool IsCanMoveLeftPage()
        {
            // On the first spread the left page is 0, and 0 - 2 < 0 gives false.
            return (_curLeftPage - 2 >= 0);
        }

        /// <summary>
        /// 能否点击右页
        /// </summary>
        private bool IsCanMoveRightPage()
        {
            // Example: with _maxPage 3 and right page 1, 3 ≤ 3 allows a turn. On the new spread
            // the right page is 3, and 5 > 3 stops further turns. That spread shows items 32–39 on
            // the left and an empty right page.
            return (_curRightPage + 2 <= _maxPage);
        }

        /// <summary>
        /// Copies up to 16 entries starting at page × 16. The last page may return fewer, and a
        /// page past the end returns an empty list. Example: page 2 with 40 items yields indices
        /// 32–39.
        /// </summary>
        private List<LJUIDataBook.EquipData> GetPageEquipData(int page)
        {
            List<LJUIDataBook.EquipData> retData = new List<LJUIDataBook.EquipData>();
            int num = 0;
            for (int i = page*OnePageEquipCount; i < _showEquips.Count; i++)
            {
                retData.Add(_showEquips[i]);
                num++;
                if (num == OnePageEquipCount)
                {
                    break;
                }
            }

            return retData;
        }

        #endregion
    }
}
