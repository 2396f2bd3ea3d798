/*
 * Backs tutorial guide data with two handlers chosen by parameter type. PartAll takes QPAll,
 * OPGuide and OPGuideNotice: queries complete at once, and an OPGuide change shows or hides the
 * guide panel through UI messages and reports an OPGuideNotice with the same id. PartQueryGuied
 * takes QPGuide, which sends the finished list to the server through netMgr, and QPGuideRes, whose
 * response is stored in curFinishGuide. SetNetManager must be called before any QPGuide query.
 */
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtGuide : LJDtGuide, LJIPDtNet, LJIProtectedData
    {
        public LJPDtGuide()
        {
            PartAll allPart = new PartAll(this);
            parts[typeof (QPAll)] = allPart;
            // One PartAll instance serves all three types, and one PartQueryGuied serves both
            // guide query types.
            parts[typeof (OPGuide)] = allPart;
            parts[typeof (OPGuideNotice)] = allPart;

            PartQueryGuied queryPart = new PartQueryGuied(this);
            parts[typeof (QPGuideRes)] =queryPart;
            parts[typeof (QPGuide)] = queryPart;
        }

        /// <summary>
        /// PartQueryGuied.QueryImp sends through this manager, so a QPGuide query before this call
        /// throws NullReferenceException.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        #region Interface LJIProtectedData

        /// <summary>
        /// Each interface method hides the base version with new and forwards to its Imp
        /// counterpart.
        /// </summary>
        public new void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public new void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public new void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public new void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public new void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public new void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        #endregion

        #region Nested classes

        protected class PartAll : Part
        {
            public PartAll(LJData data)
                : base(data)
            {}

            #region Operations

            protected override void QueryImp(LJDtQueryParam param)
            {
                // No server round trip; the query completes at once with no result parameter.
                this.SetQueryResultImp(null);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                this.OnSetQueryResult();
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Changes are applied locally, so each change goes straight to the result step.
                SetChangeResultImp(param);
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {

                List<LJDtOperationParam> opParams = new List<LJDtOperationParam>();
                // Any parameter other than OPGuide, including OPGuideNotice, skips this block and
                // reports an empty list.
                if (param is LJDtGuide.OPGuide)
                {
                    LJDtGuide.OPGuide reqParam = param as LJDtGuide.OPGuide;
                    LJDtGuide.OPGuideNotice opGuKey = new OPGuideNotice();

                    // A guideId of -1 closes the panel and returns without OnSetChangeResult, so
                    // listeners get no change notice.
                    if (reqParam.guideId == -1)
                    {
                        this.HideGuidePanel();
                        return;
                    }
                    else
                    {
                        this.ShowGuidePanel();
                    }
                    // For example, OPGuide with guideId 5 shows the panel, then reports an
                    // OPGuideNotice with guideId 5.
                    opGuKey.guideId = reqParam.guideId;
                    opParams.Add(opGuKey);
                }
                this.OnSetChangeResult(opParams);
            }

            private void ShowGuidePanel()
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                // IdUIGuide is the tutorial panel. It is shown non-modal, and the UI does not close
                // it on its own.
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIShow(UI.LJUIGlobal.IdUIGuide, arg));
            }

            private void HideGuidePanel()
            {
                LJGame.Instance.SendMessage(
                    this,
                    MsgTarget.UI,
                    new LJMsgUIHide(UI.LJUIGlobal.IdUIGuide));
            }

            #endregion
        }

        /// <summary>
        /// 查询已经完成的新手引导（进游戏时使用）
        /// </summary>
        protected class PartQueryGuied : Part
        {
            public PartQueryGuied(LJData data)
                : base(data)
            { }

            #region Operations

            protected override void QueryImp(LJDtQueryParam param)
            {
                var pdt = data as LJPDtGuide;
                // Only QPGuide sends a request; other types return without a result.
                if (param is LJDtGuide.QPGuide)
                {
                    LJDtGuide.QPGuide reqParam = param as LJDtGuide.QPGuide;

                    // 向服务器上传已经完成新手引导的id列表  
                    LJNetReqGuideFinish reqGuideFinish = new LJNetReqGuideFinish();
                    reqGuideFinish.GuideIds = reqParam.guideStr;
                    // QueryImp itself reports no result; SetQueryResultImp handles the QPGuideRes
                    // that carries the finished list.
                    pdt.netMgr.SendRequest(reqGuideFinish);
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
             
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var pdt = data as LJPDtGuide;
                if (param is LJDtGuide.QPGuideRes)
                {
                    LJDtGuide.QPGuideRes reqParam = param as LJDtGuide.QPGuideRes;
                    // Res must be non-null; the server's id string replaces curFinishGuide whole.
                    pdt.curFinishGuide = reqParam.Res.GuideIds;
                }

                // Completion is reported for any parameter, even one that is not a QPGuideRes.
                OnSetQueryResult();
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {

            }

            #endregion
        }

        #endregion
    }
}
