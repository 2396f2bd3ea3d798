/*
 * State of one treasure-box type: free uses left, next free and reset times, a remaining count and
 * the drop list.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
	public class LJDtBox : LJData
	{
		//宝箱种类
		public enum LJBoxTypeEnum {
            /// <summary>
            /// Numbering starts at 1, so a BoxType of zero is outside the named values.
            /// </summary>
            BoxSilver = 1,
            BoxGold,
            BoxSoul,
            BoxActivity
        }
		public LJBoxTypeEnum BoxType { get; set; }
		//宝箱免费剩余次数
		public Int16 FreeTimes { get; set; }
		//下次免费宝箱时间
		public DateTime NextFreeTime { get; set; }
		//下次重置时间
		public Nullable<DateTime> NextResetTime { get; set; }		
		//剩余时间
		public int RemainTime { get; set; }
		//宝箱物品掉落信息 List<typeid+Id>
		public List<LJGoodsInfo> Goods { get; set; }
		
		/// <summary>
		/// One drop entry: its drop type, item id and count.
		/// </summary>
		public class LJGoodsInfo
		{
			public LJGoodsInfo(){}
			public LJDropDownEnum TypeEnum{ get; set; }
			public int Id{ get; set; }
			public int Num{ get; set; }
		}
	}
}
