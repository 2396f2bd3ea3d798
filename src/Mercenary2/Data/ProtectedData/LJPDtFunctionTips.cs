/*
 * Handles function tips entirely on the client: no parameter ever reaches the network. A query
 * reports a result at once, and a Change with OPFunctionTips shows the function-tips UI panel and
 * then passes a new OPFunctionTipsNotice with the same keyword and type to the change handlers.
 * Both steps finish within the call that starts them.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtFunctionTips : LJDtFunctionTips, LJIProtectedData
    {
        /// <summary>
        /// QPAll and both tip parameter types share one PartAll instance.
        /// </summary>
        public LJPDtFunctionTips()
        {
            // ALL part.
            Part partAll = new PartAll(this);
            this.parts[typeof(QPAll)] = partAll;
            this.parts[typeof(OPFunctionTips)] = partAll;
            this.parts[typeof(OPFunctionTipsNotice)] = partAll;
        }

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

        protected class PartAll : Part
        {
            public PartAll(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// Completes at once with a null parameter, which SetQueryResultImp ignores before
            /// notifying.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                this.SetQueryResultImp(null);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                this.OnSetQueryResult();
            }

            /// <summary>
            /// Change goes straight to the result step, so handlers are notified within the same
            /// call.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                this.SetChangeResultImp(param);
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Any parameter other than OPFunctionTips leaves the list empty, and handlers are
                // still notified with it.
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();


                if (param is OPFunctionTips)
                {
                    OPFunctionTips op = param as OPFunctionTips;
                    OPFunctionTipsNotice nOP = new OPFunctionTipsNotice();
                    // The show message is sent before the notice reaches the handlers.
                    ShowPanel();

                    nOP.keyWord = op.keyWord;
                    nOP.type = op.type;

                    opList.Add(nOP);
                }

                this.OnSetChangeResult(opList);
            }

            private void ShowPanel()
            {
                // The panel is shown with IsModel off and IsCloseAuto on.
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIfunctionTips, arg));
            }

            private void HidePanel()
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIfunctionTips));
            }
        }
    }
}
