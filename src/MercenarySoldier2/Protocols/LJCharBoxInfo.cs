using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// State of one chest type. NextResetTime may be null and needs a check before use.
    /// </summary>
    public class LJCharBoxInfo
    {
        /// <summary>
        /// 宝箱类型
        /// </summary>
        public LJBoxTypeEnum BoxType { get; set; }

        /// <summary>
        /// 免费次数
        /// </summary>
        public short FreeTimes { get; set; }

        /// <summary>
        /// 宝箱下次免费时间
        /// </summary>
        public DateTime NextFreeTime { get; set; }
         

        /// <summary>
        /// 宝箱下次重置时间 需要判断非空
        /// </summary>
        public DateTime? NextResetTime { get; set; }

        /// <summary>
        /// 当前免费次数或者累计次数
        /// </summary>
        public int RemainNum { get; set; }

        /// <summary>
        /// 带英雄碎片的宝箱,打开过的英雄碎片列表
        /// </summary>
        public string BoxSoulInfos;
    } 
}
