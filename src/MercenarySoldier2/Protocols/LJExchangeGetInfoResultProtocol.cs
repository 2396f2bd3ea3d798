using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取兑换信息（石头、兑换金币兑换能量）
    /// </summary>
    public class LJExchangeGetInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 最近随机波动数值
        /// </summary>
        public List<int> Randoms { get; set; }

        /// <summary>
        /// 剩余免费个数
        /// </summary>
        public int RemainFreeNum { get; set; }

        /// <summary>
        /// 剩余每日递增可兑换的个数
        /// </summary>
        public int RemainAddNum { get; set; }

        /// <summary>
        /// 今日新增个数
        /// </summary>
        public int TodayAddNum { get; set; }

        /// <summary>
        /// 兑换收益将要兑换的金额（石头是英镑， 能量是金币库存）
        /// </summary>
        public int CurrentValue { get; set; }

        /// <summary>
        /// 开始的类型  0=去能量 1=去金币
        /// </summary>
        public LJEGStartType StartType { get; set; }
    }
}
