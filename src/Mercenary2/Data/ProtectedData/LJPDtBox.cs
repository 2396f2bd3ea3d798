/*
 * Box data filled directly from a server record. Prepare copies the fields, parses the drop string
 * into Goods, then sets Prepared and calls the handler it was given, all within the same call.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.Net;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
	public class LJPDtBox : LJDtBox
	{
		protected DataPreparedHandler handler = null;
		public LJPDtBox()
		{
        }

        public bool Prepared { get; protected set; }

        public void Prepare(LJCharBoxInfo info, DataPreparedHandler handler)
        {
            BoxType = (LJBoxTypeEnum)info.BoxType;
            FreeTimes = info.FreeTimes;
            NextFreeTime = info.NextFreeTime;
            NextResetTime = info.NextResetTime;
            RemainTime = info.RemainNum;

            //宝箱掉落信息位[typeid|ID]，组合成string传过来，需要特殊解析
            if (info.BoxSoulInfos != null)
            {
                List<LJGoodsInfo> Temp = new List<LJGoodsInfo>();
                // Entries are separated by commas, and each must be exactly type|id; other entries
                // are skipped, so "1|200,bad,3|7" yields two goods. Non-numeric parts make
                // int.Parse throw, and Num is never set, so it stays 0.
                string[] Infos = info.BoxSoulInfos.Split(',');
                LJGoodsInfo Item = null;
                foreach (string ItemInfoStr in Infos)
                {
                    string[] Value = ItemInfoStr.Split('|');
                    if (Value.Length != 2)
                        continue;
                    Item = new LJGoodsInfo();
                    Item.TypeEnum = (LJDropDownEnum)(int.Parse(Value[0]));
                    Item.Id = int.Parse(Value[1]);
                    Temp.Add(Item);
                }
                // Goods is replaced only when a drop string is present; otherwise the earlier
                // list, or null, stays.
                this.Goods = Temp;
  
            }

            // Prepared is set before the handler runs, so the handler sees a finished box.
            Prepared = true;
            if (handler != null)
                handler();
        }
	}
}
