/*
 * Reads one sign-in award row through a header map. ReadTitleInfos finds the six columns by name,
 * ReadInstance converts each row's cells through those positions, and ReleaseTitleInfos clears the
 * shared static map. The five award fields are ushort, so each holds 0 to 65535, while SignID is
 * an int.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One sign-in award. Rows are also built in code from server data, so the setters are public.
    /// </summary>
    public class LJDtSignTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtSignTab()
        {
        }

        public override int Key
        {
            // Read on each call, so assigning SignID after the row is built changes its key as
            // well.
            get { return SignID; }
        }

        public int SignID
        {
            get;
            set;
        }

        public ushort SignTime
        {
            get;
            set;
        }

        public ushort AwardType
        {
            get;
            set;
        }

        public ushort AwardID
        {
            get;
            set;
        }

        public ushort AwardNum
        {
            get;
            set;
        }

        public ushort DoubleLevel
        {
            get;
            set;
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
            // Slots 0 to 5 match SignID, SignTime, AwardType, AwardID, AwardNum and DoubleLevel.
            // ReadInstance relies on this order by slot number, so a new column must take the same
            // slot in both methods.
            titleIndex.Add(titleNamesList.IndexOf("SignID"));
            titleIndex.Add(titleNamesList.IndexOf("SignTime"));
            titleIndex.Add(titleNamesList.IndexOf("AwardType"));
            titleIndex.Add(titleNamesList.IndexOf("AwardID"));
            titleIndex.Add(titleNamesList.IndexOf("AwardNum"));
            titleIndex.Add(titleNamesList.IndexOf("DoubleLevel"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            // After this, ReadInstance needs a fresh ReadTitleInfos call before it can read any
            // row.
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtSignTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // Starts with every field at 0; a column absent from the header skips its block, so
            // that field stays 0.
            LJDtSignTab reader = new LJDtSignTab();
            if (titleIndex[0] > -1)
            {
                // SignID is the only int cell; the other five go through StringToValue<ushort>.
                reader.SignID = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.SignTime = LJStringConverter.StringToValue<ushort>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.AwardType = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.AwardID = LJStringConverter.StringToValue<ushort>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.AwardNum = LJStringConverter.StringToValue<ushort>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.DoubleLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[5]]);
            }

            return reader;
        }
    }
}
