/*
 * Holds the player's main and daily task lists and two notice flags, plus the parameter types for
 * querying task lists, claiming rewards, and receiving completion and change notices. Setting
 * either notice flag also pushes it to the UI data singleton, so the UI's notice state follows the
 * flag. The lists are exposed directly and are filled and changed by code outside this class.
 * UpdateUnityAdsQuest walks the daily list against the daily task config to mark reward-video
 * tasks done.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtTask : LJData
    {
        private bool isDailyTaskNotice;
        private bool isMainTaskNotice;

        /// <summary>
        /// The fields are readonly, but the getters hand out the lists themselves, so callers add,
        /// remove and edit the same instances.
        /// </summary>
        private readonly List<LJTaskInfo> _taskMainInfos = new List<LJTaskInfo>();
        private readonly List<LJTaskInfo> _taskDailyInfos = new List<LJTaskInfo>();

        public List<LJTaskInfo> TaskMainInfos
        {
            get { return _taskMainInfos; }
        }

        public List<LJTaskInfo> TaskDailyInfos
        {
            get { return _taskDailyInfos; }
        }

        /// <summary>
        /// Linear scan of the daily list only. An id that exists only among the main tasks, or
        /// nowhere, gives null.
        /// </summary>
        public LJTaskInfo GetTaskByID(int TaskId)
        {
            for (int i = 0; i < _taskDailyInfos.Count; i++)
            {
                if (_taskDailyInfos[i].TaskId == TaskId)
                    return _taskDailyInfos[i];
            }
            return null;
        }

        public bool IsDailyTaskNotice
        {
            get { return isDailyTaskNotice; }
            // Only subclasses may set this. Every set, even to the current value, also calls
            // SetNoticeType for HeroGetNewDaily with a null extra argument.
            protected set
            {
                isDailyTaskNotice = value;
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroGetNewDaily, value, null);
            }
        }

        public bool IsMainTaskNotice
        {
            get { return isMainTaskNotice; }
            // Same as the daily flag, but for the HeroGetNewTask notice.
            protected set
            {
                isMainTaskNotice = value;
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroGetNewTask, value, null);
            }
        }

        #region Data Query Params and Operation Params

        // Query
        public class QPTaskMainInfo : LJDtQueryParam
        {
        }

        // QueryRes
        public class OPTaskMainInfoRes : LJDtOperationParam
        {
            public LJNetResTaskMainInfo Res;
        }

        // Change
        public class OPTaskMainReward : LJDtOperationParam
        {
            public int TaskId;
        }

        // ChangeRes
        public class OPTaskMainRewardRes : LJDtOperationParam
        {
            public LJNetResTaskMainReward Res;
        }

        // ChangeNotice
        public class OPTaskMainCompleteNotice : LJDtOperationParam
        {
            public LJNetResTaskMainReward Res;
        }

        public class OPTaskMainMonitorRes : LJDtOperationParam
        {
            /// <summary>
            /// Changed tasks, keyed by string.
            /// </summary>
            public Dictionary<string, LJTaskInfo> TaskChanges;
        }

        // Query
        public class QPTaskDailyInfo : LJDtQueryParam
        {
        }

        // QueryRes
        public class OPTaskDailyInfoRes : LJDtOperationParam
        {
            public LJNetResTaskDailyInfo Res;
        }

        // Change
        public class OPTaskDailyReward : LJDtOperationParam
        {
            public int TaskId;
        }

        // ChangeRes
        public class OPTaskDailyRewardRes : LJDtOperationParam
        {
            public LJNetResTaskDailyReward Res;
        }

        // ChangeNotice
        public class OPTaskDailyCompleteNotice : LJDtOperationParam
        {
        }

        public class OPTaskDailyMonitorRes : LJDtOperationParam
        {
            public Dictionary<string, LJTaskInfo> TaskChanges;
        }





        // OPTaskRate
        public class OPTaskRate : LJDtOperationParam
        {
        }

        #endregion

        /// <summary>
        /// Marks each incomplete daily task whose config event type is RewardVideo as complete but
        /// not yet awarded; tasks already complete keep their award state. Tasks with no
        /// LJDtTaskDailyTab in the config are skipped. Example: a RewardVideo task with IsComplete
        /// false and IsAward true ends with IsComplete true and IsAward false. Nothing is sent to
        /// the server here, and no notice flag changes.
        /// </summary>
        public void UpdateUnityAdsQuest()
        {
            LJDtTaskDailyCfg dailyCfg = LJUIUtils.Instance.GetTaskDailyCfg();
            foreach (var item in TaskDailyInfos)
            {
                var tab = dailyCfg.GetTab(item.TaskId) as LJDtTaskDailyTab;
                if (tab == null) continue;

                if (tab.EventType == (int)LJTaskEventTypeEnum.RewardVideo && item.IsComplete == false)
                {
                    item.IsComplete = true;
                    item.IsAward = false;
                }
            }
        }
    }
}
