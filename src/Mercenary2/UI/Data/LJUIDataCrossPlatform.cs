/*
 * Holds a code string and an expiry time, which is DateTime.MinValue until set, behind an Instance
 * getter that creates the object lazily and makes a fresh one after disposal.
 */
using Cymevel.MercenarySoldier2.Protocols;
using System;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataCrossPlatform : LJUIData
    {
        private static LJUIDataCrossPlatform handler = null;
        public static LJUIDataCrossPlatform Instance
        {
            get{
                if(handler != null && handler.IsDispose) handler = null;
                if(handler == null)
                    handler = new LJUIDataCrossPlatform();
                return handler;
            }
        }

        public string code;
        public DateTime expireTime = DateTime.MinValue;
    }
}
