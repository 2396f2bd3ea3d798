using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 兑换染料
    /// </summary>
    public class LJExchangeAddEnergyProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// EnergyItems starts as null; the caller must assign a list before sending.
        /// </summary>
        public LJExchangeAddEnergyProtocol()
        {

        }

        /// <summary>
        /// 兑换染料类
        /// </summary>
        public List<LJEnergyItem> EnergyItems { get; set; }

    }

    /// <summary>
    /// 兑换染料类
    /// </summary>
    public class LJEnergyItem
    {

        /// <summary>
        /// Pairs a ConfigId with a Number; both are plain ints and are not checked here.
        /// </summary>
        public LJEnergyItem()
        {

        }

        /// <summary>
        /// 物品配置Id
        /// </summary>
        public int ConfigId { get; set; }

        /// <summary>
        /// 物品数量
        /// </summary>
        public int Number { get; set; }

    }
}
