/*
 * Turns a header row and then each split data line into one mail row object. ReadTitleInfos
 * matches header names to the five property slots and stores their positions in the static
 * titleIndex. ReadInstance then uses those positions to pull and convert each column through
 * LJStringConverter. ReleaseTitleInfos drops the positions, so calls run Read, then many
 * ReadInstance, then Release, for one header layout at a time.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One system mail row.
    /// </summary>
    public class LJDtMailTab : LJDtConfigTab
    {
        /// <summary>
        /// Slot i holds the header position of the i-th column, or -1 when absent. Shared by every
        /// instance of this type; null before ReadTitleInfos and after ReleaseTitleInfos.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMailTab()
        {
        }

        /// <summary>
        /// Widens the ushort Id to int, so keys fall in 0 to 65535.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public ushort Id
        {
            get;
            protected set;
        }

        public string Title
        {
            get;
            protected set;
        }

        public string Desc
        {
            get;
            protected set;
        }

        public string From
        {
            get;
            protected set;
        }

        public List<string> DropList
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The list is replaced before the empty check, so a false return still leaves an empty
            // list, and a following ReadInstance would throw on titleIndex[0].
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Example: headers Title, Id, From give slots [1, 0, -1, 2, -1]. Matching is
            // case-sensitive, and a duplicated name resolves to its first position.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Title"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("From"));
            titleIndex.Add(titleNamesList.IndexOf("DropList"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMailTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMailTab reader = new LJDtMailTab();
            // With the slots above, the row Hi, 7, Sys sets Id from "7", Title "Hi" and From
            // "Sys", while Desc and DropList stay null. segments must be longer than the largest
            // slot value.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.Title = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Desc = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.From = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.DropList = LJStringConverter.StringToList<string>(segments[titleIndex[4]]);
            }

            return reader;
        }
    }
}
