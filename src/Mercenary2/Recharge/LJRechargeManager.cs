/*
 * Runs in-app purchases through Unibill and hands each bought item to an LJRechargeOrderManager,
 * which keeps asking the server to confirm it. Init gives the order manager its user and hooks the
 * Unibill events. An LJMsgGenerateOrder message then starts a store purchase and may show panel
 * 112 as a modal. The purchase callback turns the result into a new order id and queues it for
 * validation. OnRechargeResult, reached once the server confirms, finishes the store transaction,
 * sends VIP data and reports revenue. Update must be called repeatedly, but polls only after
 * HandleMsg has received its first message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using Unibill;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.UI.Data;
namespace Cymevel.Mercenary2.Recharge
{
    public class LJRechargeManager : IMsgHandler
    {
        /// <summary>
        /// PlayerPrefs key under which GetMacAddress caches the address.
        /// </summary>
        const string MacAddressPrefs = "MacAddressPrefs";
        //TD统计
        int mTDproductTotal = 0;
        /// <summary>
        /// Product id of the current purchase; OnRechargeResult sends it with the VIP notice and
        /// then empties it, so each purchase's notice goes out once.
        /// </summary>
        string mGoodID = string.Empty;
        string mTDproductName = string.Empty;
        /// <summary>
        /// Price taken from the order message; Upsight gets it as is, while AppsFlyer and AdWords
        /// get it divided by 100, so 499 is sent as "4.99".
        /// </summary>
        float mDollarTotal = 0f;
        string mCharId = string.Empty;
        string mCharName = string.Empty;
        int mLevel = 0;
        /// <summary>
        /// Failure callback from the current order message; each cancel or failure path runs it at
        /// most once and then clears it, and a completed purchase clears it without running it.
        /// </summary>
        OnRechargeFail mFailCB = null;

        /// <summary>
        /// Order and product of the latest SendRechargeVaild call; the product is what Upsight
        /// revenue tracking reports on confirmation.
        /// </summary>
        string dataOrderId;
        string dataProductId;

        /// <summary>
        /// The order manager is created here so it exists before Init, Update or Leave are called.
        /// </summary>
        private LJRechargeManager()
        {
            orderManager = new LJRechargeOrderManager();
        }

        private static LJRechargeManager mHandler = null;
        public static LJRechargeManager Instance
        {
            get
            {
                // Created on first access; the private constructor leaves this as the only way to
                // get an instance.
                if (mHandler == null)
                {
                    mHandler = new LJRechargeManager();
                }
                return mHandler;
            }
        }

        /// <summary>
        /// Returns the cached address if one is stored, otherwise asks LJAndroidUtil on Android and
        /// caches the result. On other platforms an empty string is stored, and since an empty
        /// value counts as not cached, each later call repeats the check.
        /// </summary>
        public string GetMacAddress()
        {
            string macAddress = string.Empty;
            macAddress = PlayerPrefs.GetString(MacAddressPrefs);
            if (!string.IsNullOrEmpty(macAddress))
            {
                return macAddress;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                macAddress = LJAndroidUtil.GetMacAddress();
            }
            PlayerPrefs.SetString(MacAddressPrefs, macAddress);
            return macAddress;
        }

        /// <summary>
        /// Maps order id to the product and store transaction id of a purchase waiting for server
        /// confirmation.
        /// </summary>
        Dictionary<string, KeyValuePair<string, string>> transactionOrders = new Dictionary<string, KeyValuePair<string, string>>();

        #region unibill
        /// <summary>
        /// Returns true without doing anything once inited is set, and false when the Unibill
        /// inventory resource cannot be loaded. Otherwise it subscribes the six Unibill handlers
        /// before starting Unibill, so events raised during initialisation already reach them.
        /// </summary>
        public bool Initialize()
        {
            if (inited)
            {
                return true;
            }
            if (Resources.Load("unibillInventory.json") == null)
            {
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                return false;
            }

            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored += onTransactionsRestored;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
            Unibiller.onPurchaseDeferred += onDeferred;
            Unibiller.onPurchaseCancelled += onCancelled;

            Unibiller.Initialise(null);
            return true;
        }
        #endregion


        /// <summary>
        /// Stores the character data used in later order ids, hands the user to the order manager
        /// (which loads that user's saved orders), then sets up Unibill.
        /// </summary>
        public void Init(int serverId, string charId, string chanelId, int level, string charName)
        {
            mCharId = charId;
            mLevel = level;
            mCharName = charName;
            
            // The channel id argument is replaced by this fixed value, so the order manager always
            // receives it whatever the caller passes.
            chanelId = "113702000";

            orderManager.SetUserId(serverId, charId, chanelId);
            Initialize();
        }

        #region unibill
        /// <summary>
        /// Whether the current order showed panel 112; every path that hides the panel checks it,
        /// so a purchase started without the panel leaves the UI alone. It stays true until an
        /// order message sets it.
        /// </summary>
        bool _ShowChargePanel = true;
        private void onBillerReady(UnibillState state)
        {
            
            // Passes the full list of purchasable items to the data layer once the biller is
            // ready.
            LJDtVipPayCfg.OPUnibillOK opok = new LJDtVipPayCfg.OPUnibillOK();
            opok.title = Unibiller.AllPurchasableItems;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(29, opok));
        }

        private void onTransactionsRestored(bool success)
        {
            Debug.Log("Transactions restored.");
        }

        private void onPurchased(PurchaseEvent e)
        {
            // Clearing the fail callback first means a later cancel or failure cannot run the
            // callback that belonged to this successful purchase.
            mFailCB = null;
            Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
            Debug.Log("Receipt: " + e.Receipt);
            Debug.Log(string.Format("{0} has now been purchased {1} times.",
                e.PurchasedItem.name,
                Unibiller.GetPurchaseCount(e.PurchasedItem)));
            Guid paygId = Guid.NewGuid();
            mGoodID = e.PurchasedItem.Id;
            // The order id is a new GUID joined to the character id with a dash, such as
            // "<guid>-42" for character 42.
            string order = string.Format("{0}-{1}", paygId, mCharId);
            // Keyed by order id because the server confirmation carries only the order id, and
            // OnRechargeResult must map it back to the product and store transaction.
            transactionOrders[order] = new KeyValuePair<string, string>(mGoodID, e.TransactionId);
            string transactionId = e.TransactionId;
            SendRechargeVaild(transactionId, "113702000", order, e.Receipt, e.PurchasedItem.Id);
        }

        /// <summary>
        /// Runs and clears the fail callback, then hides panel 112 and re-enables UI input when
        /// this order showed it.
        /// </summary>
        private void onCancelled(PurchasableItem item)
        {
            if (mFailCB != null)
            {
                mFailCB();
                mFailCB = null;
            }
            if (_ShowChargePanel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
            }
            Debug.Log("Purchase cancelled: " + item.Id);
        }

        /// <summary>
        /// Hides the panel like cancel and failure do, but leaves the fail callback set; a later
        /// onPurchased clears it.
        /// </summary>
        private void onDeferred(PurchasableItem item)
        {
            if (_ShowChargePanel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
            }
            Debug.Log("Purchase deferred blud: " + item.Id);
        }

        private void onFailed(PurchaseFailedEvent e)
        {
            if (mFailCB != null)
            {
                mFailCB();
                mFailCB = null;
            }

            if (_ShowChargePanel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
            }
            // Maps Unibill's failure reason to an Upsight crash type for the error report; any
            // reason not listed keeps unknown.
            UpsightSDK.CrashType crashType = UpsightSDK.CrashType.unknown;
            switch (e.Reason)
            {
                case PurchaseFailureReason.BillerNotReadyYet: crashType = UpsightSDK.CrashType.biller_not_ready; break;
                case PurchaseFailureReason.BillingUnavailable: crashType = UpsightSDK.CrashType.billing_unavailable; break;
                case PurchaseFailureReason.CannotRepurchaseNonconsumable: crashType = UpsightSDK.CrashType.cannot_repurchase_non_consumable; break;
                case PurchaseFailureReason.ItemUnavailable: crashType = UpsightSDK.CrashType.item_unavailable; break;
                case PurchaseFailureReason.PaymentDeclined: crashType = UpsightSDK.CrashType.payment_declined; break;
                case PurchaseFailureReason.SignatureInvalid: crashType = UpsightSDK.CrashType.signature_invalid; break;
                case PurchaseFailureReason.UserCancelled: crashType = UpsightSDK.CrashType.user_cancelled; break;
            }
            UpsightSDK.Instance.ErrorUpload("unibill", crashType);
        }
        #endregion

        LJRechargeOrderManager orderManager;
        bool inited = false;

        LJDtPlayerMe playerMe;

        /// <summary>
        /// Polls pending orders only after HandleMsg has set inited; until then saved orders wait.
        /// </summary>
        public void Update()
        {
            if (inited)
            {
                orderManager.Update();
            }
        }

        /// <summary>
        /// Clearing the order manager's user stops its polling, and the next Init reloads that
        /// user's saved orders from file because the user id no longer matches.
        /// </summary>
        public void Leave()
        {
            if (orderManager != null)
            {
                orderManager.Leave();
            }
        }

        #region IMsgHandler Members

        /// <summary>
        /// The first message received also sets inited, which starts the order polling.
        /// </summary>
        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            if (!inited)
            {
                inited = true;
            }
            if (arg == null)
            {
                return;
            }

            if (arg is LJMsgGenerateOrder)
            {
                HandleGenerateOrderMsg(sender, arg as LJMsgGenerateOrder);
            }
            else if (arg is LJMsgRechargeVaild)
            {

            }
        }
        #endregion

        /// <summary>
        /// Saves the order's analytics values and starts the Unibill purchase whose id matches the
        /// product id, then stores the fail callback and panel setting for the callbacks. If no
        /// purchasable item has that id, no purchase starts, but the fields are still set and the
        /// panel is still shown.
        /// </summary>
        void HandleGenerateOrderMsg(object sender, LJMsgGenerateOrder arg)
        {
            if (arg.Msg == null)
            {
                return;
            }
            //TD统计
            mTDproductName = arg.Msg.productName;
            mTDproductTotal = arg.Msg.total;
            mDollarTotal = arg.Msg.totalDollar;

            mGoodID = arg.Msg.productId;
            foreach (PurchasableItem p in Unibiller.AllPurchasableItems)
            {
                if (p.Id.Equals(arg.Msg.productId))
                {
                    Unibiller.initiatePurchase(p, "");
                    break;
                }
            }
            mFailCB = arg.Msg.rechargeFailCB;
            mGoodID = arg.Msg.productId;        //机锋android sdk没有提供接口获取，暂时保存
            _ShowChargePanel = arg.Msg.showChargePanel;
            if (_ShowChargePanel)
            {
                // Blocks other UI input and shows panel 112 as modal; each callback path undoes
                // this with LJMsgUIDisable(false, false) and LJMsgUIHide(112).
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
                LJMsgUIShow.MsgArg pushArg = new LJMsgUIShow.MsgArg();
                pushArg.IsModel = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(112, pushArg));
            }
        }

        /// <summary>
        /// Pays through SDKScript for the selected server; if that server has no data it returns
        /// before paying, so the "1" default is never sent. The game info joins server id, channel,
        /// character id, a fixed literal and the device id with "|", and OnBuySucess receives the
        /// resulting order id.
        /// </summary>
        void OnAndroidPay(LJMsgGenerateOrder arg)
        {
            int serverIndex = LJUIDataLoginMain.Instance.selServerIndex;
            ServerData serverData = LJUIDataLoginServer.Instance.GetServerData(serverIndex);
            string serverId = "1";
            if (serverData != null)
            {
                serverId = serverData.Id.ToString();
            }
            else
            {
                return;
            }
            string gameInfo = serverId + "|" + SDKScript.Channel + "|" + SDKScript.charId + "|192.168.0.1|" + SystemInfo.deviceUniqueIdentifier;
            SDKScript.pay(arg.Msg.productCount, arg.Msg.total, arg.Msg.productId, arg.Msg.productName, SDKScript.charId, SDKScript.charName, serverId, gameInfo, OnBuySucess);
        }

        /// <summary>
        /// Same undo steps as a cancelled Unibill purchase: runs and clears the fail callback, then
        /// hides panel 112 if this order showed it.
        /// </summary>
        void OnCymevelPayFail()
        {
            if (mFailCB != null)
            {
                mFailCB();
                mFailCB = null;
            }
            if (_ShowChargePanel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
            }
        }

        void OnHuaWeiPay(LJMsgGenerateOrder arg)
        {
        }

        /// <summary>
        /// Joins the saved server id and the product id with "|", so server 5 and product "gem1"
        /// give "5|gem1".
        /// </summary>
        public string GetHuaWeiPayNote(string productid)
        {
            return string.Format("{0}|{1}", LJGlobal.SaveServerId, productid);
        }

        void OnCymeVelPay(LJMsgGenerateOrder arg)
        {
        }

        void OnMface360Pay(LJMsgGenerateOrder arg)
        {
        }

        /// <summary>
        /// Reports the charge request to TalkingData with the saved product total as the amount in
        /// CNY. It then queues the order for validation with no transaction id or receipt and the
        /// product saved when the order began.
        /// </summary>
        public void OnBuySucess(string order)
        {
            string channelId = string.Empty;
            channelId = "00";
            LJTalkingDataShareSdkScript.Instance.OnChargeRequest(order, mTDproductName, mTDproductTotal, "CNY", mTDproductTotal, "支付平台");
            SendRechargeVaild(string.Empty, channelId, order, string.Empty, mGoodID);
        }
        public void OnMfaceBuySucess(string order)
        {
            string channelId = "113702000";
            SendRechargeVaild(string.Empty, channelId, order, string.Empty, mGoodID);
        }

        /// <summary>
        /// Records the order and product for revenue reporting and hands the order to the order
        /// manager, which saves it and polls the server. OnRechargeResult runs on confirmation and
        /// OnReachargeFail once the order's requests for this round run out. The channelId argument
        /// is not used here; requests carry the manager's own channel id.
        /// </summary>
        public void SendRechargeVaild(string TransactionId, string channelId, string orderId, string receipt = "", string productId = "")
        {
            dataOrderId = orderId;
            dataProductId = productId;
            orderManager.AddOrderSucess(TransactionId, orderId, OnRechargeResult, OnReachargeFail, receipt, productId);
        }

        /// <summary>
        /// Only hides the panel; the order stays in the saved file and is polled again after the
        /// next load.
        /// </summary>
        void OnReachargeFail(LJData data)
        {
            if (_ShowChargePanel)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
            }
        }

        /// <summary>
        /// Reached only through the order manager, which calls it once the server reports result 1
        /// or 462 and the notice's data list holds at least the order id as its first item.
        /// </summary>
        void OnRechargeResult(LJData data)
        {
            if (data is LJDtVipPay)
            {
                LJDtVipPay dt = data as LJDtVipPay;
                LJDtVipPay.RechargeVaildNotice notice = dt.rechargeVaildNotice;
                List<string> eventVaild = new List<string>();
                eventVaild = LJStringConverter.StringToList<string>(notice.Data);

                Dictionary<string, System.Object> eventData = new Dictionary<string, System.Object>();
                eventData.Add("充值KEY", eventVaild[0]);
                // Both 1 and 462 count as a confirmed charge; only then is the store transaction
                // finished and VIP data sent.
                if (notice.result == 1 || notice.result == 462)
                {
                    KeyValuePair<string, string> purchase;
                    // The store transaction of this order is finished only after the server has
                    // confirmed it, so an unconfirmed purchase stays open with the store.
                    if (transactionOrders.TryGetValue(eventVaild[0], out purchase))
                    {
                        // Orders from onPurchased recover their own product here; orders from the
                        // SDK path have no entry and rely on mGoodID saved when the order began.
                        mGoodID = purchase.Key;
                        Unibiller.finishPurchase(purchase.Key, purchase.Value);
                        transactionOrders.Remove(eventVaild[0]);
                    }
                    //send vip info
                    if (!string.IsNullOrEmpty(mGoodID))
                    {
                        // Sent once per purchase, because mGoodID is emptied right after.
                        LJDtVipPay.LJVipPayTimesNotice notic = new LJDtVipPay.LJVipPayTimesNotice();
                        notic.goodId = mGoodID;                    //机锋android sdk没有提供接口获取，暂时用自己保存的
                        notic.payTime = notice.payTime;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(197, notic));
                        mGoodID = string.Empty;
                    }
                    if (_ShowChargePanel)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
                    }
                    LJTalkingDataShareSdkScript.Instance.OnChargeSuccess(eventVaild[0]);
                    UpsightSDK.Instance.RevenueTracking(dataProductId, mDollarTotal);
                    LJAppsFlyer.Instance.SetEvent("purchase", (mDollarTotal / 100).ToString());
                    ADWordsSDK.Instance.Pay((mDollarTotal / 100).ToString());

                    // The first-recharge event is sent only while the VIP data still flags this as
                    // the first pay.
                    if (LJUIDataVip.Instance.firstPay)
                    {
                        LJTalkingDataShareSdkScript.Instance.OnEvent("120001-rechageAnyMoneySuccess", eventData);
                    }
                }
                if (_ShowChargePanel)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(112));
                }
            }
        }
    }
}
