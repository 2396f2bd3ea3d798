/*
 * Holds the data for a mystery-shop lottery result: the reward goods, an open count and a flag.
 * Instance keeps one shared object and builds a new one whenever the held object is null or
 * reports IsDispose, so a call never returns an object already marked disposed.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Resource;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 神秘商店开奖数据
    /// </summary>
    public class LJUIDataLottery : LJUIData
    {
        public List<LJGoodsInfo> MallBoxRewardItems;
        public int MallBoxOpenCount;
        public bool IsHappenOpen;

        private static LJUIDataLottery handler = null;
        public static LJUIDataLottery Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataLottery();
                }
                return handler;
            }
        }
    }
}
