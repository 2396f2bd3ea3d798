using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One ShopMatch row. Nothing reads its cells yet; the key is enough to load the table.
    /// </summary>
    public class LJDtShopMatchTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtShopMatchTab()
        {
        }

        public override int Key
        {
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtShopMatchTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtShopMatchTab reader = new LJDtShopMatchTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            return reader;
        }
    }
}
