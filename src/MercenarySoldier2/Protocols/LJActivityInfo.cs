using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// State of one activity, keyed by Type.
    /// </summary>
    public class LJActivityInfo
    {
        /// <summary>
        /// 活动Id
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 通关的关卡列表
        /// </summary>
        public List<int> PassList { get; set; }


        /// <summary>
        /// 是否是开放时间 true=开放 false=关闭
        /// </summary>
        public bool IsOpenTime { get; set; }

        /// <summary>
        /// 使用次数
        /// </summary>
        public short UsedTimes { get; set; }

        /// <summary>
        /// 冷却时间
        /// </summary>
        public DateTime CoolDownTime { get; set; }

        /// <summary>
        /// nullable
        /// </summary>
        public DateTime? ResetTime { get; set; }
    }
}
