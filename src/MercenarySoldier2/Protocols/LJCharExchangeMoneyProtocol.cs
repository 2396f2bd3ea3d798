/*
 * An exchange request pairing an exchange-type enum, held in the lowercase property type, with an
 * int repeat count.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 兑换金币元宝
    /// </summary>
    public class LJCharExchangeMoneyProtocol : LJClientSendProtocolBase
    {

        public LJCharExchangeMoneyProtocol()
        {

        }

        public LJExchangeMoneyTypeEnum type { get; set; }

        /// <summary>
        /// 兑换D次数
        /// </summary>
        public int Times { get; set; }

    }
}
