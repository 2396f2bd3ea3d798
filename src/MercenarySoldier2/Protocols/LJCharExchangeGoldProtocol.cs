/*
 * A single-flag request: IsChoose carries whether the cumulative-recharge condition is chosen, and
 * defaults to false.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 累计充值条件选择
    /// </summary>
    public class LJCharExchangeGoldProtocol : LJClientSendProtocolBase
    {

        public LJCharExchangeGoldProtocol()
        {

        }

        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsChoose { get; set; }

    }
}
