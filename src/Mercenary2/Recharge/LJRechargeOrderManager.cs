/*
 * Keeps the orders of one server and user that still await server confirmation, saves them to a
 * tab-separated file, and re-sends a validation request for each on a lengthening delay. SetUserId
 * picks the file and loads it, AddOrderSucess adds an order and saves at once, and Update, called
 * repeatedly, sends each due request, drops finished orders and rewrites the file. OnRechageResult
 * marks an order succeeded and runs its callback. An order polled on too many days gets a fail log
 * instead, and OnOrderLoseResult marks it lost. Because the file survives restarts, an open order
 * can be polled again in later sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
namespace Cymevel.Mercenary2.Recharge
{
    public class LJRechargeOrderManager
    {
        public const string OrderServerPix = "Order_";
        /// <summary>
        /// Limit on PollTimes, the count of days on which polling began; it is also the TotalTimes
        /// given to a newly added order.
        /// </summary>
        public const int TotalPollTimes = 3;
        Dictionary<string, OrderInfo> orderList;
        /// <summary>
        /// Delay in seconds before the next request, indexed by the order's Times after it is
        /// raised; once Times runs past the end, the last delay of 3600 is reused. Its length, 10,
        /// is also the TotalTimes of an order reloaded on a new day.
        /// </summary>
        public static List<int> OrderSendStepTimes = new List<int>()
        {
            2,  //  第1次
            2,  //  第2次
            4,  //  第3次
            6,  //  第4次
            10, //  第5次
            60, //  第6次
            120,    //  第7次
            300,    //  第8次
            1800,   //  第9次
            3600,   //  第10次
        };

        /// <summary>
        /// Maps a count of same-day polling rounds to the TotalTimes given to a reloaded order:
        /// from 0 rounds 10 requests, from 3 rounds 8, from 6 rounds 7, from 9 rounds 5.
        /// </summary>
        static SortedList<int, int> dayPollTimes = new SortedList<int, int>();
        static LJRechargeOrderManager()
        {
            dayPollTimes[0] = OrderSendStepTimes.Count;
            dayPollTimes[3] = OrderSendStepTimes.Count - 2;
            dayPollTimes[6] = OrderSendStepTimes.Count - 3;
            dayPollTimes[9] = 5;
        }

        public LJRechargeOrderManager()
        {
            orderList = new Dictionary<string, OrderInfo>();
        }

        /// <summary>
        /// Set by SetUserId to persistentDataPath plus "&lt;serverId&gt;_&lt;userId&gt;.dat"; every
        /// load and save uses it.
        /// </summary>
        string OrderFilePath;
        #region PROPERTY
        public string UserId
        {
            get;
            private set;
        }

        public string ChannelId
        {
            get;
            private set;
        }

        public int ServerId
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Reads one order per line as nine tab-separated fields in GetString's order. An order
        /// whose last round began on an earlier day gets a fresh day count and the full 10
        /// requests. One from today gets its limit from GetEveryTime and is paused past 100 rounds.
        /// A missing file means no orders; a short or malformed line makes the load throw.
        /// </summary>
        void LoadLoacl()
        {
            DateTime localNow = DateTime.Now;
            if (!File.Exists(OrderFilePath))
            {
                return;
            }
            StreamReader sr = null;
            try
            {
                sr = File.OpenText(OrderFilePath);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    throw new Exception(ex.InnerException.Message, ex.InnerException);
                }
                throw new Exception("Error ", ex);
            }
            if (sr == null)
            {
                return;
            }
            try
            {
                String input;
                while ((input = sr.ReadLine()) != null)
                {
                    OrderInfo info = new OrderInfo();
                    string[] input1 = input.Split('\t');
                    info.OrderId = input1[0];
                    info.PollTimes = int.Parse(input1[1]);
                    info.PreRollTime = LJStringConverter.StringToValue<DateTime>(input1[2]);
                    info.Times = int.Parse(input1[3]);
                    info.PreTime = LJStringConverter.StringToValue<DateTime>(input1[4]);
                    info.DayRollTime = int.Parse(input1[5]);
                    info.ProductId = input1[6];
                    info.Receipt = input1[7];
                    info.TransactionId = input1[8];
                    info.TotalTimes = OrderSendStepTimes.Count;
                    if (info.PreRollTime.Date != localNow.Date)
                    {

                        info.DayRollTime = 0;
                    }
                    else
                    {
                        info.TotalTimes = GetEveryTime(info.DayRollTime);
                        if (info.DayRollTime > 100)
                        {
                            info.IsPause = true;
                        }
                    }
                    // Each load starts a new round: Times is reset, and since PreTime is only set
                    // when the order is added, NextSendTime is normally already past, so the first
                    // request goes out on the next Update.
                    info.Times = 0;
                    /*
                     *   为什么要这样做,一是保险，二是之前没有设置次数
                     */
                    info.NextSendTime = info.PreTime.AddSeconds(OrderSendStepTimes[0]);

                    // Add throws on a repeated id; files written by StoryLocal hold each id once
                    // because they come from the dictionary.
                    orderList.Add(info.OrderId, info);
                }
                sr.Close();

            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    throw new Exception(ex.InnerException.Message, ex.InnerException);
                }
                throw new Exception("Error ", ex);
            }
        }

        /// <summary>
        /// Rewrites the file from the orders not yet succeeded or lost, with FileMode.Create
        /// replacing the old content, or deletes the file when no orders are left. Orders named in
        /// removeList are still written, but their fail log is sent to the server here.
        /// </summary>
        void StoryLocal(List<string> removeList)
        {
            /*
             *  保存逻辑
             *      1.如果订单Count为0 那么删除文件
             *      2.反之保存文件
             */
            if (orderList.Count == 0)
            {
                if (!File.Exists(OrderFilePath))
                {
                    return;
                }
                try
                {
                    File.Delete(OrderFilePath);
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null)
                    {
                        throw new Exception(ex.InnerException.Message, ex.InnerException);
                    }
                    throw new Exception("Error ", ex);
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in orderList.Values)
                {
                    if (item.IsLose || item.IsSucess)
                    {
                        continue;
                    }
                    sb.AppendLine(item.GetString());

                    if (removeList.Contains(item.OrderId))
                    {
                        SendOrderLose(item);
                    }
                }
                using (FileStream fs = new FileStream(OrderFilePath, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(sb.ToString());
                        sw.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the highest dayPollTimes key not above dayPollTime, so 4 gives 8
        /// and 9 or more gives 5. A negative count matches no key and falls back to the full
        /// schedule length.
        /// </summary>
        int GetEveryTime(int dayPollTime)
        {
            int pollTime = 0;
            foreach (var item in dayPollTimes)
            {
                if (dayPollTime < item.Key)
                {
                    break;
                }
                else
                {
                    pollTime = item.Value;
                }
            }
            if (pollTime == 0)
            {
                pollTime = OrderSendStepTimes.Count;
            }
            return pollTime;
        }

        #region API
        /// <summary>
        /// Does nothing after Leave or with no orders. Finished orders are collected in removeList2
        /// and dropped before saving; orders over the day limit go into removeList for a fail log.
        /// For a new order (TotalTimes 3), requests go out about 2, 4, 8 and 14 seconds after it is
        /// added. The fourth also runs the fail handler, after which Times exceeds TotalTimes and
        /// the order waits for the next load.
        /// </summary>
        public void Update()
        {
            /*
             * OutSide Interface
             * 循环该List  
             * 1.取得发送次数
             * 2.成功返回， 失败继续
             *      1.是否达到该次发送的时间
             *      2.是否达到最大次数
             *          1.达到则向服务器发送 该订单失效   并删除该订单
             *          2.反之 则发送补发协议
             */
            if (string.IsNullOrEmpty(UserId) || orderList.Count == 0)
            {
                return;
            }
            List<string> removeList = new List<string>();
            List<string> removeList2 = new List<string>();
            bool needSave = false;
            DateTime dt = DateTime.Now;
            foreach (var item in orderList.Values)
            {
                if (item.IsSucess || item.IsLose)
                {
                    removeList2.Add(item.OrderId);
                    needSave = true;
                    continue;
                }
                if (item.IsPause)
                {
                    continue;
                }
                if (dt < item.NextSendTime)
                {
                    continue;
                }
                // An order that used up this round's requests is skipped until the next load
                // resets Times.
                if (item.Times > item.TotalTimes)
                {
                    continue;
                }

                /*
                 *  为什么要有次数限制
                    1.到次数就不用发了

                 *  为什么要有日限制
                    1.以防有人一直刷我的订单信息
                 */

                if (item.PollTimes > TotalPollTimes)
                {
                    // Polling began on more than TotalPollTimes days, so the order is paused and
                    // StoryLocal sends its fail log. Since PollTimes rises on the first send of
                    // each day, an order reaches this once it has been polled on four separate
                    // days.
                    removeList.Add(item.OrderId);
                    needSave = true;
                    item.IsPause = true;
                }
                else
                {
                    // A zero day count marks the first request of a new day: the round time is
                    // reset and the day is counted in PollTimes.
                    if (item.DayRollTime == 0)
                    {
                        item.PreRollTime = dt;
                        item.PollTimes++;
                        needSave = true;
                    }
                    // The first request after an add or a load counts one more round for today.
                    if (item.Times == 0)
                    {
                        item.DayRollTime++;
                        needSave = true;
                    }
                    // Reaching TotalTimes reports failure to the caller with an LJDtVipPay holding
                    // only the order id; this last request is still sent.
                    if (item.Times == item.TotalTimes)
                    {
                        needSave = true;
                        if (item.FailHandler != null)
                        {
                            LJDtVipPay failDt = new LJDtVipPay();
                            failDt.orderNotice.OrderId = item.OrderId;
                            item.FailHandler(failDt);
                        }
                    }
                    item.Times++;

                    if (OrderSendStepTimes.Count > item.Times)
                    {
                        item.NextSendTime = dt.AddSeconds(OrderSendStepTimes[item.Times]);
                    }
                    else
                    {
                        item.NextSendTime = dt.AddSeconds(OrderSendStepTimes[OrderSendStepTimes.Count - 1]);
                    }
                    SendOrderVaild(item);


                }
            }
            // Removal happens after the loop because a Dictionary cannot change while it is being
            // enumerated.
            foreach (var item in removeList2)
            {
                orderList.Remove(item);
            }
            if (needSave)
            {
                StoryLocal(removeList);
            }

        }

        /// <summary>
        /// Asks the server to validate the order again, sending how many requests this round has
        /// made; the reply goes to OnRechageResult.
        /// </summary>
        void SendOrderVaild(OrderInfo orderInfo)
        {
            LJDtVipPay.QPRechargeVaildReq req = new LJDtVipPay.QPRechargeVaildReq();
            req.channelId = ChannelId;
            req.orderId = orderInfo.OrderId;
            req.receipt = orderInfo.Receipt;
            req.productid = orderInfo.ProductId;
            req.times = orderInfo.Times;
            req.TransactionId = orderInfo.TransactionId;
            req.Refresh = true;     //补单
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(197, OnRechageResult, req));
        }

        /// <summary>
        /// Sends the order's fail log, whose reply reaches OnRechageDeleteOrderResult and marks the
        /// order lost, and reports the polling failure to Upsight.
        /// </summary>
        void SendOrderLose(OrderInfo orderInfo)
        {
            LJDtVipPay.QPRechargeFailLogReq req = new LJDtVipPay.QPRechargeFailLogReq();
            req.orderId = orderInfo.OrderId;
            req.goodId = orderInfo.ProductId;
            req.otherData = string.Empty;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(197, OnRechageDeleteOrderResult, req));
            UpsightSDK.Instance.ErrorUpload("server", UpsightSDK.CrashType.bill_polling_failed);
        }

        void OnRechageDeleteOrderResult(LJData data)
        {
            if (data is LJDtVipPay)
            {
                LJDtVipPay dt = data as LJDtVipPay;
                OnOrderLoseResult(dt.rechargeFaildLog.FaildOrderId);
            }
        }

        /// <summary>
        /// Unknown ids are ignored; a lost order is removed, and dropped from the file, on the next
        /// Update.
        /// </summary>
        public void OnOrderLoseResult(string orderId)
        {
            OrderInfo info;
            orderList.TryGetValue(orderId, out info);
            if (info != null)
            {
                info.IsLose = true;
            }
        }

        /// <summary>
        /// Ignores replies with no order id, for orders not held, or for orders already succeeded,
        /// so the callback runs at most once for a held order. Results 1 and 462 count as
        /// confirmed; any other result leaves the order polling.
        /// </summary>
        public void OnRechageResult(LJData data)
        {
            if (data is LJDtVipPay)
            {
                LJDtVipPay dt = data as LJDtVipPay;
                LJDtVipPay.RechargeVaildNotice notice = dt.rechargeVaildNotice;
                List<string> eventVaild = LJStringConverter.StringToList<string>(notice.Data);

                if (eventVaild.Count < 1)
                {
                    return;
                }
                string orderId = eventVaild[0];
                OrderInfo info;
                if (!orderList.TryGetValue(orderId, out info))
                {
                    return;
                }
                if (info.IsSucess)
                {
                    return;
                }
                if (notice.result == 1 || notice.result == 462)
                {
                    info.IsSucess = true;
                    if (info.CallHandler != null)
                    {
                        info.CallHandler(data);
                    }
                }
            }
        }

        /// <summary>
        /// The same server, user and channel keeps the loaded orders. Any change clears them and
        /// loads the file for the new server and user, so server 3 and user "abc" give "3_abc.dat".
        /// A change of channel alone reloads the same file.
        /// </summary>
        public void SetUserId(int serverId, string userId, string channelId)
        {
            if (ServerId == serverId && UserId == userId && ChannelId == channelId)
            {
                return;
            }
            orderList.Clear();
            ServerId = serverId;
            UserId = userId;
            ChannelId = channelId;
            OrderFilePath = Application.persistentDataPath + "/" + string.Format("{0}_{1}.dat", serverId, userId);
            LoadLoacl();
        }

        /// <summary>
        /// Emptying the user id stops Update and makes the next SetUserId reload even for the same
        /// user.
        /// </summary>
        public void Leave()
        {
            UserId = string.Empty;
        }

        /// <summary>
        /// Adds or replaces the order with this id, due 2 seconds later with a limit of
        /// TotalPollTimes requests, and saves at once so it survives a restart before confirmation.
        /// </summary>
        public void AddOrderSucess(string transactionId, string order, DataQueryHandler callHandler, DataQueryHandler failHandler, string receipt, string productId)
        {
            DateTime now = DateTime.Now;
            OrderInfo info = new OrderInfo()
            {
                OrderId = order,
                PreTime = now,
                Receipt = receipt,
                ProductId = productId,
                TransactionId = transactionId,
            };
            info.IsLose = false;
            info.NextSendTime = info.PreTime.AddSeconds(2);
            info.TotalTimes = TotalPollTimes;
            info.PollTimes = 0;
            info.PreRollTime = now;
            info.CallHandler = callHandler;
            info.FailHandler = failHandler;
            orderList[info.OrderId] = info;
            StoryLocal(new List<string>());
        }
        #endregion
        /// <summary>
        /// Only the fields GetString writes are saved. NextSendTime, TotalTimes and the three flags
        /// are rebuilt or reset on load, and the handlers are lost, so a reloaded order has no
        /// callbacks.
        /// </summary>
        public class OrderInfo
        {
            #region MyRegion    
            public string OrderId;				// 订单id
            public string GoodId;				// 物品Id
            public int PollTimes;				// 轮询多少大
            /// <summary>
            /// When polling began on the order's latest day; LoadLoacl compares its date with
            /// today.
            /// </summary>
            public DateTime PreRollTime;
            public int Times;					// 总次数
            public int DayRollTime;				// 一天轮询了多少次
            public DateTime PreTime;			// 上次发送的时间
            public DateTime NextSendTime;       //下一次发送时间

            public DataQueryHandler CallHandler;     // 返回确认回调
            public DataQueryHandler FailHandler;     // 多次后失败
            /// <summary>
            /// Requests allowed this round before FailHandler runs.
            /// </summary>
            public int TotalTimes;
            public bool IsLose;      //  订单是否丢失
            public bool IsSucess;    //  订单是否成功
            public bool IsPause;     //  订单是否暂时暂停
            public string Receipt;
            public string ProductId;
            public string TransactionId;
            #endregion
            #region CONSTRUCT
            public OrderInfo()
            {

            }
            #endregion

            #region FUNCTION
            /// <summary>
            /// Writes the saved fields on one line, separated by tabs, in the column order
            /// LoadLoacl reads, with times to the second.
            /// </summary>
            public string GetString()
            {
                return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}", OrderId, PollTimes, PreRollTime.ToString("yyyy-MM-dd HH:mm:ss"), Times, PreTime.ToString("yyyy-MM-dd HH:mm:ss"), DayRollTime, ProductId, Receipt, TransactionId);
            }
            #endregion
        }
    }
}
