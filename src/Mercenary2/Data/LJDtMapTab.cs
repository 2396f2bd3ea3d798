/*
 * Reads map rows from split text lines in two phases. ReadTitleInfos turns the header names into
 * the column positions of the five properties and keeps them in static state. ReadInstance uses
 * that state to convert each present column of one line. ReleaseTitleInfos clears the state again.
 * Columns may come in any order or be absent; an absent one is simply skipped.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One map row with its missions in order.
    /// </summary>
    public class LJDtMapTab : LJDtConfigTab
    {
        /// <summary>
        /// Positions of Id, MapName, MapType, MissionId and GiftStar in that slot order. The value
        /// -1 means absent. The list is static, so one header layout is active at a time.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMapTab()
        {
        }

        /// <summary>
        /// The int key is the ushort Id widened without loss.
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

        public string MapName
        {
            get;
            protected set;
        }

        public byte MapType
        {
            get;
            protected set;
        }

        public List<int> MissionId
        {
            get;
            protected set;
        }

        public List<int> GiftStar
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // An empty header array returns false but leaves this list empty rather than null.
            // Rows must not be read after that.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Example: headers Id, MissionId, MapName give [0, 2, -1, 1, -1]. MapType and GiftStar
            // are then skipped for every row.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("MapName"));
            titleIndex.Add(titleNamesList.IndexOf("MapType"));
            titleIndex.Add(titleNamesList.IndexOf("MissionId"));
            titleIndex.Add(titleNamesList.IndexOf("GiftStar"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMapTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMapTab reader = new LJDtMapTab();
            // Each slot is checked for -1 before indexing segments, so only present columns are
            // touched. A present column with a position beyond the row's length throws.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.MapName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.MapType = LJStringConverter.StringToValue<byte>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                // MissionId and GiftStar are each parsed as an int list. The separator and the
                // treatment of an empty cell are decided inside LJStringConverter.StringToList.
                reader.MissionId = LJStringConverter.StringToList<int>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.GiftStar = LJStringConverter.StringToList<int>(segments[titleIndex[4]]);
            }

            return reader;
        }
    }
}
