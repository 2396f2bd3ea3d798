/*
 * Maps one expedition stage row of a delimited config table onto typed properties, keyed by Id.
 * ReadTitleInfos turns the header names into column positions held in a static list. ReadInstance
 * uses those positions for every data row, and ReleaseTitleInfos drops them once the table is
 * read, so the three calls must run in that order.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One expedition stage row.
    /// </summary>
    public class LJDtExpeditionMissionTab : LJDtConfigTab
    {
        /// <summary>
        /// Holds one column position per property, in the order ReadTitleInfos adds them. It is
        /// static, so one header mapping serves every row of this class until it is replaced or
        /// released.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtExpeditionMissionTab()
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

        public int GoldNumber
        {
            get;
            protected set;
        }

        public int ExpeditionNumber
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The list is created before the empty check. After a false return the mapping is
            // therefore an empty list, not null, and ReadInstance must not be called with it.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // IndexOf matches the exact, case-sensitive name and takes its first occurrence. For
            // example, headers ["GoldNumber", "Id"] give slots [1, 0, -1].
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("GoldNumber"));
            titleIndex.Add(titleNamesList.IndexOf("ExpeditionNumber"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtExpeditionMissionTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtExpeditionMissionTab reader = new LJDtExpeditionMissionTab();
            if (titleIndex[0] > -1)
            {
                // With slots [1, 0, -1], the row ["50", "7"] gives Id 7 and GoldNumber 50, and
                // ExpeditionNumber stays 0. Each mapped position must exist in segments.
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.GoldNumber = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.ExpeditionNumber = LJStringConverter.StringToValue<int>(segments[titleIndex[2]]);
            }

            return reader;
        }
    }
}
