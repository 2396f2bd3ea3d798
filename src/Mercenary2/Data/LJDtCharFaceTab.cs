using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One face row. Nothing reads its cells yet.
    /// </summary>
    public class LJDtCharFaceTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtCharFaceTab()
        {
        }

        public override int Key
        {
            get { return Id; }
        }

        public ushort Id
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
        public static LJDtCharFaceTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCharFaceTab reader = new LJDtCharFaceTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            return reader;
        }
    }
}
