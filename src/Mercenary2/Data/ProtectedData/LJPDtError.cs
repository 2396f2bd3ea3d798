/*
 * Turns error operations into an on-screen dialog and a notice for listeners, without any server
 * round trip. An OPError passed to Change is handled by PartError, registered for both error
 * types, which builds the dialog text from the string table and then feeds an OPErrorNotice copy
 * of the error into SetChangeResult. Change handlers therefore see the notice only after the
 * dialog has been opened. Queries are answered locally.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Local error data: nothing to query, so its part starts Queried and every OPError is shown
    /// at once.
    /// </summary>
    public class LJPDtError : LJDtError, LJIProtectedData
    {
        public LJPDtError()
        {
            // One part object serves both parameter types, so an OPErrorNotice change result
            // reaches the same SetChangeResultImp that filters notices.
            PartError partError = new PartError(this);
            partError.state = Part.StateEnum.Queried;
            parts[typeof(OPError)] = partError;
            parts[typeof(OPErrorNotice)] = partError;
        }

        #region LJIProtectedData

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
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

        protected class PartError : Part
        {
            public PartError(LJData data)
                : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                // Reports the query as answered immediately; no request is sent.
                OnSetQueryResult();
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
            }

            /// <summary>
            /// Releases the input overlay, shows the error text, then tells the change handlers.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                OPError op = param as OPError;
                if (op == null)
                {
                    // Parameters that are not OPError, including an OPErrorNotice sent as a
                    // change, are dropped with no dialog and no notice.
                    return;
                }

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                // The key is "E_S" followed by the id, so ErrorId 12 looks up "E_S12"; op.param is
                // appended directly with no separator.
                string text = LJUIUtils.Instance.GetString("E_S" + op.ErrorId);
                if (!string.IsNullOrEmpty(op.param))
                {
                    text += op.param;
                }
                // An OK-style dialog with a single Yes label, an empty second label and no
                // callback, so closing it triggers nothing further.
                LJUIUtils.Instance.ShowUIDialog(text, LJUIUtils.Instance.GetString("Yes"), string.Empty, DialogStyle.OK, null);

                SetChangeResult(new OPErrorNotice { ErrorId = op.ErrorId, ErrorType = op.ErrorType, param = op.param });
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Anything other than an OPErrorNotice yields an empty list, yet OnSetChangeResult
                // still runs with it.
                List<LJDtOperationParam> notices = new List<LJDtOperationParam>();
                if (param is OPErrorNotice)
                {
                    notices.Add(param);
                }
                OnSetChangeResult(notices);
            }
        }
    }
}
