using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Payment checks: the server's verdict on an order, a lost order it logged, and the
    /// notices the recharge code passes around.
    /// </summary>
    public class LJDtVipPay : LJData
    {
        /// <summary>
        /// Asks the server to check a payment (also for an order sent again).
        /// </summary>
        public class QPRechargeVaildReq : LJDtQueryParam
        {
            public string channelId;
            public string orderId;
            public string receipt;
            public string productid;
            public int times;
            public string TransactionId;
        }

        public class OPRechargeVaildResult : LJDtOperationParam
        {
            public LJNetResRechargeVaildResult Res;
        }

        /// <summary>
        /// Tells the server an order was given up.
        /// </summary>
        public class QPRechargeFailLogReq : LJDtQueryParam
        {
            public string orderId;
            public string goodId;
            public string otherData;
        }

        public class OPRechargeFailLogReqResult : LJDtOperationParam
        {
            public LJNetResRechargeFailLogResult Res;
        }

        public class OPGenerateOrderResult : LJDtOperationParam
        {
            public LJNetResGenerateOrderResult Res;
        }

        public class OPVipMessageResult : LJDtOperationParam
        {
            public LJNetVipMessageResult Res;
        }

        /// <summary>
        /// A confirmed good and when it was paid, passed to the change handlers.
        /// </summary>
        public class LJVipPayTimesNotice : LJDtOperationParam
        {
            public string goodId;
            public System.DateTime payTime;
        }

        public class RechargeVaildNotice
        {
            /// <summary>
            /// Order id first, comma separated.
            /// </summary>
            public string Data;
            public int result;
            public System.DateTime payTime;
        }

        public class OrderNotice
        {
            public string OrderId;
        }

        public class RechargeFaildLog
        {
            public string FaildOrderId;
        }

        public RechargeVaildNotice rechargeVaildNotice = new RechargeVaildNotice();
        public OrderNotice orderNotice = new OrderNotice();
        public RechargeFaildLog rechargeFaildLog = new RechargeFaildLog();
    }
}
