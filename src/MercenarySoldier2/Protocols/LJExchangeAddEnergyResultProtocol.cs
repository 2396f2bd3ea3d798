namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 增加能量的结果
    /// </summary>
    public class LJExchangeAddEnergyResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 今日累计个数
        /// </summary>
        public int TodayNum { get; set; }

        /// <summary>
        /// 今日兑换的金币数
        /// </summary>
        public int CurrentValue { get; set; }
    }
}
