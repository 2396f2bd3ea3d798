/*
 * Test order record sent from the client, holding CharId, OrderId, Uin and ProductId strings plus
 * the paid amount, an int result code, the creation time and a channel string. Only ResultCode's
 * values are documented; every other member is plain text or a number, and the auto-properties
 * apply no checks or defaults beyond null and zero.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddOrderProtocol : LJClientSendProtocolBase {
        public string CharId {
            get;
            set;
        }
        public string OrderId {
            get;
            set;
        }
        public string Uin {
            get;
            set;
        }
        public string ProductId {
            get;
            set;
        }
        public int PayMoney {
            get;
            set;
        }
        /// <summary>
        /// 订单状态字段包含以下含义:
        /// 0表示购买成功
        /// 1表示购买失败
        /// 2表示未知(sdk设置的默认值);
        /// </summary>
        public int ResultCode {
            get;
            set;
        }
        public DateTime OrderCreateTime {
            get;
            set;
        }
        public string Channel {
            get;
            set;
        }
    }
}
