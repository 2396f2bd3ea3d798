/*
 * Describes one occupied bag slot, naming what sits there, how many of it, and when it was stored.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJBagItemDetailResult
    {
        public int Pos { get; set; }

        public LJItemTypeEnum ResType { get; set; }

        public int ItemId { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// 入库时间
        /// </summary>
        public DateTime JoinTime { get; set; }
    }
}
