namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// What the player buys: the recharge manager starts the store purchase from it.
    /// </summary>
    public class GenerateOrderArg
    {
        public string productId;
        public string productName;
        public int productCount;
        public int total;
        public float totalDollar;
        public bool showChargePanel;
        public OnRechargeFail rechargeFailCB;
        public string spendInfo;
        public string uuid;
        public string deviceId;
    }

    /// <summary>
    /// Asks the recharge manager to buy the product in Msg.
    /// </summary>
    public class LJMsgGenerateOrder : LJMsgArgs
    {
        public LJMsgGenerateOrder(GenerateOrderArg msg)
        {
            Msg = msg;
        }

        public GenerateOrderArg Msg { get; private set; }
    }
}
