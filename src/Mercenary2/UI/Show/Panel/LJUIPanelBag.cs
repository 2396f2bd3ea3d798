/*
 * Shows the player's bag as a tabbed grid of item buttons. IntialValues wires up the widgets. Each
 * later SetData call reads flags on the bag data to decide whether to rebuild the grid. GetBagItem
 * refills and sorts the shared cateBag list for the current category, and AppendOneItem places the
 * first 24 entries directly and queues the rest as background load tasks. A button's name is the
 * template name plus the item's index in cateBag; item clicks, count-label updates and the guide
 * lookup all rely on that. Notifications about the player's own data open reward panels after
 * boxes or bag items are used.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Load;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Panel;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    // 背包
    public class LJUIPanelBag : LJUIPanel
    {
        // 事件
        public const string OnTabClickEvent = "OnTabClickEvent";
        public const string OnItemClickEvent = "OnItemClickEvent";

        // UI组件
        private LJUITab tab; //标签组
        private LJUIBagItemList scrollist; //背包列表
        private LJUIButton closeBtn; //关闭按钮

        /// <summary>
        /// Timer handle that CancelTimer cancels; -1 means no timer is held.
        /// </summary>
        private int appTimer = -1; //动态显示标签

        //item 排序用
        private List<LJDtBagItem> cateBag = new List<LJDtBagItem>();

        //Item 类型优先级用，类型id为key，权值(idx in bag module spec)为value
        private Dictionary<LJItemTypeEnum, int> TypeWeight = new Dictionary<LJItemTypeEnum, int>();

        //item显示相关
        float pad = 3.3f; //item四周留白
        /// <summary>
        /// Cell width used with pad to place items on a four-column grid. wide / 2 is integer
        /// division, so 96 gives a 48 offset to the cell centre.
        /// </summary>
        int wide = 96; //每个item平均宽度
        int high = 96; //每个item平均高度


        public LJUIPanelBag(int id) : base(id) { }

        /// <summary>
        /// Forwards to the tab group, so it only works after IntialValues has found that widget.
        /// </summary>
        public void SelectTab(int index)
        {
            tab.SelectTab(index);
        }

        /// <summary>
        /// Finds the child widgets by name and hooks their handlers, so it must run before
        /// SelectTab or SetData touch them. It also fills the type weights used by the comparers
        /// and registers OnDataChange for the player's own data, which Destroy later removes.
        /// </summary>
        public override void IntialValues()
        {
            //遍历子节点
            scrollist = FindWidget<LJUIBagItemList>("LJUIScrollPanelHeroList");
            tab = FindWidget<LJUITab>("LJUITabGroup");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");

            tab.AddMsgHandler(OnTabClick);
            closeBtn.AddMsgHandler(OnCloseBtnClick);

            tab.InitTab(0);
            //创建一个按钮作为模板，24个按钮显示时直接克隆
            scrollist.CreateItems(0, "LJUIButtonSelectEquip");

            //设定item类型权值
            TypeWeight.Add(LJItemTypeEnum.Other, 1);//其他
            // Lower weight sorts earlier in CompareAll and CompareConsume, so Other (1) comes
            // before Box (2) and MagicAdd (18) comes last. A type absent from this table makes
            // those comparers return 0.
            TypeWeight.Add(LJItemTypeEnum.Box, 2);//次元裂口
            TypeWeight.Add(LJItemTypeEnum.Key, 3);//钥匙
            TypeWeight.Add(LJItemTypeEnum.CharExp, 4);//武器符号
            TypeWeight.Add(LJItemTypeEnum.Relive, 5);//护盾
            TypeWeight.Add(LJItemTypeEnum.Crystal, 6);//水晶
            TypeWeight.Add(LJItemTypeEnum.HeroExp, 7);//英雄经验
            TypeWeight.Add(LJItemTypeEnum.Gold, 8);//金币
            TypeWeight.Add(LJItemTypeEnum.FighteReel, 9);//虚空印记
            TypeWeight.Add(LJItemTypeEnum.RobItem, 10);//潜能点
            TypeWeight.Add(LJItemTypeEnum.TechnologyBook, 11);//技术书
            TypeWeight.Add(LJItemTypeEnum.ShopGoods, 12);//商店商品
            TypeWeight.Add(LJItemTypeEnum.ItemBox, 13);//神秘礼盒
            TypeWeight.Add(LJItemTypeEnum.Frag, 14);//装备碎片
            TypeWeight.Add(LJItemTypeEnum.HeroFrag, 15);//英雄碎片
            TypeWeight.Add(LJItemTypeEnum.Equip, 16);//装备
            TypeWeight.Add(LJItemTypeEnum.Reel, 17);//印记碎片
            TypeWeight.Add(LJItemTypeEnum.MagicAdd, 18);//龙晶

            // Destroy removes this registration and must pass the same OnDataChange handler.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }

        /// <summary>
        /// 选中标签，重置背包
        /// </summary>
        private void OnTabClick(object obj)
        {
            // The sender is the tab group itself. Its selected index is stored on the shared bag
            // data before the event is raised, so listeners read the new tab from there.
            LJUITab tabObj = (LJUITab)obj;

            LJUIDataBag.Instance.tabIndex = tabObj.GetSelectedIndex();
            SendMessage(OnTabClickEvent);
        }

        /// <summary>
        /// Rebuilds only when base.SetData accepts the data and it is bag data. The three flags are
        /// checked in order and only the first one set is handled. Box use and category change
        /// rebuild the grid fully. A count change first patches the clicked button's label, then
        /// also rebuilds if a clicked button is recorded. Each handled flag is reset so the same
        /// change is not applied twice. The guide lookup delegate is registered again on every
        /// accepted call.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataBag)
                {
                    LJUIDataBag bagData = (LJUIDataBag)data;

                    //判断是否重置位置
                    if (LJUIDataBag.Instance.IsRefreshBagPosition)
                    {
                        scrollist.ResetPosition();
                    }

                    //使用宝箱
                    if (bagData.IsUseBaoXiang)
                    {
                        //置为可再次读取状态
                        bagData.IsUseBaoXiang = false;
                        bagData.IsItemChange = false;

                        // The load task manager is torn down before the items are cleared, the
                        // same order every rebuild branch follows, since AppendOneItem hands items
                        // past the 24th to that manager.
                        LJLoadTaskManager.Instance.Destroy();
                        scrollist.ClearItem();
                        cateBag = GetBagItem(bagData, bagData.curCategory);
                        UpdateBag(bagData);
                    }
                    else if (bagData.IsItemChange)      //数量变化
                    {
                        //置为可再次读取状态
                        bagData.IsItemChange = false;
                        // Refreshes cateBag first so the loop reads the new counts. The button to
                        // patch is the one OnItemClick recorded, matched through clickItemId.
                        cateBag = GetBagItem(bagData, bagData.curCategory);
                        for (int i = 0; i < cateBag.Count; i++)
                        {
                            if (cateBag[i].ItemId == LJUIDataBag.Instance.clickItemId)
                            {
                                if (LJUIDataBag.Instance.clickItem != null)
                                {
                                    LJUIButton tempBtn = (LJUIButton)LJUIDataBag.Instance.clickItem;
                                    // Only the clicked button's label text changes here. If the
                                    // clicked item is no longer in cateBag, the loop ends without
                                    // touching anything.
                                    tempBtn.SetText(cateBag[i].Number.ToString(), string.Empty, string.Empty);
                                }
                                break;
                            }
                        }
                        // With a clicked button recorded, the whole grid is rebuilt after the
                        // label patch, so cell order again matches the freshly sorted cateBag.
                        if (LJUIDataBag.Instance.clickItem != null)
                        {
                            LJLoadTaskManager.Instance.Destroy();
                            scrollist.ClearItem();
                            cateBag = GetBagItem(bagData, bagData.curCategory);
                            UpdateBag(bagData);
                        }
                    }
                    else if (bagData.IsDataChange) //类别变化
                    {
                        //置为可再次读取状态
                        bagData.IsDataChange = false;

                        LJLoadTaskManager.Instance.Destroy();
                        scrollist.ClearItem();

                        cateBag = GetBagItem(bagData, bagData.curCategory);
                        // In the custom category, item boxes are moved ahead of everything else
                        // while keeping the sorted order inside each group. Example: sorted [A,
                        // Box1, B, Box2] becomes [Box1, Box2, A, B]. The items are copied into two
                        // separate lists first because cateBag is cleared and refilled in place.
                        // With no boxes, the sorted list is left as it is.
                        if (LJUIDataBag.Instance.curCategory == Category.Custom && cateBag != null)
                        {
                            List<LJDtBagItem> boxList = new List<LJDtBagItem>();
                            List<LJDtBagItem> otherList = new List<LJDtBagItem>();
                            foreach (LJDtBagItem tempBagItem in cateBag)
                            {
                                if (tempBagItem.ResType == LJItemTypeEnum.ItemBox)
                                {
                                    boxList.Add(tempBagItem);
                                }
                                else
                                {
                                    otherList.Add(tempBagItem);
                                }
                            }
                            if (boxList.Count != 0)
                            {
                                cateBag.Clear();
                                foreach (LJDtBagItem tempItem in boxList)
                                {
                                    cateBag.Add(tempItem);
                                }
                                foreach (LJDtBagItem tempItem in otherList)
                                {
                                    cateBag.Add(tempItem);
                                }
                            }
                        }
                        UpdateBag(bagData);
                    }
                }
                // Destroy sets this lookup back to null.
                LJUIDataBag.Instance.GetUIItemByBagId = new LJUIDataBag.GetUIBagItemName(GetItemByIdForGuide);
                return true;
            }

            return false;
        }

        private void OnCloseBtnClick(object obj)
        {
            // Passes the close button click on to this panel's listeners as CloseBtnClickEvent.
            this.SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// 获取一个类别的背包物品
        /// </summary>
        /// <param name="bagData">背包数据</param>
        /// <param name="cate">类别</param>
        /// <returns>背包物品列表</returns>
        private List<LJDtBagItem> GetBagItem(LJUIDataBag bagData, Category cate)
        {
            // Refills the cateBag field in place and returns that same list, so callers that
            // assign the result to cateBag keep a single list instance. All takes every item and
            // sorts it with CompareAll. Custom keeps the items LJUIDataBag.IsCustomItem accepts
            // and sorts them with CompareConsume. Any other category keeps items whose ResType,
            // cast to Category, equals it, and sorts them with CompareCate.
            List<LJDtBagItem> bag = bagData.bag;
            //先清空
            cateBag.Clear();
            if (cate == Category.All)
            {
                foreach (LJDtBagItem item in bag)
                {
                    cateBag.Add(item);
                }
                SortItems_All();
                return cateBag;
            }
            else
            {
                foreach (LJDtBagItem item in bag)
                {
                    // The item type is cast straight to Category, so ordinary categories match
                    // only when they share numeric values with LJItemTypeEnum.
                    if ((cate != Category.Custom && cate == (Category)item.ResType))         //正常类别
                    {
                        cateBag.Add(item);
                    }
                    else if ((cate == Category.Custom && LJUIDataBag.IsCustomItem(item.ResType))) //自定义
                    {
                        cateBag.Add(item);
                    }
                }
                if (cate == Category.Custom)
                {
                    SortItems_Consume();
                }
                else
                {
                    SortItems_Cate();
                }
                return cateBag;
            }
        }

        /// <summary>
        /// 更新背包
        /// </summary>
        /// <param name="bagData">背包数据</param>
        private void UpdateBag(LJUIDataBag bagData)
        {
            // The bag data argument is not used. The grid is built from cateBag alone, so cateBag
            // must be refilled before this call.
            AppendOneItem(null);
        }

        /// <summary>
        /// Cancels the stored timer and marks the handle free with -1.
        /// </summary>
        private void CancelTimer()
        {
            CancelTimer(appTimer);
            appTimer = -1;
        }

        /// <summary>
        /// 直接显示前24个物品，其余物品交给后台加载任务
        /// </summary>
        private void AppendOneItem(object obj)
        {
            //一次直接加载24个
            for (int i = 0; i < 24; i++)
            {
                // With fewer than 24 items, everything is placed here and the method returns
                // before any task team is created.
                if (i >= cateBag.Count)
                {
                    return;
                }
                // Cells fill row by row, four per row. Example: i = 5 gives row 1, column 1, so x
                // = 96 + 48 + 3.3 + 3.3 = 150.6 and y = -(96 + 48 + 3.3 + 3.3) = -150.6. y becomes
                // more negative going down.
                int gridRowIndex = i / 4;
                int gridColumnIndex = i % 4;
                Vector3 pos = new Vector3(gridColumnIndex * wide + wide / 2 + gridColumnIndex * pad + pad,
                    -gridRowIndex * high - high / 2 - gridRowIndex * pad - pad,
                    0);

                LJDtBagItem item = cateBag[i];

                // The lookups below expect the clone just appended to be named the template name
                // plus i, so items are appended in index order from 0 onto a cleared list.
                scrollist.AppendItem("LJUIButtonSelectEquip", pos, -1);

                string tmpStr = string.Format("{0}{1}", "LJUIButtonSelectEquip", i);

                LJUIImage iconImage = scrollist.FindWidget<LJUIImage>(tmpStr, "LJUIImageEquipIcon");
                LJUILabel labelLabel = scrollist.FindWidget<LJUILabel>(tmpStr, "LJUILabelEquipSum");
                LJUIImage labelImage = scrollist.FindWidget<LJUIImage>(tmpStr, "LJUIImageEquipSide");
                // Only equipment fragments and hero fragments turn on the chip icon.
                if (item.ResType == LJItemTypeEnum.Frag || item.ResType == LJItemTypeEnum.HeroFrag)
                {
                    LJUIImage hetechImage = scrollist.FindWidget<LJUIImage>(tmpStr, "LJUIImageChipIcon");
                    hetechImage.SetVisible(true);
                }

                LJUIButton itemBtn = scrollist.FindWidget<LJUIButton>(tmpStr, tmpStr); //继承了UIEventWidget
                itemBtn.AddMsgHandler(OnItemClick);
                // The item id is stored as text on the button and parsed back by OnItemClick.
                itemBtn.userData = item.ItemId.ToString();

                iconImage.SetIcon(item.iconResId);
                labelImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(item.ResType, (byte)item.Quality));
                labelLabel.SetText(item.Number.ToString(), 0);
            }
            // Each item from index 24 on gets its own load task. The task's first argument counts
            // from 0, its second is the item's index in cateBag, and its position uses the same
            // grid formula. Example: 30 items give six tasks for indexes 24 to 29. Exactly 24
            // items give an empty team, which is not registered.
            LJLoadTaskTeam team = new LJLoadBagTaskTeam(cateBag, scrollist, OnItemClick);
            for (int i = 24; i < cateBag.Count; i++)
            {
                int gridRowIndex = i / 4;
                int gridColumnIndex = i % 4;
                Vector3 pos = new Vector3(gridColumnIndex * wide + wide / 2 + gridColumnIndex * pad + pad,
                    -gridRowIndex * high - high / 2 - gridRowIndex * pad - pad,
                    0);
                LJLoadTask task = new LJLoadBagTask(i - 24, i, pos, team);
                team.AddTask(task);
            }

            if (team.TaskCount > 0)
            {
                LJLoadTaskManager.Instance.AddTaskTeam(team);
            }
            else
            {
                team = null;
            }
        }

        /// <summary>
        /// 点击物品
        /// </summary>
        private void OnItemClick(object obj)
        {
            // Records the clicked button and its item id on the shared bag data before raising the
            // event, and SetData later uses both to patch the count label. int.Parse throws if
            // userData is not an integer string.
            LJUIButton btn = (LJUIButton)obj;
            LJUIDataBag.Instance.clickItem = obj;
            LJUIDataBag.Instance.clickItemId = int.Parse(btn.userData);
            SendMessage(OnItemClickEvent);
        }

        /// <summary>
        /// 排序
        /// </summary>
        private void SortItems_All()
        {
            // Sorting is skipped on an empty list. List.Sort is not stable, so items the comparer
            // rates equal may come out in any order.
            if (cateBag != null && cateBag.Count > 0)
            {
                cateBag.Sort(new Comparison<LJDtBagItem>(CompareAll));
            }
        }

        private void SortItems_Cate()
        {
            if (cateBag != null && cateBag.Count > 0)
            {
                cateBag.Sort(new Comparison<LJDtBagItem>(CompareCate));
            }
        }

        private void SortItems_Consume()
        {
            if (cateBag != null && cateBag.Count > 0)
            {
                cateBag.Sort(new Comparison<LJDtBagItem>(CompareConsume));
            }
        }

        /// <summary>
        /// Orders by type weight, then quality, then item id, all ascending. Example: a Gold item
        /// (weight 8) sorts before an Equip (16) whatever their qualities, and two Equips of equal
        /// quality fall back to id. If the first type lookup fails, the second is skipped, and any
        /// failed lookup makes the pair count as equal.
        /// </summary>
        private int CompareAll(LJDtBagItem item1, LJDtBagItem item2)
        {
            int weight1 = 0;
            int weight2 = 0;

            if (TypeWeight.TryGetValue(item1.ResType, out weight1)
                && TypeWeight.TryGetValue(item2.ResType, out weight2))
            {
                if (weight1 < weight2)
                {
                    return -1;
                }
                else if (weight1 > weight2)
                {
                    return 1;
                }
                else
                {
                    if (item1.Quality < item2.Quality)
                    {
                        return -1;
                    }
                    else if (item1.Quality > item2.Quality)
                    {
                        return 1;
                    }
                    //权值相等且Quality相等的等级按id排列
                    else
                    {
                        if (item1.ItemId < item2.ItemId)
                        {
                            return -1;
                        }
                        else if (item1.ItemId > item2.ItemId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Orders by quality, then id. If either item is a hero fragment, only ids are compared, so
        /// hero fragments are ordered by id alone.
        /// </summary>
        private int CompareCate(LJDtBagItem item1, LJDtBagItem item2)
        {
            if (item1.ResType != LJItemTypeEnum.HeroFrag && item2.ResType != LJItemTypeEnum.HeroFrag)
            {
                if (item1.Quality < item2.Quality)
                {
                    return -1;
                }
                else if (item1.Quality > item2.Quality)
                {
                    return 1;
                }
                else
                {
                    if (item1.ItemId < item2.ItemId)
                    {
                        return -1;
                    }
                    else if (item1.ItemId > item2.ItemId)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else//英雄碎片排序
            {
                if (item1.ItemId < item2.ItemId)
                {
                    return -1;
                }
                else if (item1.ItemId > item2.ItemId)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Uses the same ordering as CompareAll, applied to the custom category. SetData may then
        /// move item boxes to the front.
        /// </summary>
        private int CompareConsume(LJDtBagItem item1, LJDtBagItem item2)
        {
            int weight1 = 0;
            int weight2 = 0;

            if (TypeWeight.TryGetValue(item1.ResType, out weight1) && TypeWeight.TryGetValue(item2.ResType, out weight2))
            {
                if (weight1 < weight2)
                {
                    return -1;
                }
                else if (weight1 > weight2)
                {
                    return 1;
                }
                else
                {
                    if (item1.Quality < item2.Quality)
                    {
                        return -1;
                    }
                    else if (item1.Quality > item2.Quality)
                    {
                        return 1;
                    }
                    //权值相等且Quality相等的等级按id排列
                    else
                    {
                        if (item1.ItemId < item2.ItemId)
                        {
                            return -1;
                        }
                        else if (item1.ItemId > item2.ItemId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Maps an item id to the name of its grid button, using the item's position in cateBag.
        /// Returns null when the id is not in the current listing, and the first match when ids
        /// repeat. The name only refers to an existing widget once that index has been appended,
        /// either directly or by its load task.
        /// </summary>
        public string GetItemByIdForGuide(int id)
        {
            for (int i = 0; i < cateBag.Count; i++)
            {
                if (cateBag[i].ItemId == id)
                {
                    return "LJUIButtonSelectEquip" + i;
                }
            }
            //没有这个物品，返回null
            return null;
        }

        /// <summary>
        /// Drops the widget references and lists, unregisters the handler added in IntialValues and
        /// clears the guide lookup before the base cleanup runs.
        /// </summary>
        public override void Destroy()
        {
            tab = null;
            scrollist = null;
            closeBtn = null;
            if (cateBag != null)
            {
                cateBag.Clear();
            }
            cateBag = null;
            if (TypeWeight != null)
            {
                TypeWeight.Clear();
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            TypeWeight = null;

            LJUIDataBag.Instance.GetUIItemByBagId = null;

            base.Destroy();
        }

        #region 物品获得通知
        /// <summary>
        /// 接受data修改消息
        /// </summary>
        /// <param name="data"></param>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Notifications for other data types are ignored. Each change parameter is checked
            // against both result types independently.
            LJDtPlayerMe playerData = data as LJDtPlayerMe;
            //若非自己的通知则不进行处理
            if (playerData != null)
            {
                foreach (LJDtOperationParam tmpParam in changeParams)
                {
                    //使用宝箱结果通知
                    if (tmpParam is LJDtPlayerMe.OPUseBoxItemRes)
                    {
                        LJDtPlayerMe.OPUseBoxItemRes itemRes = (LJDtPlayerMe.OPUseBoxItemRes)tmpParam;
                        //处理不显示物品弹窗列表
                        if (itemRes.Res.DrownItems != null && itemRes.Res.DrownItems.Count != 0)
                        {
                            // The dropped items are copied into a new list that is passed to the
                            // award panel as its argument. That panel is modal and does not close
                            // by itself.
                            List<LJGoodsInfo> itemList = new List<LJGoodsInfo>();
                            foreach (LJGoodsInfo tempItemInfo in itemRes.Res.DrownItems)
                            {
                                itemList.Add(tempItemInfo);
                            }
                            //弹出道具获得弹窗
                            if (itemList.Count > 0)
                            {
                                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                                arg.IsModel = true;
                                arg.IsCloseAuto = false;
                                arg.IsShowBlurBg = false;
                                arg.obj = itemList;
                                LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                    new LJMsgUIShow(LJUIGlobal.IdUIActivityAward, arg));
                            }
                        }
                    }
                    if (tmpParam is LJDtPlayerMe.OPUseBagItemRes)
                    {
                        // After a bag item is used, the click-by-bag flag is reset, the task main
                        // panel is hidden and the dropped items are stored on the lottery data
                        // before the bag mall box panel opens.
                        LJUIDataBag.Instance.ClickByBag = false;
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskMain);
                        LJDtPlayerMe.OPUseBagItemRes itemRes = (LJDtPlayerMe.OPUseBagItemRes)tmpParam;
                        LJUIDataLottery.Instance.MallBoxRewardItems = itemRes.Res.DrownItems;
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBagMallBox);

                    }
                }
            }
        }
        #endregion
    }
}
