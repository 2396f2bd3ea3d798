/*
 * Shows the daily task list and builds one row per task. On first setup it asks the data layer for
 * the task config table and subscribes to task data changes. On each show it requests task info
 * and player info, plus a refresh query when the quest reset state is set. OnDataQuery caches each
 * answer, and once all three data objects are present, FillData filters the tasks with FliterTask
 * and builds one TaskWrapper per row. Each wrapper fills its row from the config tab, ticks a
 * countdown for time-triggered tasks and routes its Go button to another screen. Row buttons carry
 * their row index in userData, which maps back into _taskWrappers, so row order and wrapper order
 * must stay aligned.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// 任务界面
	/// </summary>
	public class LJUIPanelTaskDaily : LJUIPanel
	{
		/// <summary>
		/// Prefab name appended for each row; FillData addresses a row's nodes as this name
		/// followed by the zero-based row index, e.g. "LJUIButtonTask0".
		/// </summary>
		private const string ItemName = "LJUIButtonTask";

		private LJUIScrollist _scrollList;
		private GameObject _scrollListGo;
		private LJUISound _completeSound;
		private LJUILabel _labelTaskOver;
		
		/// <summary>
		/// The three cached query results. FillData runs only when all three are non-null, and they
		/// stay cached between shows, so any later single answer triggers a rebuild on its own.
		/// </summary>
		private LJDtTaskDailyCfg _cfgTask;
		private LJDtTask _dtTask;
		private LJDtPlayerMe _playerMe;
		
		/// <summary>
		/// One wrapper per visible row, in row order; the index kept in each row button's userData
		/// is an index into this list.
		/// </summary>
		private List<TaskWrapper> _taskWrappers = new List<TaskWrapper>();

		/// <summary>
		/// Values matched against LJDtTaskDailyTab.EventType, which is an int, so every comparison
		/// casts them.
		/// </summary>
		public enum taskType : byte
		{
			vipMonthCard = 101,             //领取月卡事件的type
			vipBigMonthCard = 106,  
			AwardXdl = 100,                 //开服每日任务领取香闪尔事件的type	
		}


		public LJUIPanelTaskDaily(int id)
			:base(id)
		{
		}

		/// <summary>
		/// Looks up the widgets and hides the done label and the list until the first fill. The
		/// config table is queried once here, while task and player data are queried on every show.
		/// </summary>
		public override void IntialValues()
		{
			_scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
			_completeSound = FindWidget<LJUISound>("LJUIActivity");
			_labelTaskOver = FindWidget<LJUILabel>("LJUILabelDailyOver");

			// Kept inactive until FillData finishes, so an unfilled list is never shown.
			_scrollListGo = FindChild("LJUIScrollPanelLevelUp", cachedTransform).gameObject;
			
			_labelTaskOver.Visible = false;
			UIUtils.SetActive(_scrollListGo, false);

			//查询任务配置表
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtCfgTaskDaily, OnDataQuery, new LJDtTaskDailyCfg.QPAll()));
			//添加数据监听
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtTask, OnDataChange));
		}
		
	
		/// <summary>
		/// Answers to both queries arrive through OnDataQuery, so once everything is cached the
		/// list can be rebuilt more than once per show, once for each answer.
		/// </summary>
		public override void OnPanelShow()
		{
			_scrollList.ResetPosition();
			//查询任务信息
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskDailyInfo()));
			//查询玩家信息
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
			
			//每日刷新任务
			if (LJResetManager.Instance.GetState(LJResetManager.ResetType.Quest))
			{
				// Extra task query with Refresh set; its answer also goes through OnDataQuery and
				// rebuilds the list.
				LJDtTask.QPTaskDailyInfo qp = new LJDtTask.QPTaskDailyInfo();
				qp.Refresh = true;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtTask, OnDataQuery, qp));
			}
		}
		
		/// <summary>
		/// While the scale effect is still running, it only sets delayDestroy and returns,
		/// releasing nothing, so none of the teardown below runs on that call.
		/// </summary>
		public override void Destroy()
		{
			//由于cachedTransform为null,所以要判断是否所有特效清理完
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			
			//移除数据监听
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtTask, OnDataChange));

			// Widget references are dropped before the wrappers are released; each wrapper holds
			// its own references to row widgets.
			_scrollList = null;
			_scrollListGo = null;
			_completeSound = null;
			_labelTaskOver = null;

			// Release destroys each wrapper's image widgets before the list is dropped; OnUpdate
			// checks this list for null afterwards.
			if (_taskWrappers != null)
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
			_playerMe = null;
			base.Destroy();
		}

		/// <summary>
		/// Ignores changes once cachedTransform is null. A complete notice plays the sound, opens
		/// the reward panel and queries the task list again; a monitor result only queries again. A
		/// change list holding several notices sends one query per notice.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if (cachedTransform == null)
			{
				return;
			}

			if (data is LJDtTask)
			{
				for (int i = 0; i < changeParams.Count; i++)
				{
					LJDtOperationParam param = changeParams[i];
					if (param is LJDtTask.OPTaskDailyCompleteNotice)
					{
						if (_completeSound != null)
						{
							_completeSound.Play();
						}

						//显示完成特效界面
						LJUIUtils.Instance.ShowPanel(LJUIGlobal.IDUITaskReward);

						//刷新任务列表
						LJGame.Instance.SendMessage(this, MsgTarget.Data,
							new LJMsgDtQuery(LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskDailyInfo()));
					}
					
					if (param is LJDtTask.OPTaskDailyMonitorRes)
					{
						//刷新任务列表
						LJGame.Instance.SendMessage(this, MsgTarget.Data,
							new LJMsgDtQuery(LJDataGlobal.IdDtTask, OnDataQuery, new LJDtTask.QPTaskDailyInfo()));
					}
					
				}
			}
		}
		
		/// <summary>
		/// Shared callback for all three queries; type tests decide which cache slot the answer
		/// fills. Example: config arrives, then player, then task, and FillData runs on the third;
		/// after that, any single task or player answer rebuilds at once.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtTaskDailyCfg)
			{
				_cfgTask = data as LJDtTaskDailyCfg;
			}

			if (data is LJDtTask)
			{
				_dtTask = data as LJDtTask;
			}
			
			if (data is LJDtPlayerMe)
			{
				_playerMe = data as LJDtPlayerMe;
			}

			if (_cfgTask != null && _dtTask != null && _playerMe != null)
			{
				FillData();
			}
		}
		
		/// <summary>
		/// Rebuilds the whole list from scratch: wrappers and scroll items are cleared first, so
		/// old rows and stale indices never mix with new ones.
		/// </summary>
		private void FillData()
		{
			_taskWrappers.Clear();
			_scrollList.ClearItem();
			_scrollList.CreateItems(0, ItemName);

			//过滤出需要显示的日常任务
			List<LJTaskInfo> dailyInfos = FliterTask(_dtTask.TaskDailyInfos);
			
			if (dailyInfos == null)
			{
				_labelTaskOver.Visible = false;
			}
			else
			{
				//任务做完提示
				_labelTaskOver.Visible = dailyInfos.Count == 0;
			}

			// Counts only rows actually appended, so tasks skipped for a missing tab leave no gap.
			// Example: tasks 5, 7, 9 with no tab for 7 give rows LJUIButtonTask0 for task 5 and
			// LJUIButtonTask1 for task 9, with wrappers at indices 0 and 1.
			int createdNum = 0;
			foreach (LJTaskInfo taskInfo in dailyInfos)
			{
				int taskId = taskInfo.TaskId;
				LJDtTaskDailyTab tab = _cfgTask.GetTab(taskId) as LJDtTaskDailyTab;
				if (tab == null)
				{
					continue;
				}

				_scrollList.AppendItem(ItemName);
				string panelName = ItemName + createdNum;

				TaskWrapper taskWrapper = new TaskWrapper();
				taskWrapper.LabelTaskName = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelArmyName");
				taskWrapper.LabelTaskInfo = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskInfo");
				taskWrapper.LabelDicReward = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskAward");
				taskWrapper.LabelReward1 = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskAwardValue1");
				taskWrapper.LabelReward2 = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskAwardValue2");
				taskWrapper.LabelReward3 = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskAwardValue3");
				taskWrapper.LabelProgress = _scrollList.FindWidget<LJUILabel>(panelName, "LJUILabelTaskNumber");

				taskWrapper.ImgReward1 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageCoinIcon");
				taskWrapper.ImgReward2 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageOtherIcon");
				taskWrapper.ImgReward3 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageElseIcon");
				
				taskWrapper.ImgSide1 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageCoinSide");
				taskWrapper.ImgSide2 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageOtherSide");
				taskWrapper.ImgSide3 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageElseSide");
				
				taskWrapper.ImgTaskIcon = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageRankFigure");
				taskWrapper.ImgState = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageAwardGain");
				taskWrapper.ImgBg1 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageTopRankBg1");
				taskWrapper.ImgBg2 = _scrollList.FindWidget<LJUIImage>(panelName, "LJUIImageTopRankBg2");
				// The row's main button is the node named like the row itself; its index string is
				// parsed back with Convert.ToInt32 in the click handlers.
				taskWrapper.BtnTask = _scrollList.FindWidget<LJUIButton>(panelName, ItemName + createdNum);
				taskWrapper.BtnTask.userData = createdNum.ToString();
				taskWrapper.BtnTask.AddMsgHandler(OnClickTaskBtn);

				// Row widgets that FillData on the wrapper uses without null checks (BtnGo,
				// BtnTask, ImgState, ImgBg1, ImgBg2) must exist in the row prefab.
				taskWrapper.BtnGo = _scrollList.FindWidget<LJUIButton>(panelName, "LJUIButtonGo");
				taskWrapper.BtnGo.userData = createdNum.ToString();
				taskWrapper.BtnGo.AddMsgHandler(OnClickGoBtn);
				
				//获取表格中的drop id
				int dropBagId = tab.AwardId;
				//获取dt中的任务ID,判断是否完成和领取
				bool isComplete = taskInfo.IsComplete;
				bool isAward = taskInfo.IsAward;
				//获取当前任务进度
				int curValue = taskInfo.CurrentValue;


				//在时间类任务下，专门使用，确定倒计时的终止时间
				taskWrapper.CoolDownTime = taskInfo.BeginTime + new TimeSpan(8, 0, 0);
				taskWrapper.FillData(this, taskId, isComplete, isAward, curValue,
					tab,  dropBagId,_playerMe);
				_taskWrappers.Add(taskWrapper);
				createdNum++;
			}

			// The list becomes visible only after the first complete fill.
			UIUtils.SetActive(_scrollListGo, true);
		}


		/// <summary>
		/// Runs two passes over the server list. The first keeps tasks that are complete but
		/// unclaimed, in input order, and notes whether any of them is an AwardXdl task. The second
		/// keeps incomplete tasks that have a config tab, drops month-card tasks the player lacks a
		/// card for, and keeps AwardXdl tasks only inside their hour window. Tasks already claimed
		/// appear in neither pass. Claimable tasks therefore always come before incomplete ones.
		/// </summary>
		private List<LJTaskInfo> FliterTask(List<LJTaskInfo> datas)
		{
			List<LJTaskInfo> list = new List<LJTaskInfo>();

			//已经领取过的不在显示
			//同时发现事件类型是需要点击领取的任务,则右上角的计时只显示这个领取任务的
			bool existOtherTask = false;
			// existOtherTask is set only by complete, unclaimed AwardXdl tasks; the nearest
			// upcoming timed task is appended at the end only when none exists.
			for (int i = 0; i < datas.Count; i++)
			{
				if (datas[i].IsComplete && !datas[i].IsAward)
				{
					LJDtTaskDailyTab tabTask = _cfgTask.GetTab(datas[i].TaskId) as LJDtTaskDailyTab;
					if (tabTask != null && tabTask.EventType == (int) taskType.AwardXdl)
					{
						existOtherTask = true;
					}

					list.Add(datas[i]);
				}
			}

			//有时段限制的任务，在开启之前，需要取一个最靠近的
			LJTaskInfo minInfo = null;
			// 24 is above any DateTime.Hour (0 to 23), so the first upcoming start hour found
			// always replaces it.
			int tempHour = 24;

			for (int i = 0; i < datas.Count; i++)
			{
				if (!datas[i].IsComplete)
				{
					LJDtTaskDailyTab tabTask = _cfgTask.GetTab(datas[i].TaskId) as LJDtTaskDailyTab;

					if (tabTask == null)
					{
						continue;
					}
					
					//需要购买月卡才能看到的任务
					if (tabTask.EventType == (int) taskType.vipMonthCard)
					{
						// A player with no month card never sees this task, even while it is
						// incomplete.
						if (_playerMe.MonthCards <= 0)
						{
							//不是月卡会员，不现实这个任务
							continue;
						}
					}

					if (tabTask.EventType == (int) taskType.vipBigMonthCard)
					{
						if (_playerMe.MonthBigCards <= 0)
						{
							//不是大月卡会员，不现实这个任务
							continue;
						}
					}

					//特殊处理有时段限制的事件
					if (tabTask.EventType == (int) taskType.AwardXdl)
					{
						//解析时间,看看是否满足
						if (string.IsNullOrEmpty(tabTask.Parameters))
						{
							continue;
						}
						// Parameters holds "startHour,endHour" for AwardXdl tasks; a value without
						// exactly two fields is skipped.
						string[] times = tabTask.Parameters.Split(',');

						int hour25 = int.Parse(times[0]);
						if (times.Length != 2)
						{
							continue;
						}

						// Example: parameters "12,14". At server hour 10 the task is upcoming and
						// becomes the candidate with tempHour 12; at hour 13 it is listed; at hour
						// 14 it is excluded because the end hour is exclusive. The strict
						// comparison keeps the earlier task on ties.
						if (LJTime.ServerTime.Hour < hour25)
						{

							if (tempHour > hour25)
							{
								tempHour = hour25;
								minInfo = datas[i];
							}
						}
						
						// A task before its window is skipped here even when it became the
						// candidate; it is added only after the loop, so at most one upcoming task
						// is listed.
						if (LJTime.ServerTime.Hour < hour25 ||
						    LJTime.ServerTime.Hour >= int.Parse(times[1]))
						{
							continue;
						}
					}

					list.Add(datas[i]);
				}
			}

			//不存在待领取的时段任务时,显示最近一个即将开启的
			if (!existOtherTask && minInfo != null)
			{
				// The upcoming task goes last, after every open task.
				list.Add(minInfo);
			}

			return list;
		}

		/// <summary>
		/// Acts only on a row that is complete and unclaimed. A time-triggered reward is refused
		/// with a tip while current strength is at or above the GetTaskPhyicese threshold. Example:
		/// threshold 120 and strength 130 shows the tip; strength 80 sends the claim. Every claim
		/// stores the drop id and resets hero quality in LJUIDataTask before sending the operation.
		/// </summary>
		private void OnClickTaskBtn(object data)
		{
			LJUIButton btn = data as LJUIButton;
			int index = Convert.ToInt32(btn.userData);
			//在任务列表中，和服务器通讯，领取任务的奖励
			if (_taskWrappers[index].IsComplete && !_taskWrappers[index].IsGetReward)
			{
				LJDtGameMasterTab gameMaster = LJUIUtils.Instance.GetGameMasterTab();
				// The event type is written to the shared task data before the strength check, so
				// it changes even when the claim is refused.
				LJUIDataTask.Instance.TaskEventType = _taskWrappers[index].EventType;
				int currentStrength = _playerMe.CurStrength;
				if (LJUIDataTask.Instance.TaskEventType == LJTaskEventTypeEnum.TimeTrigger)
				{
					if (currentStrength >= gameMaster.GetTaskPhyicese)
					{
						string content =
							string.Format(LJUIUtils.Instance.GetString("TastNotGetPhyices"), gameMaster.GetTaskPhyicese);
						LJUIUtils.Instance.ShowTipInfo(content);
					}
					else
					{
						LJUIDataTask.Instance.DropId = _taskWrappers[index].DropBagId;
						LJUIDataTask.Instance.RewardHeroQuality = 0; //面板打开设置
						LJDtTask.OPTaskDailyReward opNode = new LJDtTask.OPTaskDailyReward();
						opNode.TaskId = _taskWrappers[index].TaskId;
						LJGame.Instance.SendMessage(this, MsgTarget.Data,
							new LJMsgDtOperation(LJDataGlobal.IdDtTask, opNode));
					}
				}
				else
				{
					LJUIDataTask.Instance.DropId = _taskWrappers[index].DropBagId;
					LJUIDataTask.Instance.RewardHeroQuality = 0; //面板打开设置
					LJDtTask.OPTaskDailyReward opNode = new LJDtTask.OPTaskDailyReward();
					opNode.TaskId = _taskWrappers[index].TaskId;
					LJGame.Instance.SendMessage(this, MsgTarget.Data,
						new LJMsgDtOperation(LJDataGlobal.IdDtTask, opNode));
				}
			}
		}
		
		/// <summary>
		/// Row index from userData selects the wrapper; all navigation logic lives in
		/// TaskWrapper.GoQuest.
		/// </summary>
		private void OnClickGoBtn(object data)
		{
			LJUIButton btn = data as LJUIButton;
			int index = Convert.ToInt32(btn.userData);
			//获取前往按钮
			_taskWrappers[index].GoQuest();
		}

		/// <summary>
		/// Ticks every wrapper each frame so countdown rows refresh; the null check matters because
		/// Destroy sets the list to null.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();
			if (_taskWrappers != null)
			{
				for (int i = 0; i < _taskWrappers.Count; i++)
				{
					_taskWrappers[i].Update();
				}
			}
		}

		/// <summary>任务数据容器</summary>
		private class TaskWrapper
		{
			/// <summary>事件类型</summary>
			public LJTaskEventTypeEnum EventType;
			/// <summary>
			/// Sent as the task id in the claim operation when the row's button is clicked.
			/// </summary>
			public int TaskId;
			
			/// <summary>是否完成任务</summary>
			public bool IsComplete;
			/// <summary>是否领取了奖励</summary>
			public bool IsGetReward;
			
			/// <summary>当前进度</summary>
			public int CurProgress;
			/// <summary>附加参数格式：1,2,3</summary>
			public string Parameters;
			
			/// <summary>掉落物品ID</summary>
			public int DropBagId;
			/// <summary>掉落物品数量(一般为1)</summary>
			public int DropNum;

			/// <summary>
			/// True only for time-triggered tasks that are not complete; Update returns at once
			/// otherwise and clears this when the countdown ends.
			/// </summary>
			private bool IsNeedUpdate;

			//任务类型为时间类型的倒计时时间
			public DateTime CoolDownTime;

			public LJUILabel LabelTaskName;
			public LJUILabel LabelTaskInfo;
			public LJUILabel LabelDicReward;
			public LJUILabel LabelReward1;
			public LJUILabel LabelReward2;
			public LJUILabel LabelReward3;
			public LJUILabel LabelProgress;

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

			public LJUIButton BtnTask;
			public LJUIButton BtnGo;

			/// <summary>
			/// Kept for VIP reward counts and for the alliance check in GoQuest.
			/// </summary>
			private LJDtPlayerMe _playerMe;

			/// <summary>
			/// The parameter named _playerMe shadows the field, which is why the assignment below
			/// uses this. It copies the task state first, then sets the labels, picks one of three
			/// row layouts and fills the reward slots.
			/// </summary>
			public void FillData(LJUIPanelTaskDaily panel, int taskId, bool isComplete, bool isGetReward, int curProgress,
				LJDtTaskDailyTab taskTab, int dropBagId,LJDtPlayerMe _playerMe)
			{
				EventType = (LJTaskEventTypeEnum) taskTab.EventType;
				TaskId = taskId;
				IsComplete = isComplete;
				IsGetReward = isGetReward;
				CurProgress = curProgress;
				Parameters = taskTab.Parameters;
				DropBagId = dropBagId;

				this._playerMe = _playerMe;

				if (LabelTaskName != null)
				{
					LabelTaskName.SetTextByKeyWord(taskTab.TaskName, string.Empty, string.Empty);
				}
				
				//判断任务类型，如果是时间任务，将任务描述转为倒计时

				if (EventType == LJTaskEventTypeEnum.TimeTrigger)
				{
					// A completed time task shows fixed completed text right away; an open one
					// gets its text from Update on later frames.
					if (IsComplete)
					{
						IsNeedUpdate = false;

						if (LabelTaskInfo != null)
						{
							LabelTaskInfo.SetTextByKeyWord("DailyTaskTimeCompleted", string.Empty, string.Empty);
						}
					}

					else
					{
						IsNeedUpdate = true;
					}
				}
				else
				{
					if (LabelTaskInfo != null)
					{
						LabelTaskInfo.SetTextByKeyWord(taskTab.TaskInfo, string.Empty, string.Empty);
					}
				}

				if (LabelProgress != null)
				{
					LabelProgress.SetVisible(!isComplete);
					// Progress is capped at the goal. Example: goal 5 and progress 7 shows "5/5";
					// progress 3 shows "3/5".
					if (curProgress >= taskTab.CompleteValue)
					{
						LabelProgress.SetText(string.Format("{0}/{1}",taskTab.CompleteValue,taskTab.CompleteValue));
					}
					else
					{
						LabelProgress.SetText(string.Format("{0}/{1}",curProgress,taskTab.CompleteValue));
					}
				}

				// Three layouts: claimable (state image, second background, no Go button), goal of
				// zero (no Go, progress hidden), or in progress with Go shown. The button's tween
				// always targets the background that is visible.
				if (isComplete && !isGetReward)
				{
					ImgState.Visible = true;
					ImgBg1.Visible = false;
					ImgBg2.Visible = true;
					BtnGo.Visible = false;
					BtnTask.SetTweenTarget(ImgBg2.GetTweenObj());
				}
				else if(taskTab.CompleteValue == 0)
				{
					ImgState.Visible = false;
					ImgBg1.Visible = true;
					ImgBg2.Visible = false;
					BtnGo.Visible = false;
					LabelProgress.SetVisible(false);
					BtnTask.SetTweenTarget(ImgBg1.GetTweenObj());
				}
				else
				{
					ImgState.Visible = false;
					ImgBg1.Visible = true;
					ImgBg2.Visible = false;
					BtnGo.Visible = true;
					BtnTask.SetTweenTarget(ImgBg1.GetTweenObj());
				}

				if (ImgTaskIcon != null)
				{
					ImgTaskIcon.SetIcon(taskTab.TaskIcon);
				}

				//分享任务隐藏
				if (EventType == LJTaskEventTypeEnum.Share)
				{
					BtnGo.Visible = false;
				}

				//扫荡券 抢夺券
				if (EventType == LJTaskEventTypeEnum.SweepTicket)
				{
					LJDtPItemTab itemTab =
						LJUIUtils.Instance.GetItemTab(LJUIUtils.Instance.GetGameMasterTab().SweepTicketId);
					if (itemTab != null)
					{
						int icon = itemTab.IconResId;
						string itemqulity = LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)itemTab.Type, itemTab.Quality);

						DropNum = LJUIUtils.Instance.GetVipTab(_playerMe.VipLevel).DailySweepNum;
						LabelReward1.SetText("x"+DropNum.ToString());
						ImgReward1.SetIcon(icon);
						ImgSide1.SetSpriteByName(itemqulity);
						ImgSide1.Visible = true;

						ResizeExpIcon(icon, ImgReward1);
					}

				}
				else if (EventType == LJTaskEventTypeEnum.ResRobTicket)
				{
					LJDtPItemTab itemTab =
						LJUIUtils.Instance.GetItemTab(LJUIUtils.Instance.GetGameMasterTab().ResSneakItemId);
					if (itemTab != null)
					{
						int icon = itemTab.IconResId;
						string itemqulity = LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)itemTab.Type, itemTab.Quality);

						DropNum = LJUIUtils.Instance.GetVipTab(_playerMe.VipLevel).DailyResRobTickets;
						LabelReward1.SetText("x"+DropNum.ToString());
						ImgReward1.SetIcon(icon);
						ImgSide1.SetSpriteByName(itemqulity);
						ImgSide1.Visible = true;

						ResizeExpIcon(icon, ImgReward1);
					}
				}
				else
				{
					//显示掉落物品
					List<LJUIUtils.LJDropItem> itemList = LJUIUtils.Instance.GetDropItems(dropBagId);
					for (int i = 0; i < itemList.Count; i++)
					{
						int itemIcon = itemList[i].itemIcon;
						int itemMaskIcon = itemList[i].itemMaskIcon;
						int itemNum = itemList[i].itemNum;
						string itemQuality = itemList[i].itemQualityName;
						LJDropDownEnum dropType = itemList[i].DropType;
						
						bool isItemQulityShow = true;

						if (i == 0)
						{
							ImgReward1.SetIcon(itemIcon);
							LabelReward1.SetText("x"+itemNum.ToString());
							ImgSide1.SetSpriteByName(itemQuality);
							ImgSide1.Visible = isItemQulityShow;
							ResizeExpIcon(itemIcon, ImgReward1);
						}

						if (i == 1)
						{
							ImgReward2.SetIcon(itemIcon);
							LabelReward2.SetText("x"+itemNum.ToString());
							ImgSide2.SetSpriteByName(itemQuality);
							ImgSide2.Visible = isItemQulityShow;
							ResizeExpIcon(itemIcon, ImgReward2);
						}

						if (i == 2)
						{
							ImgReward3.SetIcon(itemIcon);
							LabelReward3.SetText("x"+itemNum.ToString());
							ImgSide3.SetSpriteByName(itemQuality);
							ImgSide3.Visible = isItemQulityShow;
							ResizeExpIcon(itemIcon, ImgReward3);
						}
					}
				}
			}
 
			private void ResizeExpIcon(int iconId, LJUIImage img)
			{
				
			}

			/// <summary>
			/// Example: end 17:30:00 and server time 15:05:09 give a span of 2:24:51, formatted as
			/// "02 : 24 : 51" and inserted into the DailyTaskInfo20 string.
			/// </summary>
			public void Update()
			{
				if (!IsNeedUpdate)
				{
					return;
				}
				
				if (EventType == LJTaskEventTypeEnum.TimeTrigger)
				{
					// Reaching the end only changes the text and stops the ticking; the task's
					// completed flag comes from server data on a later rebuild.
					if (LJTime.ServerTime >= CoolDownTime)
					{
						IsNeedUpdate = false;
						LabelTaskInfo.SetTextByKeyWord("DailyTaskTimeCompleted", string.Empty, string.Empty);
					}
					else
					{
						TimeSpan tSpan = CoolDownTime - LJTime.ServerTime;

						string timeToStr = string.Format("{0:D2} : {1:D2} : {2:D2}", tSpan.Hours, tSpan.Minutes, tSpan.Seconds);

						string showStr = LJUIUtils.Instance.GetString("DailyTaskInfo20");

						LabelTaskInfo.SetText(string.Format(showStr, timeToStr));
					}
				}	
			}

			/// <summary>前往任务对应的界面</summary>
			public void GoQuest()
			{
				//击杀怪物  通关关卡 通关地图
				if (EventType == LJTaskEventTypeEnum.FightPVE || EventType == LJTaskEventTypeEnum.PassMission ||
				    EventType == LJTaskEventTypeEnum.MissionNumber || EventType == LJTaskEventTypeEnum.PassMap)
				{
				}
				//随机关卡
				else if (EventType == LJTaskEventTypeEnum.RandomMission)
				{
					// The first value in Parameters picks the target; values other than 1, 2 or 3
					// only close this panel.
					HidePanel();
					//随机关卡参数：1:普通地图 2:精英地图 3:活动地图
					string[] random = Parameters.Split(',');
					int type = Convert.ToInt32(random[0]);
					if (type == 1)
					{
						//进入局势进行操作
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightMap);
						// The shared OpenFromTask flag is set before switching screens.
						LJUIDataTask.Instance.OpenFromTask = true;
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
						LJMapManager.Instance.ShortcutMap(LJMapType.General);
					}
					else if (type == 2)
					{
						//进入局势进行操作
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightMap);
						LJUIDataTask.Instance.OpenFromTask = true;
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
						LJMapManager.Instance.ShortcutMap(LJMapType.Elite);
					}
					else if (type == 3)
					{
						LJUIDataTask.Instance.OpenFromTask = true;
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
						LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht);
					}
				}

				//召唤武将  提升武将品阶
				else if (EventType == LJTaskEventTypeEnum.GetHero || EventType == LJTaskEventTypeEnum.HeroQulityUp)
				{
				}

				//竞技场挑战 竞技场排名
				else if (EventType == LJTaskEventTypeEnum.FightPVP)
				{
					// Goes straight to the PVP fight entry, passing "2" as its argument.
					HidePanel();
					LJUIHelperFight.Instance.GoToFight(LJFightType.PvpFight, "2");
				}

				//主公升级
				else if (EventType == LJTaskEventTypeEnum.CharLevelUp)
				{
				}

				//金币购买次数
				else if (EventType == LJTaskEventTypeEnum.GoldChange)
				{
					HidePanel();
					// Gold purchases are reached through the main panel.
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain);
				}

				//抽奖  
				else if (EventType == LJTaskEventTypeEnum.BoxDraw)
				{
					HidePanel();
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxMain);
				}

				//技能升级
				else if (EventType == LJTaskEventTypeEnum.SkillUp)
				{
					HidePanel();
					LJUIDataTask.Instance.OpenFromTask = true;
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHeroList);
				}

				//装备强化
				else if (EventType == LJTaskEventTypeEnum.EquStrengthen)
				{
					HidePanel();
					LJUIDataTask.Instance.OpenFromTask = true;
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHeroList);
				}
				//开服每日任务
				else if (EventType == LJTaskEventTypeEnum.AwardXdl || 
				         EventType == LJTaskEventTypeEnum.VipMonthCard)
				{
				}
				//精英远征
				else if (EventType == LJTaskEventTypeEnum.Expedition)
				{
					HidePanel();
					LJUIHelperFight.Instance.GoToFight(LJFightType.ExpeditionFight, string.Empty);
				}
				//活动副本
				else if (EventType == LJTaskEventTypeEnum.ActivityNumber)
				{
					HidePanel();
					LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht, string.Empty);
				}
				//扫荡券
				else if (EventType == LJTaskEventTypeEnum.SweepTicket)
				{
				}
				//迷宫
				else if (EventType == LJTaskEventTypeEnum.Labyrinth)
				{
					HidePanel();
					LJUIHelperFight.Instance.GoToFight(LJFightType.MazeFight, string.Empty);
				}
				//好友赠送每日任务
				else if (EventType == LJTaskEventTypeEnum.FriendPresentXdl)
				{
					HidePanel();
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFriendMain);
				}
				//分享
				else if (EventType == LJTaskEventTypeEnum.Share)
				{
				}
				//军团地图
				else if (EventType == LJTaskEventTypeEnum.AllianceMap)
				{
					//没有军团应显示无军团
					if (_playerMe.AllianceId > 0)
					{
						// The panel is closed before the alliance query is sent; the chapter panel
						// opens later, inside the query callback.
						HidePanel();
						// The chapter panel reads the member's rank from the own alliance as it is made.
						LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, data =>
						{
							// The answer is stored in shared alliance data before the panel opens,
							// so the panel finds it while being built.
							LJUIDataAllianceTuituData.Instance.AlliancePdt = data as Cymevel.Mercenary2.Data.ProtectedData.LJPDtAlliance;
							LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceTuitu, true, false, true);
						}, new LJDtAlliance.QPAllianceAfter()));
					}
					else
					{
						// Without an alliance the panel stays open and shows the no-alliance
						// error.
						LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.PLAYER_NULL_ALLIANCE, string.Empty);
					}
				}
				//专属武将抢夺
				else if (EventType == LJTaskEventTypeEnum.ExclusiveRob)
				{
					HidePanel();
					// Sets this shared flag before the plunder fight opens.
					LJUIDataExclusiveEquip.Instance.openInCity = true;
					LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
				}
				else if (EventType == LJTaskEventTypeEnum.RewardVideo)
				{
					// This is the only navigating branch that leaves the task panel open while the
					// ad plays.
					LJUnityAds.Instance.ShowAdvertisement(SHOWADSTYPE.ADS_QUEST);
				}
			}
		    
			/// <summary>
			/// 关闭任务界面
			/// </summary>
			public void HidePanel()
			{
				// Hides the task panel by its global id, so it acts on whichever instance of that
				// panel is registered.
				LJUIUtils.Instance.HidePanel(LJUIGlobal.IDUITaskDaily);
			} 

			/// <summary>
			/// Called from the panel's Destroy. Labels and buttons are only dropped, while each
			/// image widget has Destroy called first.
			/// </summary>
			public void Release()
			{
				LabelTaskName = null;
				LabelTaskInfo = null;
				LabelDicReward = null;
				LabelReward1 = null;
				LabelReward2 = null;
				LabelReward3 = null;
				LabelProgress = null;

				if (ImgReward1 != null)
				{
					ImgReward1.Destroy();
					ImgReward1 = null;
				}
				if (ImgReward2 != null)
				{
					ImgReward2.Destroy();
					ImgReward2 = null;
				}
				if (ImgReward3 != null)
				{
					ImgReward3.Destroy();
					ImgReward3 = null;
				}
				if (ImgSide1 != null)
				{
					ImgSide1.Destroy();
					ImgSide1 = null;
				}
				if (ImgSide2 != null)
				{
					ImgSide2.Destroy();
					ImgSide2 = null;
				}
				if (ImgSide3 != null)
				{
					ImgSide3.Destroy();
					ImgSide3 = null;
				}
				if (ImgTaskIcon != null)
				{
					ImgTaskIcon.Destroy();
					ImgTaskIcon = null;
				}
				if (ImgState != null)
				{
					ImgState.Destroy();
					ImgState = null;
				}
				if (ImgBg1 != null)
				{
					ImgBg1.Destroy();
					ImgBg1 = null;
				}
				if (ImgBg2 != null)
				{
					ImgBg2.Destroy();
					ImgBg2 = null;
				}

				BtnTask = null;
				BtnGo = null;
			}
		}
	}
}
