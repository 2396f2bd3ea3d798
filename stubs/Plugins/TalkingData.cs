// Stand-in for the TalkingData game analytics SDK and the game's glue script over it (LJTalkingDataShareSdkScript): analytics are not available, so every report does nothing.
using System.Collections.Generic;

namespace Cymevel.Mercenary2.TalkingDataShareSdk
{
    public class LJTalkingDataShareSdkScript
    {
        static LJTalkingDataShareSdkScript sInstance;

        public static LJTalkingDataShareSdkScript Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new LJTalkingDataShareSdkScript();
                }
                return sInstance;
            }
        }

        /// <summary>Channel the analytics run for; empty, as there is none.</summary>
        public static string ChannelId
        {
            get { return string.Empty; }
        }

        /// <summary>Whether the server turned analytics on for this player.</summary>
        public bool IsOpenTD { get; set; }

        public void Init()
        {
        }

        public void Start()
        {
        }

        public void OnEnd()
        {
        }

        public void InitTDAccount(string accountId)
        {
        }

        public void SetAccountName(string accountName)
        {
        }

        public void SetGameServer(string gameServer)
        {
        }

        public void SetLevel(int level)
        {
        }

        public void LJCallTDAppCpa()
        {
        }

        public void OnEvent(string eventId, Dictionary<string, object> eventData = null)
        {
        }

        public void OnBegin(string missionId)
        {
        }

        public void OnCompleted(string missionId)
        {
        }

        public void OnFaild(string missionId, string cause)
        {
        }

        public void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
        {
        }

        public void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
            double virtualCurrencyAmount, string paymentType)
        {
        }

        public void OnChargeSuccess(string orderId)
        {
        }
    }
}
