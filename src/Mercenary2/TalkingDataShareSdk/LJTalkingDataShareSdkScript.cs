using System.Collections.Generic;

namespace Cymevel.Mercenary2.TalkingDataShareSdk
{
    /// <summary>
    /// Game analytics (TalkingData). Reports are sent only while IsOpenTD is on and a channel id
    /// is set; this build has no channel id, so nothing leaves the game.
    /// </summary>
    public class LJTalkingDataShareSdkScript
    {
        private static LJTalkingDataShareSdkScript instance = null;

        public static LJTalkingDataShareSdkScript Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJTalkingDataShareSdkScript();
                }
                return instance;
            }
        }

        /// <summary>
        /// Analytics channel of the build; empty means analytics are off.
        /// </summary>
        public static string ChannelId = string.Empty;

        /// <summary>
        /// Set from the player's data on login.
        /// </summary>
        public bool IsOpenTD { get; set; }

        private string account = string.Empty;
        private string accountName = string.Empty;
        private string gameServer = string.Empty;
        private int level = 0;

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
            account = accountId;
        }

        public void SetAccountName(string name)
        {
            accountName = name;
        }

        public void SetGameServer(string server)
        {
            gameServer = server;
        }

        public void SetLevel(ushort value)
        {
            level = value;
        }

        public void LJCallTDAppCpa()
        {
        }

        public void OnEvent(string eventId, Dictionary<string, object> args = null)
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

        public void OnPurchase(string item, int number, double price)
        {
        }

        public void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
        {
        }

        public void OnChargeSuccess(string orderId)
        {
        }
    }
}
