/*
 * Shows the side-task list. The panel asks the data layer for three things: the task
 * configuration, the award table and the player's task progress. OnDataQuery is the one callback
 * for every reply; it caches each result and calls FillData only when the config, the task data
 * and TaskAward are all non-null, so replies may arrive in any order. FillData orders the tasks,
 * creates one scroll row per task and wraps each row's widgets in a TaskWrapper whose list
 * position equals the index stored in the row's buttons. Clicking a claimable row sends a reward
 * operation, and the change notices that follow trigger a fresh task query that rebuilds the whole
 * list.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using System;
    using System.Collections.Generic;
    using Cymevel.Mercenary2;
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using UnityEngine;
    using Cymevel.MercenarySoldier2.Protocols;


    // 支线任务界面
    public class LJUIPanelTaskMain : LJUIPanel
    {
        /// <summary>
        /// 任务条目控件
        /// </summary>
        private const string ItemName = "LJUIButtonTask";
        /// <summary>
        /// 支线任务列表
        /// </summary>
        private LJUIScrollist _scrollList;
        /// <summary>
        /// 支线任务列表GameObject
        /// </summary>
        private GameObject _scrollListGo;
        /// <summary>
        /// 任务完成音效
        /// </summary>
        private LJUISound _completeSound;
        /// <summary>
        /// 支线任务配置
        /// </summary>
        private LJDtTaskMainCfg _cfgTask;
        /// <summary>
        /// 支线任务
        /// </summary>
        private LJDtTask _dtTask;

        /// <summary>
        /// Holds one wrapper per row, in the same order FillData creates the rows. OnClickTaskBtn
        /// looks up a wrapper by the row index saved in the button's userData, so this list and the
        /// rows must stay aligned.
        /// </summary>
        private List<TaskWrapper> _taskWrappers = new List<TaskWrapper>();  // 任务Wrapper  

        /// <summary>
        /// 主线任务领取奖励
        /// </summary>
        public Dictionary<string, string> TaskAward;

        /// <summary>
        /// Initializes a new instance of the <see cref="LJUIPanelTaskMain"/> class.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public LJUIPanelTaskMain(int id)
            : base(id)
        { 
        }

        /// <summary>
        /// 找到UI控件并绑定事件
        /// </summary>
        public override void IntialValues()
        {
            // OnPanelShow and FillData use _scrollList without a null check, so this lookup has to
            // succeed before either of them runs.
            _scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
            _completeSound = FindWidget<LJUISound>("LJUITaskSound");

            // The scroll panel object stays hidden until FillData has bound every row, so a
            // half-built list is never shown.
            _scrollListGo = FindChild("LJUIScrollPanelLevelUp", cachedTransform).gameObject;
            UIUtils.SetActive(_scrollListGo, false);
            
            // Config and award data are requested once per panel. Task progress is requested on
            // every show and after change notices, so only the task data is refreshed later.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtCfgTaskMain, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtAward, OnDataQuery, new LJDtAward.QPBoxGift()));
            // Registers for task-data changes; Destroy removes this same handler, so the two calls
            // must stay paired.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(
                LJDataGlobal.IdDtTask, OnDataChange));
        }

        /// <summary>
        /// 面板展开时调用
        /// </summary>
        public override void OnPanelShow()
        {
            // Every show scrolls back to the top and then re-queries the task info, which refills
            // the list through OnDataQuery once the other two sources are cached.
            _scrollList.ResetPosition();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                    LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskMainInfo()));    // 刷新支线任务
        }

        /// <summary>
        /// 删除时调用
        /// </summary>
        public override void Destroy()
        {
            // While isScaleDone is false, teardown is only flagged through delayDestroy and the
            // method returns at once: nothing is released and the change handler stays registered.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // The handler is removed before anything is cleared, so later task change notices no
            // longer reach OnDataChange.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(
                    LJDataGlobal.IdDtTask, OnDataChange));

            _scrollList = null;
            _scrollListGo = null;
            _completeSound = null;
            
            // Each wrapper destroys its image widgets in Release before the list itself is cleared
            // and dropped.
            if(null != _taskWrappers)
            {
                for (int i = 0; i < _taskWrappers.Count; i++)
                {
                    _taskWrappers[i].Release();
                    _taskWrappers[i] = null;
                }
                _taskWrappers.Clear();
                _taskWrappers = null;
            }
            
            _cfgTask = null;
            _dtTask = null;
            base.Destroy();
        }

        #region LJDate事件   
        /// <summary>
        /// 数据更新回调
        /// </summary> 
        /// <param name="data"></param>
        /// <param name="changeParams"></param>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Only task data is handled here. Every change entry is checked on its own, so one
            // batch can play the sound and trigger several re-queries.
            if (data is LJDtTask)
            {                
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam p = changeParams[i];
                    //完成一个任务通知后，需要请求一下最新任务数据
                    if (p is LJDtTask.OPTaskMainCompleteNotice)
                    {                        
                        // A completion notice plays the completion sound if that widget was found,
                        // opens the task reward panel, and then re-queries the task info so the
                        // list shows the new state.
                        if (_completeSound != null)
                            _completeSound.Play();

                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IDUITaskReward, true);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                            LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskMainInfo()));
                    }
                    else if (p is LJDtTask.OPTaskMainMonitorRes)
                    {
                        // A monitor result also re-queries, which rebuilds the whole list through
                        // OnDataQuery and FillData.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                            LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskMainInfo()));
                    }
                }
            }
        }
        #endregion

        #region 请求相关数据

        /// <summary>
        /// 请求回调
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            // A null reply stores nothing but still reaches the readiness check below, so it can
            // start FillData if all three sources are already cached.
            if (null != data)
            {
                if (data is LJDtTaskMainCfg)//任务配置
                {
                    _cfgTask = data as LJDtTaskMainCfg;
                }
                if (data is LJDtTask) //任务数据
                {
                    _dtTask = data as LJDtTask;   
                }
                if (data is LJDtAward)
                {
                    LJDtAward dt = (data as LJDtAward);
                    // TaskAward maps a task id, written as a string, to a drop description that
                    // TaskWrapper.FillData passes to GetDropItems.
                    TaskAward = dt.AwardInfo.MasterAward;
                }
            }
            // FillData runs only when all three sources are present. After that, each new task
            // reply rebuilds the list using the cached config and awards.
            if (null != _cfgTask && null != _dtTask && null != TaskAward)
            {
                FillData();
            }
        }
        #endregion

        /// <summary>
        /// 填充任务列表数据
        /// </summary>

        private void FillData()
        {
            // Old rows and wrappers are discarded first, so a refill never mixes old and new
            // indices.
            _taskWrappers.Clear();
            _scrollList.ClearItem();
            _scrollList.ResetPosition();
            // 这里先进行任务的过滤，将可以领取的任务放在列表头部
            List<LJTaskInfo> allTask = FliterTask(_dtTask.TaskMainInfos);
            // The row count comes from the filtered list, not from TaskMainInfos, so claimed tasks
            // get no row.
            int dataCount = allTask.Count;

            // CreateItems names the rows ItemName plus their index, for example LJUIButtonTask0
            // and LJUIButtonTask1. The same name is built below to find each row's widgets.
            _scrollList.CreateItems(dataCount, ItemName);

            for (int index = 0; index < allTask.Count; index++)
            {
                string itemName = ItemName + index;

                // 各种控件绑定
                TaskWrapper wrapper = new TaskWrapper();
                wrapper.LabelTaskName = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelArmyName");
                wrapper.LabelTaskInfo = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskInfo");
                wrapper.LabelDicReward = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskAward");
                wrapper.LabelReward1 = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskAwardValue1");
                wrapper.LabelReward2 = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskAwardValue2");
                wrapper.LabelReward3 = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskAwardValue3");
                wrapper.LabelProgress = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelTaskNumber");

                wrapper.ImgReward1 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageCoinIcon");
                wrapper.ImgReward2 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageOtherIcon");
                wrapper.ImgReward3 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageElseIcon");
                wrapper.ImgSide1 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageCoinSide");
                wrapper.ImgSide2 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageOtherSide");
                wrapper.ImgSide3 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageElseSide");

                wrapper.ImgTaskIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageRankFigure");
                wrapper.ImgState = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageAwardGain");
                wrapper.ImgBg1 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageTopRankBg1");
                wrapper.ImgBg2 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageTopRankBg2");

                wrapper.ImgFrag1 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageChipIcon1");
                wrapper.ImgFrag2 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageChipIcon2");
                wrapper.ImgFrag3 = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageChipIcon3");

                // The row's main button has the same name as the row itself, so it is looked up
                // with the row name as both parent and child.
                wrapper.BtnTask = _scrollList.FindWidget<LJUIButton>(itemName, ItemName + index);
                wrapper.BtnGo = _scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonGo");
                
                // Both buttons store the row index as a string, and the click handlers parse it
                // back to reach the wrapper at that position.
                wrapper.BtnTask.userData = index.ToString();
                wrapper.BtnGo.userData = index.ToString();
                wrapper.BtnTask.AddMsgHandler(OnClickTaskBtn);
                wrapper.BtnGo.AddMsgHandler(OnClickGoBtn);

                int taskId = allTask[index].TaskId;

                // Task settings are read from the config by id. The as-cast yields null if the tab
                // is missing or is of another type.
                LJDtTaskMainTab taskTab = _cfgTask.GetTab(taskId) as LJDtTaskMainTab;
                
                // A task missing from the config keeps its (empty) wrapper, so wrapper indices stay
                // in line with the buttons' indices.
                if (null == taskTab)
                {
                    _taskWrappers.Add(wrapper);
                    continue;
                }

                int dropId = taskTab.AwardId;
                bool isCompelet = allTask[index].IsComplete;
                bool isGetReward = allTask[index].IsAward;
                int curProgress = allTask[index].CurrentValue;
               
                // The wrapper copies the task state that clicks will need and fills the row's
                // labels and images from the config and TaskAward.
                wrapper.FillData(this, taskId, isCompelet, isGetReward, curProgress, taskTab, dropId, TaskAward);
                _taskWrappers.Add(wrapper);               
            }
            // Shown only after every row has been bound.
            UIUtils.SetActive(_scrollListGo, true);
        }
        /// <summary>
        /// 过滤任务
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        private List<LJTaskInfo> FliterTask(List<LJTaskInfo> datas)
        {
            // Builds a new list in two passes over the same input. The first pass takes tasks that
            // are complete but not yet claimed; the second takes unfinished ones. Tasks that are
            // complete and claimed fit neither pass and are dropped. For example, inputs A
            // (complete, claimed), B (unfinished), C (complete, unclaimed) and D (unfinished) give
            // [C, B, D], and each group keeps its input order.
            List<LJTaskInfo> datas1 = new List<LJTaskInfo>();
            for (int i = 0; i < datas.Count; i ++)
            {
                if (datas[i].IsComplete && !datas[i].IsAward)
                {
                    datas1.Add(datas[i]);
                }
            }

            for (int i = 0; i < datas.Count; i++)
            {
                if (!datas[i].IsComplete)
                {
                    datas1.Add(datas[i]);
                }
            }
            return datas1;
        }
        /// <summary>
        /// 点击某个任务按钮                                      
        /// </summary>
        /// <param name="data"></param>
        private void OnClickTaskBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            // The index is the row position written in FillData, which matches the wrapper's
            // position in _taskWrappers.
            int index = Convert.ToInt32(btn.userData);
            //如果任务完成且还没有领取奖励则可以领奖
            if (_taskWrappers[index].IsComplete && !_taskWrappers[index].IsGetReward)
            {
                // The event type, drop id and hero quality are stored in the LJUIDataTask
                // singleton before the request is sent.
                LJUIDataTask.Instance.TaskEventType = _taskWrappers[index].EventType;

                //领取任务正确之后有奖励，获得该奖励传递到弹窗现实界面
                LJUIDataTask.Instance.DropId = _taskWrappers[index].DropBagId;

                LJUIDataTask.Instance.RewardHeroQuality = _taskWrappers[index].RewardHeroQuality;

                LJDtTask.OPTaskMainReward op = new LJDtTask.OPTaskMainReward();
                op.TaskId = _taskWrappers[index].TaskId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtTask, op));                
            }
            else
            {
                // Unfinished tasks, claimed tasks and rows without config (whose wrapper keeps
                // IsComplete false) all show the condition-not-met error instead.
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.TASK_CONDITION_SHORT, string.Empty);
            }
        }
        /// <summary>
        /// 点击“前往”按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickGoBtn(object obj)
        {
            // The go button opens the shop panel no matter which row it belongs to; its userData
            // index is not read here.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIShop, true);
        }

        #region Wrapper

        /// <summary>
        /// Holds one row's widgets together with the task state copied from the data, so clicks can
        /// be answered without reading the task data again. FillData sets both, and Release drops
        /// the references when the panel is destroyed.
        /// </summary>
        private class TaskWrapper
        {
            public LJTaskEventTypeEnum EventType;
            public int TaskId;
            public bool IsComplete;
            public bool IsGetReward;
            public int CurProgress;
            public int DropBagId;
            /// <summary>
            /// Stays 1 unless FillData meets a task with SpecalType 1 and parameters, and has at
            /// least one reward entry to loop over.
            /// </summary>
            public int RewardHeroQuality;

            public LJUILabel LabelTaskName;
            public LJUILabel LabelTaskInfo;
            public LJUILabel LabelDicReward;
            public LJUILabel LabelProgress;
            public LJUILabel LabelReward1;
            public LJUILabel LabelReward2;
            public LJUILabel LabelReward3;
            public LJUIButton BtnTask;

            public LJUIImage ImgReward1;
            public LJUIImage ImgReward2;
            public LJUIImage ImgReward3;
            public LJUIImage ImgSide1;
            public LJUIImage ImgSide2;
            public LJUIImage ImgSide3;
            public LJUIImage ImgTaskIcon;
            public LJUIImage ImgState;
            public LJUIImage ImgBg1;
            public LJUIImage ImgBg2;
            public LJUIImage ImgFrag1;
            public LJUIImage ImgFrag2;
            public LJUIImage ImgFrag3;
            public LJUIButton BtnGo;

            //抢夺碎片1
            public GameObject objPlunderChip1;
            public LJUIImage imgPlunderChip11;
            public LJUIImage imgPlunderChip12;
            public LJUIImage imgPlunderChip13;
            public LJUIImage imgPlunderChip14;
            public LJUIImage imgPlunderChip15;

            // 抢夺碎片2
            public GameObject objPlunderChip2;
            public LJUIImage imgPlunderChip21;
            public LJUIImage imgPlunderChip22;
            public LJUIImage imgPlunderChip23;
            public LJUIImage imgPlunderChip24;
            public LJUIImage imgPlunderChip25;

            //抢夺碎片3
            public GameObject objPlunderChip3;
            public LJUIImage imgPlunderChip31;
            public LJUIImage imgPlunderChip32;
            public LJUIImage imgPlunderChip33;
            public LJUIImage imgPlunderChip34;
            public LJUIImage imgPlunderChip35;

            /// 通用方法
            private void SetPlunderChip(int index, LJItemTypeEnum itemType, string param)
            {
            }


            /// <summary>
            /// 填充单个任务条目
            /// </summary>
            /// <param name="panel"></param>
            /// <param name="taskId"></param>
            /// <param name="isComplete"></param>
            /// <param name="isGetReward"></param>
            /// <param name="taskTab"></param>
            /// <param name="dropId"></param>
            public void FillData(LJUIPanelTaskMain panel, int taskId, bool isComplete, bool isGetReward, int curProgress,
                 LJDtTaskMainTab taskTab, int dropId, Dictionary<string,string> TaskAward)
            {
                // State is copied before any widget work, so OnClickTaskBtn sees correct values
                // even when the method returns early on a missing award.
                EventType = (LJTaskEventTypeEnum)taskTab.EventType;
                TaskId = taskId;
                IsComplete = isComplete;
                IsGetReward = isGetReward;
                CurProgress = curProgress;
                DropBagId = dropId;
                RewardHeroQuality = 1; // 默认品质

                // This branch only turns the go button on. For any other task, its visibility is
                // left as the row was created.
                if (taskTab.EventType == (int)LJTaskEventTypeEnum.TaskGotoEvent 
                    && !IsComplete)
                {
                    /// 未完成的任务才显示跳转按钮
                        BtnGo.Visible = true;
                    
                }
                
                // 只有未完成的任务显示进度
                LabelProgress.SetVisible(!isComplete);
                //任务名
                if (LabelTaskName != null)
                {
                    LabelTaskName.SetTextByKeyWord(taskTab.TaskName);
                }
                //任务描述
                if (LabelTaskInfo != null)
                {
                    LabelTaskInfo.SetTextByKeyWord(taskTab.TaskInfo);
                }
                // 已完成但还未领取奖励时显示领取提示
                if (isComplete && !isGetReward)
                {
                    // A claimable task shows the state marker and the second background, and the
                    // button's press tween targets that background. All other rows use the first
                    // background.
                    ImgState.Visible = true;
                    ImgBg1.Visible = false;
                    ImgBg2.Visible = true;

                    BtnTask.SetTweenTarget(ImgBg2.GetTweenObj());
                }
                else
                {
                    ImgState.Visible = false;
                    ImgBg1.Visible = true;
                    ImgBg2.Visible = false;

                    BtnTask.SetTweenTarget(ImgBg1.GetTweenObj());
                }                

                // 任务Icon
                if (ImgTaskIcon != null)
                {
                    ImgTaskIcon.SetIcon(taskTab.TaskIcon);
                }
                // 任务进度                
                if (LabelProgress != null)
                {
                    // Progress reads current/target. For example, a current value of 3 with
                    // CompleteValue 10 shows 3/10.
                    LabelProgress.SetText(string.Format("{0}/{1}", curProgress, taskTab.CompleteValue));
                }

                List<LJUIUtils.LJDropItem> rewardList = new List<LJUIUtils.LJDropItem>();
                // The award is looked up with the task id as a string. If it is missing, an error
                // is logged and the reward slots keep whatever the row template holds.
                if (null != TaskAward && TaskAward.ContainsKey(TaskId.ToString()))
                {
                    // GetDropItems turns the award string into a list of drop entries, and the
                    // position of each entry decides which slot it fills.
                    rewardList = LJUIUtils.Instance.GetDropItems(TaskAward[TaskId.ToString()]);
                }
                else
                {
                    Debug.LogError("TaskAward Error");
                    return;
                }

                // Only the first three entries have slots. Later entries still run the item-type
                // lookup and the hero-quality step, but display nothing.
                for (int i = 0; i < rewardList.Count; i++)
                {
                    int itemIcon = rewardList[i].itemIcon;
                    int itemMaskIcon = rewardList[i].itemMaskIcon;
                    int itemNum = rewardList[i].itemNum;
                    string itemQualityName = rewardList[i].itemQualityName;
                    LJDropDownEnum dropType = rewardList[i].DropType;
                    // itemQualitySet is always true here, so every filled slot shows its quality
                    // frame.
                    bool itemQualitySet = true;

                    string itemParam = rewardList[i].param;
                    LJItemTypeEnum curItemType = LJItemTypeEnum.None;

                    // 显示碎片背景框
                    if (dropType == LJDropDownEnum.Item
                       || dropType == LJDropDownEnum.Material)
                    {
                        // Only item and material drops have an item tab to read. For other drop
                        // types curItemType stays None and the fragment markers are not touched.
                        int itemId = rewardList[i].itemId;
                        LJDtPItemTab tab = LJUIUtils.Instance.GetItemTab(itemId);
                        if (null != tab)
                        {                            
                            curItemType = (LJItemTypeEnum)tab.Type;
                            if (i == 0)
                            {
                                // The fragment marker is shown for plain and hero fragments and
                                // hidden for every other item type.
                                ImgFrag1.Visible = (curItemType == LJItemTypeEnum.Frag
                                    || curItemType == LJItemTypeEnum.HeroFrag);
                            }
                            if (i == 1)
                            {
                                ImgFrag2.Visible = (curItemType == LJItemTypeEnum.Frag
                                    || curItemType == LJItemTypeEnum.HeroFrag);
                            }
                            if (i == 2)
                            {
                                ImgFrag3.Visible = (curItemType == LJItemTypeEnum.Frag
                                    || curItemType == LJItemTypeEnum.HeroFrag);
                            }
                        }                        
                    }

                    // 奖励物品的值与Icon显示
                    if (i == 0)
                    {
                        // Each slot gets the icon, an xN count (itemNum 5 shows x5) and the
                        // quality frame named by the drop entry.
                        ImgReward1.SetIcon(itemIcon);
                        LabelReward1.SetText("x" + itemNum);
                        ImgSide1.SetSpriteByName(itemQualityName);
                        ImgSide1.Visible = itemQualitySet;

                        // 设置劫掠概率
                        SetPlunderChip(1, curItemType, itemParam);
                    }
                    if (i == 1)
                    {
                        ImgReward2.SetIcon(itemIcon);
                        LabelReward2.SetText("x" + itemNum);
                        ImgSide2.SetSpriteByName(itemQualityName);
                        ImgSide2.Visible = itemQualitySet;

                        // 设置劫掠概率
                        SetPlunderChip(2, curItemType, itemParam);
                    }
                    if (i == 2)
                    {
                        ImgReward3.SetIcon(itemIcon);
                        LabelReward3.SetText("x" + itemNum);
                        ImgSide3.SetSpriteByName(itemQualityName);
                        ImgSide3.Visible = itemQualitySet;

                        // 设置劫掠概率
                        SetPlunderChip(3, curItemType, itemParam);
                    }                   
                    // 任务条件是英雄数量且指定了奖励英雄品质
                    if (taskTab.SpecalType == 1 && !string.IsNullOrEmpty(taskTab.ExcutePars))
                    {
                        // 读取参数
                        string[] tab = taskTab.ExcutePars.Split(',');
                        // The third comma-separated field is the hero quality; "a,b,3" gives
                        // RewardHeroQuality 3. The string needs at least three fields with a
                        // numeric third one, or the array index or Convert throws.
                        RewardHeroQuality = Convert.ToInt32(tab[2]);
                        string heroIconSide = LJUIUtils.Instance.GetHeroIconSideByQuality(RewardHeroQuality);
                       
                        // The hero-quality frame replaces the item quality frame set above for the
                        // same slot and is forced visible.
                        if (i == 0)
                        {
                            ImgSide1.SetSpriteByName(heroIconSide);
                            ImgSide1.Visible = true;
                        }
                        if (i == 1)
                        {
                            ImgSide2.SetSpriteByName(heroIconSide);
                            ImgSide2.Visible = true;
                        }
                        if (i == 2)
                        {
                            ImgSide3.SetSpriteByName(heroIconSide);
                            ImgSide3.Visible = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Labels and buttons only have their references cleared. Image widgets are destroyed
            /// and then cleared, each behind a null check, so rows whose widget lookups failed are
            /// handled too.
            /// </summary>
            public void Release()
            {
                LabelTaskName = null;
                LabelTaskInfo = null;
                LabelDicReward = null;
                LabelProgress = null;
                LabelReward1 = null;
                LabelReward2 = null;
                LabelReward3 = null;
                
                BtnTask = null;
                BtnGo = null;

                if (null != ImgReward1)
                {
                    ImgReward1.Destroy();
                    ImgReward1 = null;
                }
                if (null != ImgReward2)
                {
                    ImgReward2.Destroy();
                    ImgReward2 = null;
                }
                if (null != ImgReward3)
                {
                    ImgReward3.Destroy();
                    ImgReward3 = null;
                }
                if (null != ImgSide1)
                {
                    ImgSide1.Destroy();
                    ImgSide1 = null;
                }
                if (null != ImgSide2)
                {
                    ImgSide2.Destroy();
                    ImgSide2 = null;
                }
                if (null != ImgSide3)
                {
                    ImgSide3.Destroy();
                    ImgSide3 = null;
                }
                if (null != ImgTaskIcon)
                {
                    ImgTaskIcon.Destroy();
                    ImgTaskIcon = null;
                }
                if (null != ImgState)
                {
                    ImgState.Destroy();
                    ImgState = null;
                }
                if (null != ImgBg1)
                {
                    ImgBg1.Destroy();
                    ImgBg1 = null;
                }
                if (null != ImgBg2)
                {
                    ImgBg2.Destroy();
                    ImgBg2 = null;
                }

                // The plunder chip images are released the same way, one group at a time, and each
                // group's GameObject reference is cleared after its five images.
                if (null != imgPlunderChip11)
                {
                    imgPlunderChip11.Destroy();
                    imgPlunderChip11 = null;
                }
                if (null != imgPlunderChip12)
                {
                    imgPlunderChip12.Destroy();
                    imgPlunderChip12 = null;
                }

                if (null != imgPlunderChip13)
                {
                    imgPlunderChip13.Destroy();
                    imgPlunderChip13 = null;
                }

                if (null != imgPlunderChip14)
                {
                    imgPlunderChip14.Destroy();
                    imgPlunderChip14 = null;
                }

                if (null != imgPlunderChip15)
                {
                    imgPlunderChip15.Destroy();
                    imgPlunderChip15 = null;
                }

                objPlunderChip1 = null;

                if (null != imgPlunderChip21)
                {
                    imgPlunderChip21.Destroy();
                    imgPlunderChip21 = null;
                }
                if (null != imgPlunderChip22)
                {
                    imgPlunderChip22.Destroy();
                    imgPlunderChip22 = null;
                }

                if (null != imgPlunderChip23)
                {
                    imgPlunderChip23.Destroy();
                    imgPlunderChip23 = null;
                }

                if (null != imgPlunderChip24)
                {
                    imgPlunderChip24.Destroy();
                    imgPlunderChip24 = null;
                }

                if (null != imgPlunderChip25)
                {
                    imgPlunderChip25.Destroy();
                    imgPlunderChip25 = null;
                }

                objPlunderChip2 = null;

                if (null != imgPlunderChip31)
                {
                    imgPlunderChip31.Destroy();
                    imgPlunderChip31 = null;
                }
                if (null != imgPlunderChip32)
                {
                    imgPlunderChip32.Destroy();
                    imgPlunderChip32 = null;
                }

                if (null != imgPlunderChip33)
                {
                    imgPlunderChip33.Destroy();
                    imgPlunderChip33 = null;
                }

                if (null != imgPlunderChip34)
                {
                    imgPlunderChip34.Destroy();
                    imgPlunderChip34 = null;
                }

                if (null != imgPlunderChip35)
                {
                    imgPlunderChip35.Destroy();
                    imgPlunderChip35 = null;
                }

                objPlunderChip3 = null;
            }

        }
        #endregion
    }
}
