/*
 * Payment-related results. LJLimitTimeRechargeItemDetail describes one purchasable item's IDs, VIP
 * experience, diamonds, USD price and discount. LJVipMessageResultProtocol reports VIP rank,
 * totals, month cards and the first purchase. LJRechargeVaildResultProtocol returns a numeric
 * validation verdict, and LJRechargeFaildLogResultProtocol carries only an order ID.
 */
using System;


namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJLimitTimeRechargeItemDetail {
        public string GoodNo { get; set; }
        public string GoodId { get; set; }
        public int VipExp { get; set; }
        public int Diamond { get; set; }
        /// <summary>
        /// USD is an int, so fractional amounts cannot be represented.
        /// </summary>
        public int USD { get; set; }
        public int Discount { get; set; }
    }


    //VIP消息
    public class LJVipMessageResultProtocol : LJClientReicveProtocolBase
    {
        public string OrderId { get; set; }
        public LJVipRankEnum VipRank { get; set; }
        public int VipTotalExp { get; set; }
        public int Diamonds { get; set; }
        public string Other { get; set; }
        public int MonthCards { get; set; }
        public int BigMonthCards { get; set; }

        //第一次购买id；
        public string ProductId { get; set; }
        //第一次购买时间
        public DateTime FirsPayTime { get; set; }
    }

    //充值验证
    public class LJRechargeVaildResultProtocol : LJClientReicveProtocolBase
    {
        //返回信息
        public string Data { get; set; }
        //付款时间
        public DateTime PayTime { get; set; }


        /// <summary>
        /// 本地验证的结果
        /// 0：失败， 1：成功 ，3：验证OK直接到账
        /// </summary>
        public int Result { get; set; }
    }

    //充值失败后记录失败的订单ID（服务器端进行日志记录）
    public class LJRechargeFaildLogResultProtocol : LJClientReicveProtocolBase
    {
        public string OrderId { get; set; }
    }

}
