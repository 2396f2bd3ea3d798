/*
 * A plain holder for one bag slot: position, item type, id, count and join time, plus icon and
 * quality, which are filled in later from config data.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtBagItem
    {
        public int Pos { get; set; }
        /// <summary>
        /// 物品类型
        /// 目前是货币积分或道具
        /// </summary>
        public LJItemTypeEnum ResType { get; set; }
        public int ItemId { get; set; }
        public int Number { get; set; }
        public DateTime JoinTime { get; set; }
        /// <summary>
        /// 图片资源
        /// </summary>
        public int iconResId { get; set; }
        /// <summary>
        /// 品质
        /// </summary>
        public int Quality{ get; set; }
    }
}
