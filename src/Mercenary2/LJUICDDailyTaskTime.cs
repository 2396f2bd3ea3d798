/*
 * Keeps the client-side completion flags of timed daily tasks in step with the server clock. The
 * constructor sends three data queries, and OnDataQuery stores each reply as it arrives. Once the
 * task list, the daily-task config and the player record are all present, CheckRed compares each
 * task's config rule with the current server time. For each task whose flag must change, it posts
 * its own change message to the task data. CheckRed runs when the last of the three replies
 * arrives, and after that from OnUpdate at most once every 10 seconds of server time.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;
using System;


namespace Cymevel.Mercenary2
{
    public class LJUICDDailyTaskTime : LJUICDTime
    {
        // 配置数据文件
        LJDtTaskDailyCfg cfgTask = null;

        // 任务信息
        LJDtTask task = null;

        // Player Data
        LJDtPlayerMe playerMe = null;

        // 时间数据
        DateTime oldTime = DateTime.MinValue;
        DateTime newTime = DateTime.MinValue;

        /// <summary>
        /// The three queries can be answered in any order. Every reply goes to the same OnDataQuery
        /// callback, so nothing here depends on which one comes back first.
        /// </summary>
        public LJUICDDailyTaskTime()
        {
            // 发送消息，用于查询配置数据和数据同步获取到任务数据变化
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtTask,
                OnDataQuery, new LJDtTask.QPTaskDailyInfo()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                OnDataQuery, new LJDtPlayer.QPBase()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgTaskDaily,
                OnDataQuery, new LJData.QPAll()));
        }


        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="data">查询到的数据</param>
        private void OnDataQuery(Data.LJData data)
        {
            // Sorts the reply by its runtime type. A later reply of the same type replaces the
            // stored one.
            if (data is LJDtTaskDailyCfg)
            {
                cfgTask = data as LJDtTaskDailyCfg;
            }
            else if (data is LJDtTask)
            { 
                task = data as LJDtTask;            
            }
            else if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }

            // Only the reply that completes the set of three starts a check right away. Before
            // that, CheckRed would dereference a null field.
            if (cfgTask != null && task != null && playerMe != null)
            {
                CheckRed();
            }
        }

        public override void OnUpdate()
        {
            newTime = LJTime.ServerTime;

            // oldTime starts at DateTime.MinValue, so the first call always passes this test.
            // After that the check repeats only once more than 10 seconds of server time have
            // passed since oldTime was last reset.
            if (newTime - oldTime > TimeSpan.FromSeconds(10.0))
            {
                if (cfgTask != null && task != null && playerMe != null)
                {
                    CheckRed();
                }
                oldTime = LJTime.ServerTime;
            }
        }

        /// <summary>
        /// Walks the daily task list once and decides each task on its own. A task with no config
        /// tab, or with an event type that no branch handles, is left unchanged.
        /// </summary>
        private void CheckRed()
        {
            List<LJTaskInfo> list = task.TaskDailyInfos;

            // Loop through the list of tasks while checking the red points
            for (int i = 0; i < list.Count; ++i)
            {
                // GetTab is keyed by the task id. If the tab is missing or is not an
                // LJDtTaskDailyTab, cfgTab is null and every branch below skips the task.
                LJDtTaskDailyTab cfgTab = cfgTask.GetTab(list[i].TaskId) as LJDtTaskDailyTab;            
                if(cfgTab != null && cfgTab.EventType == 100)
                {
                    // For event type 100, Parameters must hold two integer hours in the form
                    // "start,end". An empty string, or a split that does not give exactly two
                    // parts, skips the task. A part that is not an integer makes int.Parse throw.
                    if (cfgTab.Parameters == null || cfgTab.Parameters.Length == 0)
                        continue;
                    string[] str ={ "" };
                    str = cfgTab.Parameters.Split(',');
                    if (str.Length != 2)
                        continue;
                    // Despite its name, currentDay holds the server hour, 0 to 23.
                    int currentDay = LJTime.ServerTime.Hour;
                    int start = int.Parse(str[0]);
                    int end = int.Parse(str[1]);

                    // The window includes start and excludes end. With Parameters "9,12", hours 9,
                    // 10 and 11 are inside it, so at 10:30 a task that is neither awarded nor
                    // complete is sent as complete.
                    if (currentDay >= start && currentDay < end && !list[i].IsAward && !list[i].IsComplete)
                    {
                        //时间内 未完成
                        LJDtTask.OPTaskDailyMonitorRes task_daily_visit_info = new LJDtTask.OPTaskDailyMonitorRes();
                        // Each change is a one-entry dictionary keyed by the task id as a string.
                        // IsAward is carried over, CurrentValue is set to 0, and a separate
                        // message is posted for each task.
                        task_daily_visit_info.TaskChanges = new Dictionary<string, LJTaskInfo>();
                        LJTaskInfo task_info_temp = new LJTaskInfo();
                        task_info_temp.TaskId = list[i].TaskId;
                        task_info_temp.IsComplete = true;
                        task_info_temp.IsAward = list[i].IsAward;
                        task_info_temp.CurrentValue = 0;
                        task_daily_visit_info.TaskChanges.Add(list[i].TaskId.ToString(), task_info_temp);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, task_daily_visit_info));
                    }
                    // Outside the window, for example at 12:00 with "9,12", a task marked complete
                    // is sent back as not complete. IsAward is kept as it was.
                    if (currentDay < start || currentDay >= end)
                    {
                        if (list[i].IsComplete)
                        {
                            //不在时间 已经完成
                            LJDtTask.OPTaskDailyMonitorRes task_daily_visit_info = new LJDtTask.OPTaskDailyMonitorRes();
                            task_daily_visit_info.TaskChanges = new Dictionary<string, LJTaskInfo>();
                            LJTaskInfo task_info_temp = new LJTaskInfo();
                            task_info_temp.TaskId = list[i].TaskId;
                            task_info_temp.IsComplete = false;
                            task_info_temp.IsAward = list[i].IsAward;
                            task_info_temp.CurrentValue = 0;
                            task_daily_visit_info.TaskChanges.Add(list[i].TaskId.ToString(), task_info_temp);
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, task_daily_visit_info));
                        }
                    }
                }
                else if (cfgTab != null && cfgTab.EventType == 101 && playerMe.MonthCards > 0)
                {
                    // Event type 101 is handled only while playerMe.MonthCards is above 0. An
                    // incomplete task is then marked complete whatever the time.
                    if (!list[i].IsComplete)
                    {
                        LJDtTask.OPTaskDailyMonitorRes task_daily_visit_info = new LJDtTask.OPTaskDailyMonitorRes();
                        task_daily_visit_info.TaskChanges = new Dictionary<string, LJTaskInfo>();
                        LJTaskInfo task_info_temp = new LJTaskInfo();
                        task_info_temp.TaskId = list[i].TaskId;
                        task_info_temp.IsComplete = true;
                        task_info_temp.IsAward = list[i].IsAward;
                        task_info_temp.CurrentValue = 0;
                        task_daily_visit_info.TaskChanges.Add(list[i].TaskId.ToString(), task_info_temp);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, task_daily_visit_info));                        
                    }
                }
                else if (cfgTab != null && cfgTab.EventType == 106 && playerMe.MonthBigCards > 0)
                {
                    // Event type 106 follows the same rule, gated by MonthBigCards above 0.
                    if (!list[i].IsComplete)
                    {
                        LJDtTask.OPTaskDailyMonitorRes task_daily_visit_info = new LJDtTask.OPTaskDailyMonitorRes();
                        task_daily_visit_info.TaskChanges = new Dictionary<string, LJTaskInfo>();
                        LJTaskInfo task_info_temp = new LJTaskInfo();
                        task_info_temp.TaskId = list[i].TaskId;
                        task_info_temp.IsComplete = true;
                        task_info_temp.IsAward = list[i].IsAward;
                        task_info_temp.CurrentValue = 0;
                        task_daily_visit_info.TaskChanges.Add(list[i].TaskId.ToString(), task_info_temp);
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, task_daily_visit_info));
                    }
                }
                else if (cfgTab != null && cfgTab.EventType == 103)
                {
                    // For event type 103 the deadline is the task's BeginTime plus 8 hours. With
                    // BeginTime at 06:00 the task is marked complete from 14:00 onward, provided
                    // it is still incomplete.
                    DateTime lastTt = list[i].BeginTime + new TimeSpan(8, 0, 0);
                    if (LJTime.ServerTime >= lastTt)
                    {
                        //时间内 未完成
                        if (!list[i].IsComplete)
                        {
                            LJDtTask.OPTaskDailyMonitorRes task_daily_visit_info = new LJDtTask.OPTaskDailyMonitorRes();
                            task_daily_visit_info.TaskChanges = new Dictionary<string, LJTaskInfo>();
                            LJTaskInfo task_info_temp = new LJTaskInfo();
                            task_info_temp.TaskId = list[i].TaskId;
                            task_info_temp.IsComplete = true;
                            task_info_temp.IsAward = list[i].IsAward;
                            task_info_temp.CurrentValue = 0;
                            // Only this branch copies BeginTime into the change record. The 8-hour
                            // deadline is worked out from that field.
                            task_info_temp.BeginTime = list[i].BeginTime;
                            task_daily_visit_info.TaskChanges.Add(list[i].TaskId.ToString(), task_info_temp);
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, task_daily_visit_info));
                        }
                    }
                }
   
            }
        }
    }
}
