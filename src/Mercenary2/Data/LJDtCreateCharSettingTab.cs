/*
 * Parses character creation setting rows from a text table. ReadTitleInfos maps header names to
 * column positions, ReadInstance reads one row through that map, and ReleaseTitleInfos drops it.
 * The map is static, so one table is read at a time, in that order.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Character creation settings.
    /// </summary>
    public class LJDtCreateCharSettingTab : LJDtConfigTab
    {
        /// <summary>
        /// This is null before ReadTitleInfos and after ReleaseTitleInfos, and ReadInstance cannot
        /// run then.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtCreateCharSettingTab()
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

        public int NameLength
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
                // The list stays empty here, so ReadInstance must not follow, because
                // titleIndex[0] would be out of range.
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            // Example: headers [NameLength, Id] give [1, 0], so the row [8, 3] reads Id 3 and
            // NameLength 8.
            titleIndex.Add(titleNamesList.IndexOf("NameLength"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtCreateCharSettingTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCreateCharSettingTab reader = new LJDtCreateCharSettingTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.NameLength = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            return reader;
        }
    }
}
