using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One DropBag row: its goods as "type|id|number,..." (LJUIUtils.GetDropItems).
    /// </summary>
    public class LJDtDropBagTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtDropBagTab()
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

        public string Drops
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
            titleIndex.Add(titleNamesList.IndexOf("Drops"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtDropBagTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtDropBagTab reader = new LJDtDropBagTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1 && titleIndex[1] < segments.Length)
            {
                reader.Drops = segments[titleIndex[1]];
            }

            return reader;
        }
    }
}
