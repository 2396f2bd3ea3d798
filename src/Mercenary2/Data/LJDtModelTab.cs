/*
 * Reads model rows (Id, Name, Desc, IconId) from split text lines. ReadTitleInfos maps header
 * names to positions in the static titleIndex, ReadInstance converts one line using those
 * positions, and ReleaseTitleInfos clears them. Headers must be read before rows.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One model row as shown in reward tips.
    /// </summary>
    public class LJDtModelTab : LJDtConfigTab
    {
        /// <summary>
        /// Four slots in property order; -1 marks a column the header lacks.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtModelTab()
        {
        }

        /// <summary>
        /// Returns the int Id itself as the key.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        public string Name
        {
            get;
            protected set;
        }

        public string Desc
        {
            get;
            protected set;
        }

        public int IconId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // For an empty header array this returns false, and the list stays empty, not null.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Example: headers IconId, Name give [-1, 1, -1, 0], so rows fill only Name and
            // IconId.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("IconId"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtModelTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtModelTab reader = new LJDtModelTab();
            // With that layout, the row "5", "Sword" sets IconId from "5" and Name "Sword". Id
            // stays 0 and Desc null.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Desc = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.IconId = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            }

            return reader;
        }
    }
}
