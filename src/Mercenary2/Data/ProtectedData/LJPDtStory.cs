/*
 * Implements story data with two parts. PartAll answers QPAll and story change operations locally,
 * without a network request. A story id shows the story UI panel and notifies change listeners
 * with an OPStoryNotice, while id -1 hides the panel. PartStoryQuery sends a story-finish request
 * for QPStory, and when the QPStoryRes result arrives it stores the finished story id in
 * curFinishStoryId. The interface methods forward to the base implementations, and SetNetManager
 * must run before a QPStory query.
 */
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using UnityEngine;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtStory : LJDtStory, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// QPAll and both story operations go to PartAll; the story-finish query and its result go
        /// to PartStoryQuery.
        /// </summary>
        public LJPDtStory()
        {
            var partAll = new PartAll(this);
            parts[typeof(QPAll)] = partAll;
            parts[typeof(OPStory)] = partAll;
            parts[typeof(OPStoryNotice)] = partAll;

            var partStoryQuery = new PartStoryQuery(this);
            parts[typeof(QPStory)] = partStoryQuery;
            parts[typeof(QPStoryRes)] = partStoryQuery;
        }

        #region LJPDtNet

        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        #endregion

        #region LJIProtectedData

        public void Query(System.Collections.Generic.List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            SetQueryResultImp(operationParams);
        }

        public void Change(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            ChangeImp(operationParams);
        }

        public void SetChangeResult(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            DelChangeHandlerImp(handler);
        }
        #endregion
        protected class PartAll : Part
        {
            public PartAll(LJData data) : base(data)
            {
            }

            /// <summary>
            /// Completes the query at once, without sending any request.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                SetQueryResultImp(null);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                OnSetQueryResult();
            }

            /// <summary>
            /// Changes are applied locally, so the result step runs straight away with the same
            /// param.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                SetChangeResultImp(param);
            }

            /// <summary>
            /// For OPStory, id -1 hides the story panel and returns before OnSetChangeResult, so
            /// listeners hear nothing. Any other id shows the panel and notifies listeners with an
            /// OPStoryNotice carrying that id; for example, id 12 sends one notice with id 12.
            /// Params other than OPStory and QPStoryRes lead to OnSetChangeResult with an empty
            /// list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var dps = new System.Collections.Generic.List<LJDtOperationParam>();
                if (param is OPStory)
                {
                    var story = param as OPStory;
                    var opNotice = new OPStoryNotice();
                    if (story.id == -1)
                    {
                        HideStoryPanel();
                        return;
                    }
                    ShowStoryPanel();
                    opNotice.id = story.id;
                    dps.Add(opNotice);
                }
                else if (param is QPStoryRes)
                {
                    OnSetQueryResult();
                }

                OnSetChangeResult(dps);
            }

            private void ShowStoryPanel()
            {
                var arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIStory, arg));
            }


            private void HideStoryPanel()
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI,
                    new LJMsgUIHide(LJUIGlobal.IdUIStory));

            }

        }

        protected class PartStoryQuery : Part
        {
            public PartStoryQuery(LJData data) : base(data)
            {
            }

            /// <summary>
            /// Sends a story-finish request carrying the story id, with fReConnect set to -1f on
            /// every such request.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                var netLJData = ((LJPDtStory) data);
                if (param is QPStory)
                {
                    var qp = param as QPStory;
                    var req = new LJNetReqStoryFinish();
                    req.StoryId = qp.storyId;
                    req.fReConnect = -1f;
                    netLJData.netMgr.SendRequest(req);
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            /// <summary>
            /// Stores the finished story id from the response. OnSetQueryResult is called for any
            /// param, matched or not.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var netLJData = ((LJPDtStory) data);
                if (param is QPStoryRes)
                {
                    var res = param as QPStoryRes;
                    netLJData.curFinishStoryId = res.Res.StoryId;

                }
                OnSetQueryResult();
            }

            /// <summary>
            /// Only logs for QPStoryRes and never calls OnSetChangeResult, so this part notifies no
            /// change listeners.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                if (param is QPStoryRes)
                {
                    Debug.Log("SetChangeResultImp");
                }
            }
        }
    }
}
