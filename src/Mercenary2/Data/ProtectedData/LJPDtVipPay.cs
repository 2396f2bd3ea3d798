/*
 * Handles payment verification, lost-order logging and pay-related notices as parts of one data
 * object. Verify and fail-log queries build a request from their param and send it with netMgr.
 * The matching result param becomes a new rechargeVaildNotice or rechargeFaildLog before the query
 * is reported done. Two PartNotice instances cover the rest. One keeps the id from
 * OPGenerateOrderResult and reports nothing. The other, marked Queried at construction, passes
 * OPVipMessageResult and LJVipPayTimesNotice params to the change handlers, whether they arrive as
 * changes or as change results.
 */
using System.Collections.Generic;
using System.Text;
using Cymevel.Mercenary2.Data.Net;
using JsonFx.Json;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// Payment checks. Each check or lost-order log is a fresh request (the recharge code asks
    /// with Refresh); the reply is stored and the caller's handler reads it.
    /// </summary>
    public class LJPDtVipPay : LJDtVipPay, LJIPDtNet, LJIProtectedData
    {
        public LJPDtVipPay()
        {
            // The verify query and its result share one part, as do the fail-log query and its
            // result below.
            Part partVaild = new PartVaild(this);
            parts[typeof(QPRechargeVaildReq)] = partVaild;
            parts[typeof(OPRechargeVaildResult)] = partVaild;

            Part partFailLog = new PartFailLog(this);
            parts[typeof(QPRechargeFailLogReq)] = partFailLog;
            parts[typeof(OPRechargeFailLogReqResult)] = partFailLog;

            // A generated order arrives as a query result nobody waits for; the part only keeps
            // the order id.
            parts[typeof(OPGenerateOrderResult)] = new PartNotice(this);

            // Notices need no query: the part is ready from the start.
            Part partNotice = new PartNotice(this);
            partNotice.state = Part.StateEnum.Queried;
            // Both notice types share this single part instance and its Queried state.
            parts[typeof(OPVipMessageResult)] = partNotice;
            parts[typeof(LJVipPayTimesNotice)] = partNotice;
        }

        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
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

        protected class PartVaild : Part
        {
            public PartVaild(LJData data) : base(data)
            {
            }

            /// <summary>
            /// The payment is sent as one JSON object in Data.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtVipPay p = (LJPDtVipPay)this.data;
                // The direct cast expects a QPRechargeVaildReq; any other param type throws
                // InvalidCastException.
                QPRechargeVaildReq qp = (QPRechargeVaildReq)param;
                // Keys go into the JSON exactly as written, with their case, e.g. lowercase
                // productid beside TransactionId; renaming one changes the payload.
                Dictionary<string, object> payment = new Dictionary<string, object>();
                payment["channelId"] = qp.channelId;
                payment["orderId"] = qp.orderId;
                payment["receipt"] = qp.receipt;
                payment["productid"] = qp.productid;
                payment["times"] = qp.times;
                payment["TransactionId"] = qp.TransactionId;
                StringBuilder json = new StringBuilder();
                // JsonFx writes the dictionary into the StringBuilder as one JSON object.
                new JsonWriter(json).Write(payment);
                LJNetReqRechargeVaild req = new LJNetReqRechargeVaild();
                req.Data = json.ToString();
                p.netMgr.SendRequest(req);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtVipPay p = (LJPDtVipPay)this.data;
                if (param is OPRechargeVaildResult)
                {
                    LJNetResRechargeVaildResult res = ((OPRechargeVaildResult)param).Res;
                    // A new notice object per result, so a handler holding the previous one keeps
                    // its old values.
                    p.rechargeVaildNotice = new RechargeVaildNotice();
                    p.rechargeVaildNotice.Data = res.Data;
                    p.rechargeVaildNotice.result = res.Result;
                    p.rechargeVaildNotice.payTime = res.PayTime;
                    // The notice is complete before the query is reported done.
                    this.OnSetQueryResult();
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        protected class PartFailLog : Part
        {
            public PartFailLog(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
                LJPDtVipPay p = (LJPDtVipPay)this.data;
                QPRechargeFailLogReq qp = (QPRechargeFailLogReq)param;
                LJNetReqRechargeFailLog req = new LJNetReqRechargeFailLog();
                req.OrderId = qp.orderId;
                // The param's goodId field fills the request's GoodsId.
                req.GoodsId = qp.goodId;
                req.OtherData = qp.otherData;
                p.netMgr.SendRequest(req);
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtVipPay p = (LJPDtVipPay)this.data;
                if (param is OPRechargeFailLogReqResult)
                {
                    // A new log object per result replaces the previous one.
                    p.rechargeFaildLog = new RechargeFaildLog();
                    p.rechargeFaildLog.FaildOrderId = ((OPRechargeFailLogReqResult)param).Res.OrderId;
                    this.OnSetQueryResult();
                    // The state goes back to None after the handlers have run, so this part does
                    // not stay queried between logs; the verify part leaves its state as it is.
                    this.state = StateEnum.None;
                }
            }

            protected override void ChangeImp(LJDtOperationParam param)
            {
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
            }
        }

        /// <summary>
        /// A generated order id is kept; month-card news and pay-times notices go to the change
        /// handlers.
        /// </summary>
        protected class PartNotice : Part
        {
            public PartNotice(LJData data) : base(data)
            {
            }

            protected override void QueryImp(LJDtQueryParam param)
            {
            }

            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                LJPDtVipPay p = (LJPDtVipPay)this.data;
                if (param is OPGenerateOrderResult)
                {
                    // Each generated order replaces the previous OrderNotice, and no handler is
                    // called.
                    p.orderNotice = new OrderNotice();
                    p.orderNotice.OrderId = ((OPGenerateOrderResult)param).Res.OrderId;
                }
            }

            /// <summary>
            /// No request is sent. A change is forwarded to the handlers exactly as a pushed change
            /// result would be.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                opList.Add(param);
                this.OnSetChangeResult(opList);
            }

            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                List<LJDtOperationParam> opList = new List<LJDtOperationParam>();
                opList.Add(param);
                this.OnSetChangeResult(opList);
            }
        }
    }
}
