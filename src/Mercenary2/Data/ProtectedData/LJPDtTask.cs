/*
 * Keeps the client's main and daily task lists and their notice flags in step with the server. The
 * constructor routes each protocol param type to PartMain or PartDaily. Each part sends its info
 * and reward requests through the netMgr that SetNetManager stores. Info replies refill a list in
 * place; reward replies replace, remove or mark the claimed task; and monitor pushes are merged by
 * TaskId through ApplyChanges. After every update the part recomputes its notice flag from the
 * whole list with HasUnclaimed, and change results reach handlers as a list that may carry an
 * extra complete notice.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Main and daily tasks, one part each. Task changes pushed to the data (monitor results)
    /// update the cached task and set the notice flag when a task becomes complete.
    /// </summary>
    public class LJPDtTask : LJDtTask, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Each part takes five types: a query, its info reply, a reward request, the reward reply
        /// and a monitor push. Each type maps to exactly one part.
        /// </summary>
        public LJPDtTask()
        {
            Part partMain = new PartMain(this);
            parts[typeof(QPTaskMainInfo)] = partMain;
            parts[typeof(OPTaskMainInfoRes)] = partMain;
            parts[typeof(OPTaskMainReward)] = partMain;
            parts[typeof(OPTaskMainRewardRes)] = partMain;
            parts[typeof(OPTaskMainMonitorRes)] = partMain;

            Part partDaily = new PartDaily(this);
            parts[typeof(QPTaskDailyInfo)] = partDaily;
            parts[typeof(OPTaskDailyInfoRes)] = partDaily;
            parts[typeof(OPTaskDailyReward)] = partDaily;
            parts[typeof(OPTaskDailyRewardRes)] = partDaily;
            parts[typeof(OPTaskDailyMonitorRes)] = partDaily;
        }

        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// Like the other interface methods, Query passes the list unchanged to the base method of
        /// the same name with Imp added.
        /// </summary>
        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        /// <summary>
        /// Replaces the list's content; a null list from the server empties it.
        /// </summary>
        protected static void Fill(List<LJTaskInfo> target, List<LJTaskInfo> source)
        {
            // Clearing in place keeps the same list object in TaskMainInfos or TaskDailyInfos, so
            // any code holding that reference sees the new content.
            target.Clear();
            if (source != null)
            {
                target.AddRange(source);
            }
        }

        /// <summary>
        /// Applies pushed task changes; returns true if a task became complete and is not yet
        /// claimed.
        /// </summary>
        protected static bool ApplyChanges(List<LJTaskInfo> target, Dictionary<string, LJTaskInfo> changes)
        {
            bool completed = false;
            // A null push returns false without touching the list.
            if (changes == null)
            {
                return false;
            }
            // The dictionary keys are not used. Each change is matched to the list by TaskId, and
            // FindIndex takes the first match if ids repeat.
            foreach (LJTaskInfo change in changes.Values)
            {
                int index = target.FindIndex(x => x.TaskId == change.TaskId);
                if (index >= 0)
                {
                    // Only a step from not complete to complete, not yet awarded, counts. Example:
                    // the list has task 7 incomplete and the change for 7 is complete with IsAward
                    // false, so completed becomes true and the entry is replaced. Had task 7
                    // already been complete, it would be replaced without setting the flag.
                    if (change.IsComplete && !target[index].IsComplete && !change.IsAward)
                    {
                        completed = true;
                    }
                    target[index] = change;
                }
                else
                {
                    target.Add(change);
                    // An unknown task is appended. The |= keeps a true found earlier in the loop,
                    // and a new task 9 that is complete and unclaimed also raises the flag.
                    completed |= change.IsComplete && !change.IsAward;
                }
            }
            return completed;
        }

        /// <summary>
        /// True if any task is complete but not awarded; an empty list gives false.
        /// </summary>
        protected static bool HasUnclaimed(List<LJTaskInfo> tasks)
        {
            return tasks.Exists(x => x.IsComplete && !x.IsAward);
        }

        protected class PartMain : Part
        {
            public PartMain(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is QPTaskMainInfo)
                {
                    // Nothing is stored yet; the list is filled when an OPTaskMainInfoRes reaches
                    // SetQueryResultImp.
                    p.netMgr.SendRequest(new LJNetReqTaskMainInfo());
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is OPTaskMainInfoRes)
                {
                    Fill(p.TaskMainInfos, ((OPTaskMainInfoRes)param).Res.TaskInfos);
                    // The flag is recomputed from the whole refilled list before the query is
                    // reported done.
                    p.IsMainTaskNotice = HasUnclaimed(p.TaskMainInfos);
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is OPTaskMainReward)
                {
                    LJNetReqTaskMainReward req = new LJNetReqTaskMainReward();
                    req.TaskId = ((OPTaskMainReward)param).TaskId;
                    // Nothing changes locally here; the list changes only when OPTaskMainRewardRes
                    // comes back.
                    p.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// A claimed main task is replaced by the server's new task list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                // One list per call. It ends with zero, one or two entries, and OnSetChangeResult
                // runs even when the list is empty.
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPTaskMainRewardRes)
                {
                    OPTaskMainRewardRes op = (OPTaskMainRewardRes)param;
                    // A reply with a TaskList replaces the whole list. Without one, only entries
                    // with the claimed TaskId are removed.
                    if (op.Res.TaskList != null)
                    {
                        Fill(p.TaskMainInfos, op.Res.TaskList);
                    }
                    else
                    {
                        p.TaskMainInfos.RemoveAll(x => x.TaskId == op.Res.TaskId);
                    }
                    p.IsMainTaskNotice = HasUnclaimed(p.TaskMainInfos);
                    opList.Add(param);
                }
                if (param is OPTaskMainMonitorRes)
                {
                    if (ApplyChanges(p.TaskMainInfos, ((OPTaskMainMonitorRes)param).TaskChanges))
                    {
                        // The complete notice goes in before the monitor param, so handlers meet
                        // it first in list order.
                        opList.Add(new OPTaskMainCompleteNotice());
                    }
                    // The flag is recomputed even when ApplyChanges returns false, because a
                    // change can also clear a pending task, for example one now marked awarded.
                    p.IsMainTaskNotice = HasUnclaimed(p.TaskMainInfos);
                    opList.Add(param);
                }
                this.OnSetChangeResult(opList);
            }
        }

        protected class PartDaily : Part
        {
            public PartDaily(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is QPTaskDailyInfo)
                {
                    // The reply is handled as OPTaskDailyInfoRes in SetQueryResultImp below.
                    p.netMgr.SendRequest(new LJNetReqTaskDailyInfo());
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is OPTaskDailyInfoRes)
                {
                    Fill(p.TaskDailyInfos, ((OPTaskDailyInfoRes)param).Res.TaskInfos);
                    p.IsDailyTaskNotice = HasUnclaimed(p.TaskDailyInfos);
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                if (param is OPTaskDailyReward)
                {
                    LJNetReqTaskDailyReward req = new LJNetReqTaskDailyReward();
                    req.TaskId = ((OPTaskDailyReward)param).TaskId;
                    p.netMgr.SendRequest(req);
                }
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                LJPDtTask p = (LJPDtTask)this.data;
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                if (param is OPTaskDailyRewardRes)
                {
                    // Unlike the main part, a claimed daily task stays in the list and is marked
                    // awarded in place. If GetTaskByID returns null, nothing is marked, but the
                    // flag is still recomputed and the param forwarded.
                    LJTaskInfo task = p.GetTaskByID(((OPTaskDailyRewardRes)param).Res.TaskId);
                    if (task != null)
                    {
                        task.IsAward = true;
                    }
                    p.IsDailyTaskNotice = HasUnclaimed(p.TaskDailyInfos);
                    opList.Add(param);
                }
                if (param is OPTaskDailyMonitorRes)
                {
                    if (ApplyChanges(p.TaskDailyInfos, ((OPTaskDailyMonitorRes)param).TaskChanges))
                    {
                        // As in the main part, the notice comes before the monitor param in the
                        // list.
                        opList.Add(new OPTaskDailyCompleteNotice());
                    }
                    p.IsDailyTaskNotice = HasUnclaimed(p.TaskDailyInfos);
                    opList.Add(param);
                }
                this.OnSetChangeResult(opList);
            }
        }
    }
}
