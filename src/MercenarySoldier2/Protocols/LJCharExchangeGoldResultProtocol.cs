using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 兑换金币，返回最近的10个波动数
    /// </summary>
    public class LJCharExchangeGoldResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 最近10个波动数
        /// </summary>
        public List<int> Randoms { get; set; }
    }
}
