/*
 * Implements the platform-switch data, which keeps no state of its own; a single part handles
 * every parameter type. The base query is answered locally by posting its result through the
 * message system. The three changes (get a code, query an account, switch with a code) each send a
 * network request. Every change result is passed to change listeners unchanged, so the listeners
 * read the responses inside them. SetNetManager must be called before a change is made.
 */
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;


namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtSwitchPlatform : LJDtSwitchPlatform, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// All eight param types map to the same part.
        /// </summary>
        public LJPDtSwitchPlatform()
        {
            var partSwitchPlatform = new PartSwitchPlatform(this);
            parts[typeof(QPBase)] = partSwitchPlatform;
            parts[typeof(OPBaseRes)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatformGetCode)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatformGetCodeRes)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatform)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatformRes)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatformQuery)] = partSwitchPlatform;
            parts[typeof(OPSwitchPlatformQueryRes)] = partSwitchPlatform;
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

        protected class PartSwitchPlatform : Part
        {
            public PartSwitchPlatform(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// Instead of sending a network request, posts an OPBaseRes as a set-query-result
            /// message addressed to this data's id; SetQueryResultImp ends the query when that
            /// OPBaseRes arrives.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                var dtSwitchPlatform = (LJPDtSwitchPlatform) data;
                if (param is QPBase)
                {
                    var opChangeData = new OPBaseRes();
                    LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtSwitchPlatform, opChangeData)
                        );
                }
            }

            /// <summary>
            /// Only OPBaseRes completes a query; other params are ignored here.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var dtSwitchPlatform = (LJPDtSwitchPlatform) data;
                if (param is OPBaseRes)
                {
                    OnSetQueryResult();
                }
            }

            /// <summary>
            /// Each change type becomes its matching request; param types not handled here send
            /// nothing.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                var dtSwitchPlatform = (LJPDtSwitchPlatform) data;
                if (param is OPSwitchPlatformGetCode)
                {
                    var req = new LJNetReqSwitchPlatformGetCode();
                    dtSwitchPlatform.netMgr.SendRequest(req);
                }
                else if (param is OPSwitchPlatform)
                {
                    var op = param as OPSwitchPlatform;
                    var req = new LJNetReqSwitchPlatform();
                    req.Code = op.code;
                    // The switch request carries the last login key held in LJGlobal alongside the
                    // code.
                    req.LoginKey = LJGlobal.LastLoginKey;
                    // The channel id here is a fixed literal, whereas the account query request
                    // takes its channel id from the operation.
                    req.ChannelId = "113702000";
                    dtSwitchPlatform.netMgr.SendRequest(req);
                }
                else if (param is OPSwitchPlatformQuery)
                {
                    var op = param as OPSwitchPlatformQuery;
                    var req = new LJNetReqSwitchPlatformQuery();
                    req.Account = op.Account;
                    req.AccountType = op.AccountType;
                    req.ChannelId = op.ChannelId;
                    dtSwitchPlatform.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// Forwards whatever param arrives, response or not, as the single entry in the changed
            /// list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var dps = new System.Collections.Generic.List<LJDtOperationParam>();
                var dtSwitchPlatform = (LJPDtSwitchPlatform) data;
                dps.Add(param);

                OnSetChangeResult(dps);
            }
        }
    }
}
