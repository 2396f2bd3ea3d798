using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Energy and gold purchase state: price and amount of the next energy purchase, purchases made today, the exchange list and its refresh time.
    /// </summary>
    public class LJUIDataExchangeGold : LJUIData
    {
        public int buyPhysicalMoney;
        public int buyPhysicalTime;
        public int physical;
        public List<LJDtPlayerMe.LJExchangeItem> exchangeItems = new List<LJDtPlayerMe.LJExchangeItem>();
        public DateTime? refreshTime;

        private static LJUIDataExchangeGold handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataExchangeGold Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataExchangeGold();
                }
                return handler;
            }
        }
    }
}
