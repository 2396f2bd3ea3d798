/*
 * Lists the player's battle items from the bag in a two-column scroll list and lets the player
 * pick one for the numbered slot in LJUIDataAlliancePropSelect.PrepChoosePropIndex. OnPanelShow
 * queries player data and registers for alliance-battle changes. The query reply reaches FillData,
 * which rebuilds one PropWrapper per shown item and greys out items already assigned to the
 * current team's slots. A click sends a donate request, plus a defend request when picking for a
 * resource-fight defence. When the donate result arrives, OnDataChange stores the chosen id in the
 * slot and hides the panel. Tabs filter the built rows by PropType without rebuilding them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelAlliancePropSelect : LJUIPanel {
        /// <summary>
        /// Keeps one list row's widgets together with its item id and type, so tab filtering and
        /// clicks can work on rows without searching the scroll list again.
        /// </summary>
        class PropWrapper {
            public int ItemId;
            public bool IsSelected;
            //是否已经选择
            public int PropType;
            //道具类型
            public GameObject Go;
            public LJUILabel LabelName;
            public LJUILabel LabelDesc;
            public LJUILabel LabelNum;
            public LJUIImage ImgIcon;
            public LJUIImage ImgQuality;
            public LJUIImage ImgBlack;
            //已选中时的灰色效果
            public LJUILabel HonourLabel;

            public PropWrapper() {
            }

            public void Active(bool state) {
                NGUITools.SetActiveSelf(Go, state);
            }

            /// <summary>
            /// Only turns greying on. AddPropItem starts each row with ImgBlack hidden, and
            /// FillData builds new wrappers on every refresh, so IsSelected never needs clearing.
            /// </summary>
            public void Select() {
                IsSelected = true;
                ImgBlack.Visible = true;
            }

            /// <summary>
            /// Destroys the three image widgets and drops the other widget references; Destroy
            /// calls it for every row.
            /// </summary>
            public void Release() {
                Go = null;
                LabelName = null;
                LabelDesc = null;
                LabelNum = null;

                if (ImgIcon != null) {
                    ImgIcon.Destroy();
                    ImgIcon = null;
                }

                if (ImgQuality != null) {
                    ImgQuality.Destroy();
                    ImgQuality = null;
                }

                if (ImgBlack != null) {
                    ImgBlack.Destroy();
                    ImgBlack = null;
                }
            }
        }

        /// <summary>
        /// Template name for rows. Each row's children are found under this name plus its index,
        /// e.g. "LJRankList03" for index 3.
        /// </summary>
        private const string ScrollItemName = "LJRankList0";

        private LJUIPropItemList _scrollList;
        //滚动列表
        private LJUILabel _labelItemLabInfo;
        //无道具背包物品时的提示
        private LJUILabel _Info;
        private LJUITab _tabGroup;
        private LJUILabel preHonourReward;

        private LJUILabel preHonourLabel;

        //声望
        private LJDtPlayerMe _dtPlayerMe;

        //个人数据
        private int _tabIndex;

        //选项卡序号

        private List<PropWrapper> m_listAll = new List<PropWrapper>(); //复制道具列表进行维护
        private LJUILabel changeName;

        //名字
        private LJUILabel changeInfo;

        //描述
        private LJUIImage changeIcon;

        //图片
        private LJUIImage changeQuality;

        //品质


        int leftPad = -90;
        /// <summary>
        /// Together with leftPad, these set the layout in GetPosByIndex: the x of the left and
        /// right columns, the row height and the top offset.
        /// </summary>
        int rightPad = 281;
        int high = 150;
        int topPad = 9;
        /// <summary>
        /// Item id of the last donate request. OnDataChange writes it into the slot when the result
        /// arrives, so it must be set before the request is sent.
        /// </summary>
        int currentItemId;
        public LJUIPanelAlliancePropSelect(int id) : base(id) {
        }

        /// <summary>
        /// Runs before any data arrives. It finds the fixed widgets, selects the tab at _tabIndex
        /// (0 by default) and creates the scroll list with no rows; FillData adds the rows later.
        /// The caption text depends on whether the panel was opened from the alliance battle.
        /// </summary>
        public override void IntialValues() {
            _scrollList = FindWidget<LJUIPropItemList>("ScrollPanel");
            //隐藏背包信息提示
            _labelItemLabInfo = FindWidget<LJUILabel>("LJUILabelItemLabInfo");
            _Info = FindWidget<LJUILabel>("LJUILabelCaptionInfo");


            _labelItemLabInfo.Visible = false;

            //点击回调
            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");
            _tabGroup.SelectTab(_tabIndex);
            _tabGroup.AddMsgHandler(OnClickBtnTabGroup);


            //创建滚动列表
            _scrollList.CreateItems(0, ScrollItemName);

            changeName =FindWidget<LJUILabel>("LJUILabelItemName6");
            changeInfo = FindWidget<LJUILabel>("LJUILabelItemInfo6");
            preHonourLabel = FindWidget<LJUILabel>("LJUILabelOneselfHonour6");
            preHonourReward =   FindWidget<LJUILabel>("LJUILabelOneseNature6");
            changeIcon =FindWidget<LJUIImage>("LJUIImagePropertyIcon6");
            changeQuality = FindWidget<LJUIImage>("LJUIImageQualityGray6");


          
            //添加上阵说明
            var main = LJGame.Instance.GetMain();
            string temp;
            if (LJUIDataAllianceBattle.Instance.fromAllianceBattle) {
                temp = LJUIUtils.Instance.GetString("FightPropDefend");
            }
            else {
                temp = LJUIUtils.Instance.GetString("FightItemSelectInfo");
            }
            _Info.SetText(temp);
        }

        /// <summary>
        /// The query brings player base and bag data to OnDataQuery. The change handler stays
        /// registered until Destroy removes it with the same delegate.
        /// </summary>
        public override void OnPanelShow() {
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase(),
                    new LJDtPlayerMe.QPBag()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
        }

        /// <summary>
        /// Reacts only to a donate result on alliance-battle data. The id in currentItemId is
        /// written into the CurSelectProp field whose number matches PrepChoosePropIndex (1 to 4),
        /// and then the panel closes. Any other index stores nothing but still closes the panel.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams) {
            if (data is LJDtAllianceBattle) {
                for (int i = 0; i < changeParams.Count; i++) {
                    var param = changeParams[i];
                    if (param is LJDtAllianceBattle.OPAllianceBattleDonateItemRes) {
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 1) {
                            LJUIDataProps.Instance.CurSelectProp1ItemId = this.currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 2) {
                            LJUIDataProps.Instance.CurSelectProp2ItemId = this.currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 3) {
                            LJUIDataProps.Instance.CurSelectProp3ItemId = this.currentItemId;
                        }
                        if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 4) {
                            LJUIDataProps.Instance.CurSelectProp4ItemId = this.currentItemId;
                        }
                      
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAlliancePropSelect);
                        
                    }
                } 
            }
               
        }

        /// <summary>
        /// While the opening scale animation is still running, destruction is only flagged through
        /// delayDestroy and the method returns early. Otherwise it unregisters the change handler,
        /// releases each row and calls the base.
        /// </summary>
        public override void Destroy() {
            if (!isScaleDone) {
                delayDestroy = true;
                return;
            }

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle,
                    OnDataChange));

            _Info = null;
            _tabGroup = null;
            _scrollList = null;
            _labelItemLabInfo = null;
            _dtPlayerMe = null;
            for (int i = 0; m_listAll != null && i < m_listAll.Count; ++i) {
                m_listAll[i].Release();
                m_listAll[i] = null;
            }

            m_listAll.Clear();
            m_listAll = null;
            base.Destroy();
        }

        #region 数据更新

        /// <summary>
        /// Any reply carrying player data refreshes the whole list. A reply with other data reuses
        /// the player data stored earlier, if there is any.
        /// </summary>
        private void OnDataQuery(LJData data) {
            if (data is LJDtPlayerMe) {
                _dtPlayerMe = data as LJDtPlayerMe;
            }
            //更新显示
            if (_dtPlayerMe != null) {
                FillData();
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch on each call. Rows and wrappers are cleared first, so row
        /// indexes restart at 0 in step with m_listAll. Returns early once the panel's transform is
        /// gone.
        /// </summary>
        private void FillData() {
            if (cachedTransform == null) {
                return;
            }
            m_listAll.Clear();
            _scrollList.ClearItem();
         
            // When a slot is chosen, the change widgets show the item currently held in that slot
            // (CurSelectProp1 to 4). An id of 0 leaves those widgets unchanged. A slot item with
            // no table entry stops FillData before the list is built. With index 0, the honour
            // labels are hidden instead.
            if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex != 0) {
                int itemId = 0;
                if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 1) {
                    itemId = LJUIDataProps.Instance.CurSelectProp1ItemId;
                }
                if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 2) {
                    itemId = LJUIDataProps.Instance.CurSelectProp2ItemId;
                }
                if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 3) {
                    itemId = LJUIDataProps.Instance.CurSelectProp3ItemId;
                }

                if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex == 4) {
                    itemId = LJUIDataProps.Instance.CurSelectProp4ItemId;
                }

                if (itemId != 0) {
                    var itemInfo = LJUIUtils.Instance.GetItemTab(itemId);
                    if (itemInfo == null) {
                        return;
                    }
                    changeName.SetTextByKeyWord(itemInfo.Name);
                    changeInfo.SetTextByKeyWord(itemInfo.Desc);
                    changeIcon.SetMaskIcon(itemInfo.IconResId, 159503);
                    string q = LJUIUtils.Instance.GetFightDropsCircleName(itemInfo.Quality);
                    changeQuality.SetSpriteByName(q);
                    preHonourReward.SetText(itemInfo.Params);
                    
                }
            }
              else {
                  preHonourReward.Visible = false;
                  preHonourLabel.Visible = false;
              }

            // Only battle items that also have an item table entry are listed, the same table
            // check that AddPropItem makes.
            var propItems = new List<LJDtBagItem>();
            for (int i = 0; i < _dtPlayerMe.BagItems.Count; i++) {
                var itemInfo = _dtPlayerMe.BagItems[i];
                //暂时只显示战斗道具
                if (itemInfo.ResType != LJItemTypeEnum.BattleItem) {
                    continue;
                }
                if (LJUIUtils.Instance.GetItemTab(itemInfo.ItemId) == null) {
                    continue;
                }
                propItems.Add(itemInfo);
            }

            //没有可以显示的道具
            if (propItems.Count == 0) {
                // Shows the empty-bag hint and leaves the list with no rows.
                _labelItemLabInfo.Visible = true;
                return;
            }
            _labelItemLabInfo.Visible = false;
            _scrollList.ResetPosition();

            //更新道具列表
            for (int i = 0; i < propItems.Count; i++) {
                // m_listAll[i] assumes AddPropItem added a wrapper for every item. Items with no
                // table entry were left out of propItems above, so the indexes line up.
                var vPos = GetPosByIndex(i);
                AddPropItem(i, propItems[i], vPos);


                // Team 1 greys out the items held in slots 1 and 2, and any other team those in
                // slots 3 and 4. OnDropsBtnClick then refuses those rows with error 71.
                if (LJUIDataAlliancePropSelect.Instance.AllianceWorldTeamIndex == 1) {
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp1ItemId) {
                        m_listAll[i].Select();
                    }
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp2ItemId) {
                        m_listAll[i].Select();
                    }
                    
                }
                else{
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp3ItemId) {
                        m_listAll[i].Select();
                    }
                    if (m_listAll[i].ItemId == LJUIDataProps.Instance.CurSelectProp4ItemId) {
                        m_listAll[i].Select();
                    }
                }
              


            }
        }

        

        #endregion

        #region 道具显示

        /// <summary>
        ///     根据idx 获得锚点
        /// </summary>
        private Vector3 GetPosByIndex(int index) {
            // Two items per row. Even indexes go to the left column and odd ones to the right, and
            // each pair moves down one row height. Index 3 gives x = 281, y = -9 + 1 * -150 =
            // -159; index 4 gives x = -90, y = -309.
            Vector3 vPos = Vector3.zero;
            if (index % 2 == 0) {
                vPos = new Vector3(leftPad, -topPad + (index/2)*-high, 0f);
            }
            else {
                vPos = new Vector3(rightPad, -topPad + (index/2)*-high, 0f);
            }
            return vPos;
        }

        /// <summary>
        ///     添加道具到UI
        /// </summary>
        private void AddPropItem(int index, LJDtBagItem itemInfo, Vector3 pos) {
            // Widgets are looked up under the template name plus index. The button's userData
            // stores that index as text, so OnDropsBtnClick can find this wrapper in m_listAll. An
            // item with no table entry adds no row.
            var _tabData = LJUIUtils.Instance.GetItemTab(itemInfo.ItemId);
            if (_tabData == null) {
                return;
            }
            string prefix = string.Format("{0}{1}", ScrollItemName, index);
            //注册结构体
            var wrapper = new PropWrapper();
            wrapper.Go = _scrollList.AppendItem(ScrollItemName, pos, index);
            wrapper.LabelName = _scrollList.FindWidget<LJUILabel>(prefix, "LJUILabelItemName");
            wrapper.LabelDesc = _scrollList.FindWidget<LJUILabel>(prefix, "LJUILabelItemInfo");
            wrapper.LabelNum = _scrollList.FindWidget<LJUILabel>(prefix, "LJUILabelPropertyNum");
            wrapper.ImgIcon = _scrollList.FindWidget<LJUIImage>(prefix, "LJUIImagePropertyIcon");
            wrapper.ImgQuality = _scrollList.FindWidget<LJUIImage>(prefix, "LJUIImageQualityGray");
            wrapper.ImgBlack = _scrollList.FindWidget<LJUIImage>(prefix, "LJUIImageBlack");
            wrapper.HonourLabel = _scrollList.FindWidget<LJUILabel>(prefix, "LJUILabelOneseNature");
            //绑定数据
            var btn = _scrollList.FindWidget<LJUIButton>(prefix, "LJUIButtonTouch");
            btn.userData = index.ToString();
            btn.AddMsgHandler(OnDropsBtnClick);
            //更新信息
            wrapper.ItemId = itemInfo.ItemId; //ItemID
            wrapper.PropType = _tabData.BattleItemType; //类型
            wrapper.LabelName.SetTextByKeyWord(_tabData.Name);
            wrapper.LabelDesc.SetTextByKeyWord(_tabData.Desc);
            wrapper.LabelNum.SetText(itemInfo.Number.ToString());
            wrapper.ImgIcon.SetMaskIcon(_tabData.IconResId, 159503);
            wrapper.ImgBlack.Visible = false;
            wrapper.HonourLabel.SetText(_tabData.Params); //声望
            string q = LJUIUtils.Instance.GetFightDropsCircleName(_tabData.Quality);
            wrapper.ImgQuality.SetSpriteByName(q);

            m_listAll.Add(wrapper);
        }

        #endregion

        #region 事件

        /// <summary>
        ///     点击道具图片
        /// </summary>
        private void OnDropsBtnClick(object obj) {
            //展示道具
            LJUIButton btn = obj as LJUIButton;
            if (btn == null) {
                return;
            }
            // userData is the row's position in m_listAll as FillData built it. Tab filtering
            // moves rows on screen but never reorders m_listAll, so the index stays valid.
            int idx = Convert.ToInt32(btn.userData);
            PropWrapper wrapper = m_listAll[idx];
            //如果是已选中道具，不展示
            if (wrapper.IsSelected) {
                LJUIUtils.Instance.ShowUIErrorInfo(71);
                return;
            }

            int idd = wrapper.ItemId;
            //资源战，从光弩取出的道具
            if (LJUIDataResourceFight.Instance.PropItemFromResource) {
                //点击布防的时候要检测是否在布防中重复选择
                if (LJUIDataResourceFight.Instance.resourceInfo != null &&
                    LJUIDataResourceFight.Instance.resourceInfo.WarItems != null) {
                    // For a resource-fight defence, the item may not already sit in defence slot
                    // "1" or "2". A missing key leaves its value at 0.
                    int i1 = 0;
                    int i2 = 0;
                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("1"))
                        i1 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["1"];
                    if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("2"))
                        i2 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["2"];
                    if (idd == i1 || idd == i2) {
                        LJUIUtils.Instance.ShowUIErrorInfo(71);
                        return;
                    }
                }
                // Sends the defence request for the chosen position, then clears the flag so later
                // clicks skip this branch until it is set again.
                LJDtResourceFight.OPCharResourceAddDefendItem defendParam
                    = new LJDtResourceFight.OPCharResourceAddDefendItem();
                defendParam.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                defendParam.Pos = LJUIDataResourceFight.Instance.PrepChoosePropIndex;
                defendParam.WarItemId = idd;
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, defendParam));
                LJUIDataResourceFight.Instance.PropItemFromResource = false;
            }

            //联盟联赛
            LJDtPItemTab tab = LJUIUtils.Instance.GetItemTab(idd);

            // A PrepChoosePropQuality of 0 means no limit; otherwise the item's quality must be
            // strictly higher. With a limit of 3, a quality-3 item gets error 211 and a quality-4
            // item passes.
            int qua = tab.Quality;
            if (LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality != 0 &&
                LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality >= qua)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(211);
                return;
            }


            // Stored before sending because OnDataChange reads it when the result comes back.
            // PrepChoosePropIndex numbers slots from 1 but the request's Pos counts from 0, so
            // slot 2 is sent as Pos 1.
            currentItemId = idd;
            LJDtAllianceBattle.OPAllianceBattleDonateItem param = new LJDtAllianceBattle.OPAllianceBattleDonateItem();
            param.CharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
            param.ItemId = idd;
            param.Pos =LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex - 1;
            var donateItem = new LJDonateItem();
            donateItem.CharId = _dtPlayerMe.CharId;
            donateItem.ItemId = idd;
            param.item = donateItem;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, param));
         

        }

        /// <summary>
        ///     点击一键布置
        /// </summary>
        private void OnOpenPropsCombine(object obj) {
            // Sets a flag for the combine panel to read, opens that panel and closes this one.
            LJUIDataAlliancePropSelect.Instance.OpenFromPanelPropsSelect = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsCombine);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAlliancePropSelect);
        }

        #endregion


        #region 选项卡切换

        /// <summary>
        /// Does nothing if the same tab is picked again. Tab 0 puts every row back at its own
        /// index. Any other tab shows only rows whose PropType equals the tab index and packs them
        /// into consecutive slots through j, so matches at indexes 0, 2 and 5 land in slots 0, 1
        /// and 2. The scroll end is then set to the last shown slot.
        /// </summary>
        private void OnClickBtnTabGroup(object data) {
            LJUITab tabGroup = data as LJUITab;
            int index = tabGroup.GetSelectedIndex();
            if (_tabIndex != index) {
                _tabIndex = index;
                _scrollList.ResetPosition();
                //重新排列
                int j = 0;
                for (int i = 0; i < m_listAll.Count; i++) {
                    if (_tabIndex == 0) {
                        m_listAll[i].Go.transform.localPosition = GetPosByIndex(i);
                        m_listAll[i].Active(true);
                    }
                    else if (_tabIndex == m_listAll[i].PropType) {
                        m_listAll[i].Go.transform.localPosition = GetPosByIndex(j++);
                        m_listAll[i].Active(true);
                    }
                    else {
                        m_listAll[i].Active(false);
                    }
                }
                //设定结束点                
                if (_tabIndex == 0) {
                    _scrollList.SetEndPosition(GetPosByIndex(m_listAll.Count - 1));
                }
                else {
                    // With no matching rows, j is 0 and GetPosByIndex(-1) runs. In C#, -1 % 2 is
                    // -1 and -1 / 2 is 0, which gives the right column at y = -9.
                    _scrollList.SetEndPosition(GetPosByIndex(j - 1));
                }
            }
        }

        #endregion
    }
}
