/*
 * A framework for data objects whose content is split into parts, each reached through the runtime
 * type of the parameter that addresses it. A caller's query list is recorded as a waiting query,
 * and then each parameter is routed to its part. A part moves through None, Querying and Queried,
 * and when its result is set it reports back, so the handler of any waiting query whose parameters
 * are all answered is called. Changes and change results are routed the same way, and change
 * results reach subscribers through one multicast handler. LJDtConfig builds on this to load a
 * tab-separated text resource into rows keyed by each row's Key.
 */
using System.Collections.Generic;
using System.Linq;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Entity.Config;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 数据抽象基类，定义数据类型或数据格式，封装对数据的操作。
    /// </summary>
    public abstract class LJData
    {
        #region Op

        /// <summary>
        /// 查询全部数据（数据准备用）
        /// </summary>
        public class QPAll : LJDtQueryParam
        {
        }
        #endregion

        #region Tool
        /// <summary>
        /// 数据部分基类
        /// </summary>
        protected abstract class Part
        {
            protected LJData data = null;
            #region Query
            /// <summary>
            /// lastQueryTime and QueryInterval are in LJTime.RealTime units and decide when a
            /// Querying part counts as stale and may send again; the constructor sets the interval
            /// to 5.
            /// </summary>
            public float lastQueryTime { get; set; }
            public float QueryInterval { get; set; }
            protected abstract void QueryImp(LJDtQueryParam param);
            #endregion
            protected abstract void SetQueryResultImp(LJDtOperationParam param);
            #region Change
            protected abstract void ChangeImp(LJDtOperationParam param);
            #endregion
            protected abstract void SetChangeResultImp(LJDtOperationParam param);

            public Part(LJData data)
            {
                this.data = data;
                this.QueryInterval = 5f;
            }

            /// <summary>
            /// Starts at None, the enum's zero value.
            /// </summary>
            public StateEnum state { get; set; }
            #region Query

            /// <summary>
            /// The checks run in sequence, so one call can pass through several states. A Queried
            /// part given Refresh drops to None and sends again. A Querying part sends again only
            /// if a reconnect happened after its last send or more than QueryInterval has passed;
            /// otherwise the call returns and the caller waits for the pending reply. Example: sent
            /// at 10.0 with an interval of 5, a call at 12 returns, while a call at 15.5 sends
            /// again.
            /// </summary>
            public void Query(LJDtQueryParam param)
            {
                if (state == StateEnum.Queried)
                {
                    if (param.Refresh)
                    {
                        state = StateEnum.None;
                    }
                }
                if (state == StateEnum.Querying)
                {
                    if (this.lastQueryTime < LJUIDataRelogin.Instance.lastReConnectTime || LJTime.RealTime > this.lastQueryTime + QueryInterval)
                    {
                        state = StateEnum.None;
                    }
                    else return;
                }
                if (state == StateEnum.None)
                {
                    this.lastQueryTime = LJTime.RealTime;
                    state = StateEnum.Querying;
                    this.QueryImp(param);
                }
                // A part that already holds its data answers at once by notifying the owner, so a
                // new waiting query for it completes without a request.
                if(state == StateEnum.Queried)
                {
                    data.OnDataQueried(this);
                }
            }
            #endregion
            /// <summary>
            /// Results are accepted while the part is None or Querying; the Imp must call
            /// OnSetQueryResult to move the part to Queried.
            /// </summary>
            public void SetQueryResult(LJDtOperationParam param)
            {
                // 防止重复提交数据。
                if (state == StateEnum.Queried)
                {
                    return;
                }

                SetQueryResultImp(param);
            }

            /// <summary>
            /// Subclasses call this after storing the result; the state is set before the owner is
            /// notified, so handlers see a ready part.
            /// </summary>
            protected void OnSetQueryResult()
            {
                state = StateEnum.Queried;
                data.OnDataQueried(this);
            }
            #region Change
            /// <summary>
            /// Changes are dropped until the part has been queried; the comparison relies on the
            /// numeric order None &lt; Querying &lt; Queried.
            /// </summary>
            public void Change(LJDtOperationParam param)
            {
                if (state < StateEnum.Queried)
                {
                    return;
                }

                ChangeImp(param);
            }
            #endregion
            /// <summary>
            /// Like Change, only a Queried part accepts change results.
            /// </summary>
            public void SetChangeResult(LJDtOperationParam param)
            {
                if (state != StateEnum.Queried)
                {
                    return;
                }

                SetChangeResultImp(param);
            }

            /// <summary>
            /// Subclasses call this to broadcast a change; the owner's multicast handler receives
            /// the owner and the list.
            /// </summary>
            protected void OnSetChangeResult(List<LJDtOperationParam> changeParams)
            {
                if (data.changeHandler != null)
                {
                    data.changeHandler(data, changeParams);
                }
            }

            /// <summary>
            /// 数据部分状态码定义
            /// </summary>
            public enum StateEnum : byte
            {
                /// <summary>
                /// 未提交查询请求
                /// </summary>
                None = 0,
                /// <summary>
                /// 已提交查询请求，但未返回数据
                /// </summary>
                Querying = 1,
                /// <summary>
                /// 已得到数据，数据准备完成
                /// </summary>
                Queried = 2,
            }
        }
        #region BlankPart
        /// <summary>
        /// A part whose steps all do nothing; a query routed to it stays Querying, because nothing
        /// calls OnSetQueryResult.
        /// </summary>
        protected class PartBlank : Part
        {
            public PartBlank(LJData data): base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }
        #endregion
        /// <summary>
        /// One caller's pending request: the parameters not yet answered, and the handler to call
        /// when that list is empty.
        /// </summary>
        protected class WaitingQuery
        {
            public List<LJDtQueryParam> Params { get; set; }
            public DataQueryHandler Handler { get; set; }
        }
        #endregion
        /// <summary>
        /// Maps a parameter's exact runtime type to the part that handles it. Several types may
        /// share one part, and parameters of unmapped types are skipped.
        /// </summary>
        protected Dictionary<System.Type, Part> parts = null;
        protected List<WaitingQuery> waitingQueries = null;
        private DataChangeHandler changeHandler = null;
        public LJData()
        {
            this.parts = new Dictionary<System.Type, Part>();
            this.waitingQueries = new List<WaitingQuery>();
        }

        public LJNetManager netMgr = null;

        #region Query

        /// <summary>
        /// The waiting query is registered before any part runs, so a part that completes during
        /// the call still finds it. Params is a copy, so later removals leave the caller's list
        /// alone. A parameter with no mapped part is never removed, and an empty list is never
        /// matched, so in either case the handler is never called.
        /// </summary>
        protected void QueryImp(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            WaitingQuery pWaitingQuery = new WaitingQuery();
            pWaitingQuery.Params = new List<LJDtQueryParam>(queryParams);
            pWaitingQuery.Handler = queryHandler;
            this.waitingQueries.Add(pWaitingQuery);
            foreach (LJDtQueryParam param in queryParams)
            {
                Part part;
                if (parts.TryGetValue(param.GetType(), out part))
                {
                    part.Query(param);
                }
            }
        }
        #endregion
        protected void SetQueryResultImp(List<LJDtOperationParam> operationParams)
        {
            foreach (LJDtOperationParam param in operationParams)
            {
                Part part;
                if (parts.TryGetValue(param.GetType(), out part))
                {
                    part.SetQueryResult(param);
                }
            }
        }

        /// <summary>
        /// For each waiting query, this removes one parameter that maps to the finished part.
        /// Queries left with no parameters are dropped and their handlers collected, then called
        /// after the scan, so a handler that starts a new query does not change the list being
        /// walked. The backward loops keep indices valid across RemoveAt, and handlers run
        /// newest-first. Example: with waiting queries [A,B] and [B], finishing B empties the
        /// second query and runs its handler, while the first keeps [A].
        /// </summary>
        private void OnDataQueried(Part part)
        {
            List<DataQueryHandler> handlers = new List<DataQueryHandler>();
            for (int i = waitingQueries.Count - 1; i >= 0; i--)
            {
                WaitingQuery pWaitingQuery = waitingQueries[i];
                int pi = -1;
                for (int j = pWaitingQuery.Params.Count - 1; j >= 0; j--)
                {
                    Part temPart;
                    parts.TryGetValue(pWaitingQuery.Params[j].GetType(), out temPart);
                    if(temPart == part)
                    {
                        pi = j;
                        break;
                    }
                }
                if (pi < 0)
                {
                    continue;
                }
                pWaitingQuery.Params.RemoveAt(pi);
                if (pWaitingQuery.Params.Count < 1)
                {
                    if (pWaitingQuery.Handler != null)
                    {
                        handlers.Add(pWaitingQuery.Handler);
                    }
                    waitingQueries.RemoveAt(i);
                }
            }
            foreach (DataQueryHandler handler in handlers)
            {
                if (handler != null)
                {
                    handler(this);
                }
            }
        }
        /// <summary>
        /// Matches parameters the same way as OnDataQueried, but drops emptied waiting queries
        /// without calling their handlers.
        /// </summary>
        protected void ClearHandler(Part part)
        {
            for (int i = waitingQueries.Count - 1; i >= 0; i--)
            {
                WaitingQuery pWaitingQuery = waitingQueries[i];
                int pi = -1;
                for (int j = pWaitingQuery.Params.Count - 1; j >= 0; j--)
                {
                    Part temPart;
                    parts.TryGetValue(pWaitingQuery.Params[j].GetType(), out temPart);
                    if (temPart == part)
                    {
                        pi = j;
                        break;
                    }
                }
                if (pi < 0)
                {
                    continue;
                }
                pWaitingQuery.Params.RemoveAt(pi);
                if (pWaitingQuery.Params.Count < 1)
                {
                    waitingQueries.RemoveAt(i);
                }
            }
        }
        #region Change
        /// <summary>
        /// Routes each parameter to its part; unmapped types are ignored.
        /// </summary>
        protected void ChangeImp(List<LJDtOperationParam> operationParams)
        {
            foreach (LJDtOperationParam param in operationParams)
            {
                Part part;
                if(parts.TryGetValue(param.GetType(), out part))
                {
                    part.Change(param);
                }
            }
        }
        #endregion
        protected void SetChangeResultImp(List<LJDtOperationParam> operationParams)
        {
            foreach (LJDtOperationParam param in operationParams)
            {
                Part part;
                if(parts.TryGetValue(param.GetType(), out part))
                {
                    part.SetChangeResult(param);
                }
            }
        }

        #region Change Notify Management
        /// <summary>
        /// A multicast add: a handler added twice is called twice and needs two removals.
        /// </summary>
        protected void AddChangeHandlerImp(DataChangeHandler handler)
        {
            changeHandler += handler;
        }
        protected void DelChangeHandlerImp(DataChangeHandler handler)
        {
            changeHandler -= handler;
        }
        #endregion
    }

    /// <summary>
    /// 配置数据
    /// </summary>
    public abstract class LJDtConfig : LJData
    {
        /// <summary>
        /// Rows keyed by LJDtConfigTab.Key.
        /// </summary>
        protected Dictionary<int, LJDtConfigTab> tabs = null;

        protected int resId = 0;
        
        public LJDtConfig()
        {
            this.tabs = new Dictionary<int, LJDtConfigTab>();
            
            // Only QPAll is routed, so any query loads the whole table.
            this.parts[typeof(QPAll)] = new PartAll(this);
        }

        /// <summary>
        /// 根据主键查找配置表中的配置条目
        /// </summary>
        /// <param name="key">主键</param>
        /// <returns>对应主键的条目</returns>
        public LJDtConfigTab GetTab(int key)
        {
            LJDtConfigTab tab;
            if (this.tabs.TryGetValue(key, out tab))
            {
                return tab;
            }

            return null;
        }
        /// <summary>
        /// 把配置条目加入表中
        /// </summary>
        /// <param name="tab">配置条目项</param>
        /// <returns>成功true or 冲突false</returns>
        protected bool AddTab(LJDtConfigTab tab)
        {
            // The first row with a key wins; a later row with the same key is rejected and the
            // existing one is kept.
            if (this.tabs.ContainsKey(tab.Key))
            {
                return false;
            }

            this.tabs[tab.Key] = tab;
            return true;
        }

        public int GetTabCount()
        {
            return this.tabs.Count;
        }
        public List<int> GetTabKeys()
        {
            // ToList makes a separate list, so callers may change it without touching the table.
            return this.tabs.Keys.ToList();
        }

        /// <summary>
        /// ReadTitleInfos gets the header cells and returns false to stop loading; ReadInstance
        /// then maps each row's cells; ReleaseTitleInfos drops the header state after the last row.
        /// </summary>
        protected abstract bool ReadTitleInfos(string[] titleNames);
        protected abstract void ReleaseTitleInfos();
        
        protected abstract LJDtConfigTab ReadInstance(string[] segments);

        #region Op

        /// <summary>
        /// Carries the raw text of the loaded resource to SetQueryResult.
        /// </summary>
        protected class OPSetResult : LJDtOperationParam
        {
            public string Content { get; set; }
        }

        protected class PartAll : Part
        {
            public PartAll(LJDtConfig data): base(data)
            {
            }

            protected LJEntityConfig entity = null;
            /// <summary>
            /// Each call starts a new load. The callback captures its own entity, so an earlier
            /// load finishing does not clear a newer one.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJEntityConfig loading = new LJEntityConfig();
                this.entity = loading;
                loading.Load((data as LJDtConfig).resId, () => OnEntityLoaded(loading), false);
            }

            /// <summary>
            /// The text is parsed through SetQueryResult, so a part that is already Queried ignores
            /// this load; the entity is unloaded either way.
            /// </summary>
            protected void OnEntityLoaded(LJEntityConfig loaded)
            {
                string content = loaded.GetText();

                OPSetResult pr = new OPSetResult();
                pr.Content = content;
                this.SetQueryResult(pr);

                loaded.Unload();
                // Clears the field only if no newer load has replaced it.
                if (this.entity == loaded)
                {
                    this.entity = null;
                }
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OPSetResult pr = param as OPSetResult;
                if (pr == null)
                {
                    return;
                }

                LJDtConfig dataConfig = data as LJDtConfig;
                // Empty content returns without OnSetQueryResult, so the part keeps its state and
                // waiting queries stay unanswered until a later send.
                if (string.IsNullOrEmpty(pr.Content))
                {
                    return;
                }

                using (System.IO.StringReader reader = new System.IO.StringReader(pr.Content))
                {
                    // The first line is skipped and the second holds the tab-separated column
                    // names, so the content needs at least two lines.
                    reader.ReadLine();
                    string line = reader.ReadLine();
                    // A rejected header returns before ReleaseTitleInfos and OnSetQueryResult,
                    // which leaves the part unanswered.
                    if (!dataConfig.ReadTitleInfos(line.Split('\t')))
                    {
                        return;
                    }
                    while ((line = reader.ReadLine()) != null)
                    {
                        LJDtConfigTab tab = null;
                        // A row that fails to parse is rethrown as a plain Exception holding the
                        // original's text; this ends loading with the part unanswered.
                        try{
                            tab = dataConfig.ReadInstance(line.Split('\t'));
                        }catch(System.Exception e){
                            throw new System.Exception(e.ToString());
                        }

                        // AddTab inserts as part of the condition; rows that are null, or whose
                        // key is already present, are dropped silently.
                        if (tab == null)
                        {
                        }
                        else if (!dataConfig.AddTab(tab))
                        {
                        }
                    }

                    dataConfig.ReleaseTitleInfos();
                }

                OnSetQueryResult();
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            /// <summary>
            /// On a config, a change result broadcasts an empty change list; ChangeImp does
            /// nothing.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                OnSetChangeResult(new List<LJDtOperationParam>());
            }
        }
        #endregion
    }
}
