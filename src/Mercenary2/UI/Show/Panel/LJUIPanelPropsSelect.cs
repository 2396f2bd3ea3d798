/*
 * Lets the player pick a battle item from the bag for one of four prop slots. On show it queries
 * the player's base and bag data and subscribes to alliance-battle changes. The query callback
 * builds a two-column scroll list of battle items and marks items already assigned to a slot. A
 * row click may first post a resource-fight defend-item operation. If the quality check then
 * passes, it either sends an alliance-battle donation, whose result later stores the slot, or
 * writes the item id straight into LJUIDataProps and hides the panel. Tabs filter rows by battle
 * item type and repack them in the grid.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Main.Manager;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.MercenarySoldier2.Protocols;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LJUIPanelPropsSelect : LJUIPanel
    {
        private LJUIPropItemList _scrollList;
        /// <summary>
        /// Each row's widgets are found under this name plus the row index as a string. For
        /// example, row 3 is looked up as "LJRankList03".
        /// </summary>
        private const string ScrollItemName = "LJRankList0";
        private LJUILabel _labelItemLabInfo;
        private LJUIButton _btnSignInfo;
        private LJUILabel _Info;
        private LJUITab _tabGroup;
        private LJDtPlayerMe _dtPlayerMe;
        /// <summary>
        /// 0 shows every row. Any other value shows only rows whose PropType equals it. As an int
        /// field it starts at 0, so IntialValues selects the first tab.
        /// </summary>
        private int _tabIndex;

        /// <summary>
        /// One wrapper per listed bag item, in the order AddPropItem appended them. A row button's
        /// userData holds the row's index into this list.
        /// </summary>
        private List<PropWrapper> m_listAll = new List<PropWrapper>();
        /// <summary>
        /// Grid layout in local units: even indices sit at x = -90, odd ones at x = 281, and each
        /// row of two steps 120 down from a top offset of 9.
        /// </summary>
        private int leftPad = -90;
        private int rightPad = 281;
        private int high = 120;
        private int topPad = 9;
        /// <summary>
        /// Item id of the pending donation, kept until OnDataChange sees the donate result and
        /// stores it in a slot.
        /// </summary>
        private int currentItemId;
        /// <summary>
        /// Bundles one row's game object, widgets and the item it shows. IsSelected blocks picking
        /// an item that is already assigned to a slot.
        /// </summary>
        private class PropWrapper
        {
            public int ItemId;
            public bool IsSelected;
            public int PropType;
            public GameObject Go;
            public LJUILabel LabelName;
            public LJUILabel LabelDesc;
            public LJUILabel LabelNum;
            public LJUIImage ImgIcon;
            public LJUIImage ImgQuality;
            public LJUIImage ImgBlack;

            public void Active(bool state)
            {
                NGUITools.SetActiveSelf(Go, state);
            }
            /// <summary>
            /// Nothing in this panel clears the mark. A refill replaces every wrapper instead.
            /// </summary>
            public void Select()
            {
                IsSelected = true;
                ImgBlack.Visible = true;
            }
            /// <summary>
            /// Only the three images are destroyed. The game object and labels are just dropped.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelName = null;
                LabelDesc = null;
                LabelNum = null;
                if (ImgIcon != null)
                {
                    ImgIcon.Destroy();
                    ImgIcon = null;
                }
                if (ImgQuality != null)
                {
                    ImgQuality.Destroy();
                    ImgQuality = null;
                }
                if (ImgBlack != null)
                {
                    ImgBlack.Destroy();
                    ImgBlack = null;
                }
            }
        }

        public LJUIPanelPropsSelect(int id) : base(id)
        {
        }
        public override void IntialValues()
        {
            _scrollList = FindWidget<LJUIPropItemList>("ScrollPanel");
            _labelItemLabInfo = FindWidget<LJUILabel>("LJUILabelItemLabInfo");
            _btnSignInfo = FindWidget<LJUIButton>("LJUIButtonSignInfo");
            _Info = FindWidget<LJUILabel>("LJUILabelCaptionInfo");
            // The empty-bag hint stays hidden until FillData finds no usable battle item.
            _labelItemLabInfo.Visible = false;

            _btnSignInfo.AddMsgHandler(OnOpenPropsCombine);

            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");
            _tabGroup.SelectTab(_tabIndex);
            _tabGroup.AddMsgHandler(OnClickBtnTabGroup);

            // Rows are added later, one per item, by AddPropItem once the player data arrives.
            _scrollList.CreateItems(0, ScrollItemName);
            
            LJMain main = LJGame.Instance.GetMain();
            
            string curText;
            // The caption depends on whether the panel was opened from alliance battle. Destroy
            // resets that flag.
            if (LJUIDataAllianceBattle.Instance.fromAllianceBattle)
            {
                curText = LJUIUtils.Instance.GetString("FightPropDefend");
            }
            else
            {
                curText = LJUIUtils.Instance.GetString("FightItemSelectInfo");
            }

            _Info.SetText(curText);

            // The comparison uses the exact run-state type, so a derived state class does not hide
            // the combine shortcut.
            if (main != null
                && (main.GetRunState() .GetType() == typeof(Cymevel.Mercenary2.Main.Internal.LJMSExpeditionBattle) 
                 || main.GetRunState().GetType()==typeof(Cymevel.Mercenary2.Main.Internal.LJMSDungeonsBattle)))
            {
                _btnSignInfo.Visible = false;
            }
            else
            {
                _btnSignInfo.Visible = true;
            }
        }

        public override void OnPanelShow()
        {
            // OnDataQuery receives the answer and builds the list from it.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                new LJDtQueryParam[] { new LJDtPlayer.QPBase(), new LJDtPlayerMe.QPBag() }));
                        // Donation results arrive through OnDataChange. Destroy removes this
                        // handler again.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtAllianceBattle)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // Only a donate-item result acts. It clears donation mode and stores
                    // currentItemId in the slot given by the alliance prop-select index, 1 to 4,
                    // then hides the panel. Any other index stores nothing but the panel still
                    // hides.
                    if (param is LJDtAllianceBattle.OPAllianceBattleDonateItemRes)
                    {
                        LJUIDataProps.Instance.allianceBattleDotate = false;
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 1)
                        {
                            LJUIDataProps.Instance.CurSelectProp1ItemId = currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 2)
                        {
                            LJUIDataProps.Instance.CurSelectProp2ItemId = currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 3)
                        {
                            LJUIDataProps.Instance.CurSelectProp3ItemId = currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 4)
                        {
                            LJUIDataProps.Instance.CurSelectProp4ItemId = currentItemId;
                        }
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPropsSelect);
                    }
                }
            }
        }

        public override void Destroy()
        {
            // Until isScaleDone is set, teardown is postponed by setting delayDestroy, and nothing
            // is released yet.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
            // Resetting the origin flag makes the next opening show the normal caption.
            LJUIDataAllianceBattle.Instance.fromAllianceBattle = false;
            _Info = null;
            _tabGroup = null;
            _scrollList = null;
            _labelItemLabInfo = null;
            _btnSignInfo = null;
            _dtPlayerMe = null;
            // Each wrapper's images are destroyed before the list is cleared and set to null. The
            // list must not be touched after this.
            for (int i = 0; m_listAll != null && i < m_listAll.Count; i++)
            {
                m_listAll[i].Release();
                m_listAll[i] = null;
            } 
            m_listAll.Clear();
            m_listAll = null;
            base.Destroy();
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                // The latest player data is kept. An answer of another type rebuilds from earlier
                // data if any was received, and does nothing otherwise.
                _dtPlayerMe = data as LJDtPlayerMe;
            }
            if (_dtPlayerMe != null)
            {
                FillData();
            }
        }

        private void FillData()
        {
            // With no transform left, filling is skipped entirely.
            if (cachedTransform == null)
            {
                return;
            }
            // Old wrappers and rows are dropped first, so indices start again at 0 and match the
            // new rows.
            m_listAll.Clear();

            _scrollList.ClearItem();

            List<LJDtBagItem> bagItemList = new  List<LJDtBagItem>();
            for (int i = 0; i < _dtPlayerMe.BagItems.Count; i++)
            {
                LJDtBagItem curItem = _dtPlayerMe.BagItems[i];
                // Only battle items that have an item-table entry are kept. This matches the null
                // check in AddPropItem, so every kept item yields exactly one row.
                if (curItem.ResType == LJItemTypeEnum.BattleItem && LJUIUtils.Instance.GetItemTab(curItem.ItemId) != null)
                {
                    bagItemList.Add(curItem);
                }
            }
            // With no usable items, the hint is shown and the list stays empty.
            if (bagItemList.Count == 0)
            {
                _labelItemLabInfo.Visible = true;
                return;
            }
            else
            {
                _labelItemLabInfo.Visible = false;
            }
            _scrollList.ResetPosition();
            for (int i = 0; i < bagItemList.Count; i++)
            {
                Vector3 pos = GetPosByIndex(i);
                AddPropItem(i, bagItemList[i], pos);
                // Team index 1 marks items chosen for slots 1 and 2 as taken. Any other value
                // checks slots 3 and 4.
                if (LJUIDataAlliancePropSelect.Instance.AllianceWorldTeamIndex == 1)
                {
                    // m_listAll[i] assumes AddPropItem appended one row per bag item. Unknown
                    // items are left out of bagItemList above, so none is skipped here.
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp1ItemId)
                    {
                        m_listAll[i].Select();
                    }
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp2ItemId)
                    {
                        m_listAll[i].Select();
                    }
                }
                else
                {
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp3ItemId)
                    {
                        m_listAll[i].Select();
                    }
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp4ItemId)
                    {
                        m_listAll[i].Select();
                    }
                }
            }
        }
        /// <summary>
        /// Two items per row. Index 5 is odd, so x = 281 and y = -9 + (5 / 2) * -120 = -9 + 2 *
        /// -120 = -249. Index 4 gets x = -90 at the same y.
        /// </summary>
        private Vector3 GetPosByIndex(int index)
        {
            Vector3 pos = Vector3.zero;
            if (index % 2 == 0)
            {
                pos = new Vector3(leftPad, -topPad + index / 2 * -high, 0);
            }
            else
            {
                pos = new Vector3(rightPad, -topPad + index / 2 * -high, 0);
            }
            return pos;
        }
        /// <summary>
        /// Appends a row at pos and finds its widgets under ScrollItemName plus the index. Then it
        /// fills them from the item table. Returns without adding anything when the item has no
        /// table entry.
        /// </summary>
        private void AddPropItem(int index, LJDtBagItem itemInfo, Vector3 pos)
        {   
            LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(itemInfo.ItemId);
            if (itemTab == null)
            {
                return;
            }
            string path = ScrollItemName + index;
            PropWrapper wrapper = new PropWrapper();
            wrapper.Go = _scrollList.AppendItem(ScrollItemName, pos, index);
            wrapper.LabelName = _scrollList.FindWidget<LJUILabel>(path, "LJUILabelItemName");
            wrapper.LabelDesc = _scrollList.FindWidget<LJUILabel>(path, "LJUILabelItemInfo");
            wrapper.LabelNum = _scrollList.FindWidget<LJUILabel>(path, "LJUILabelPropertyNum");
            wrapper.ImgIcon = _scrollList.FindWidget<LJUIImage>(path, "LJUIImagePropertyIcon");
            wrapper.ImgQuality = _scrollList.FindWidget<LJUIImage>(path, "LJUIImageQualityGray");
            wrapper.ImgBlack = _scrollList.FindWidget<LJUIImage>(path, "LJUIImageBlack");
            LJUIButton btnTouch = _scrollList.FindWidget<LJUIButton>(path, "LJUIButtonTouch");
            // The index is stored as a string and parsed back by OnDropsBtnClick to find this
            // row's wrapper.
            btnTouch.userData = index.ToString();
            btnTouch.AddMsgHandler(OnDropsBtnClick);

            wrapper.ItemId = itemInfo.ItemId;
            wrapper.PropType = itemTab.BattleItemType;
            wrapper.LabelName.SetTextByKeyWord(itemTab.Name, string.Empty, string.Empty);
            wrapper.LabelDesc.SetTextByKeyWord(itemTab.Desc, string.Empty, string.Empty);
            wrapper.LabelNum.SetText(itemInfo.Number.ToString());
            wrapper.ImgIcon.SetMaskIcon(itemTab.IconResId, 159503);
            wrapper.ImgBlack.Visible = false;
            // The quality circle sprite is chosen from the item's quality.
            string circleName = LJUIUtils.Instance.GetFightDropsCircleName(itemTab.Quality);
            wrapper.ImgQuality.SetSpriteByName(circleName);

            m_listAll.Add(wrapper);
        }
        private void OnDropsBtnClick(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            if (btn == null)
            {
                return;
            }
            // The parsed index still matches m_listAll after tab filtering, because filtering
            // hides and moves rows without removing them.
            int index = Convert.ToInt32(btn.userData);
            PropWrapper curInfo = m_listAll[index];
            // Items already assigned to a slot are rejected with FightDropSelect.
            if (curInfo.IsSelected)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.FightDropSelect, string.Empty);
                return;
            }
            int curItemId = curInfo.ItemId;
            // When opened from resource fight, the item must differ from the point's war items
            // under keys "1" and "2", which count as 0 when absent. Then an add-defend-item
            // operation is sent for the chosen position and the flag is cleared. Execution
            // continues to the checks below.
            if (LJUIDataResourceFight.Instance.PropItemFromResource)
            {
                if (LJUIDataResourceFight.Instance.resourceInfo != null && LJUIDataResourceFight.Instance.resourceInfo.WarItems != null)
                {
                    int firatItemId = 0;
                    int secondItemId = 0;
                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("1"))
                    {
                        firatItemId = LJUIDataResourceFight.Instance.resourceInfo.WarItems["1"];
                    }
                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("2"))
                    {
                        secondItemId = LJUIDataResourceFight.Instance.resourceInfo.WarItems["2"];
                    }
                    if (curItemId == firatItemId || curItemId == secondItemId)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.FightDropSelect, string.Empty);
                        return;
                    }
                }

                LJDtResourceFight.OPCharResourceAddDefendItem op = new LJDtResourceFight.OPCharResourceAddDefendItem();
                op.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                op.Pos = LJUIDataResourceFight.Instance.PrepChoosePropIndex;
                op.WarItemId = curItemId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, op));
                LJUIDataResourceFight.Instance.PropItemFromResource = false;
            }

            LJDtPItemTab curTab = LJUIUtils.Instance.GetItemTab(curItemId);
            int curQuality = curTab.Quality;
            // A nonzero PrepChoosePropQuality demands a strictly higher quality. With it at 3,
            // items of quality 3 or lower are rejected and quality 4 passes.
            if (LJUIDataProps.Instance.PrepChoosePropQuality != 0 && LJUIDataProps.Instance.PrepChoosePropQuality >= curQuality)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.FightDropSameQualityError, string.Empty);
                return;
            }
            // Donation mode sends a zero-based position, the slot index minus 1, so slot 2 sends
            // 1. The panel stays open until OnDataChange sees the result.
            if (LJUIDataProps.Instance.allianceBattleDotate)
            {
                currentItemId = curItemId;
                LJDtAllianceBattle.OPAllianceBattleDonateItem op = new LJDtAllianceBattle.OPAllianceBattleDonateItem();
                op.CharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
                op.ItemId = curItemId;
                op.Pos = LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex - 1;
                LJDonateItem donateItem = new LJDonateItem();
                donateItem.CharId = _dtPlayerMe.CharId;
                donateItem.ItemId = curItemId;
                op.item = donateItem;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, op));
            }
            else
            {
                // The slot here comes from LJUIDataProps.PrepChoosePropIndex, while OnDataChange
                // uses the alliance prop-select index. Values other than 1 to 4 store nothing, but
                // the panel still hides.
                if (LJUIDataProps.Instance.PrepChoosePropIndex == 1)
                {
                    LJUIDataProps.Instance.CurSelectProp1ItemId = curItemId;
                }
                if (LJUIDataProps.Instance.PrepChoosePropIndex == 2)
                {
                    LJUIDataProps.Instance.CurSelectProp2ItemId = curItemId;
                }
                if (LJUIDataProps.Instance.PrepChoosePropIndex == 3)
                {
                    LJUIDataProps.Instance.CurSelectProp3ItemId = curItemId;
                }
                if (LJUIDataProps.Instance.PrepChoosePropIndex == 4)
                {
                    LJUIDataProps.Instance.CurSelectProp4ItemId = curItemId;
                }
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPropsSelect);
            }
            
        }

        private void OnOpenPropsCombine(object obj)
        {
            // The flag records that the combine panel was opened from here, before that panel is
            // shown and this one hidden.
            LJUIDataProps.Instance.OpenFromPanelPropsSelect = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsCombine, true, false, false, null);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPropsSelect);
        }

        private void OnClickBtnTabGroup(object data)
        {
            LJUITab tabGroup = data as LJUITab;
            int tabIndex = tabGroup.GetSelectedIndex();
            // Acts only on a real tab change. Tab 0 puts every row back at its own index. Another
            // tab shows only rows whose PropType equals it, packing them from slot 0 via
            // realCount, and hides the rest. For example, with types [1, 2, 1] and tab 1, rows 0
            // and 2 land in grid slots 0 and 1.
            if (_tabIndex != tabIndex)
            {
                _tabIndex = tabIndex;
                _scrollList.ResetPosition();
                int realCount = 0;
                for (int i = 0; i < m_listAll.Count; i++)
                {
                    if (_tabIndex == 0)
                    {
                        m_listAll[i].Go.transform.localPosition = GetPosByIndex(i);
                        m_listAll[i].Active(true);
                    }
                    else
                    {
                        if (_tabIndex == m_listAll[i].PropType)
                        {
                            m_listAll[i].Go.transform.localPosition = GetPosByIndex(realCount++);
                            m_listAll[i].Active(true);
                        }
                        else
                        {
                            m_listAll[i].Active(false);
                        }
                    }
                }
                // The scroll end is the last visible slot. With no visible rows the index is -1.
                // In C#, -1 % 2 is -1 and -1 / 2 is 0, so that position is x = 281, y = -9.
                if (_tabIndex == 0)
                {
                    _scrollList.SetEndPosition(GetPosByIndex(m_listAll.Count - 1));
                }
                else
                {
                    _scrollList.SetEndPosition(GetPosByIndex(realCount - 1));
                }
            }
        }

    }
}
