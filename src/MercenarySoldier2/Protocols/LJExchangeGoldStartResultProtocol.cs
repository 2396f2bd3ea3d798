/*
 * Result of starting a gold exchange, reporting two remaining allowances: free exchanges and
 * daily-increasing exchanges.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJExchangeGoldStartResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 剩余免费个数
        /// </summary>
        public int RemainFreeNum { get; set; }

        /// <summary>
        /// 剩余每日递增可兑换的个数
        /// </summary>
        public int RemainAddNum { get; set; }
    }
}
