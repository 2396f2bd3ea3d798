/*
 * Maps one row of the function-opening config table onto typed properties, keyed by Id. Text
 * columns go through StringToString with the caller's checkSpecialChar flag, and OpenLevel is read
 * as a ushort. ReadTitleInfos must run on the header before ReadInstance reads any row, and
 * ReleaseTitleInfos clears the shared column mapping afterwards.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One game function row: the level and condition that open it.
    /// </summary>
    public class LJDtFunctionOpenTab : LJDtConfigTab
    {
        /// <summary>
        /// Holds six column positions, one per property in ReadTitleInfos order. It is static and
        /// shared by all rows of this class until replaced or released.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtFunctionOpenTab()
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

        public string BuildingName
        {
            get;
            protected set;
        }

        public ushort OpenLevel
        {
            get;
            protected set;
        }

        public string OpenCondition
        {
            get;
            protected set;
        }

        public string enBoard
        {
            get;
            protected set;
        }

        public string disBoard
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // An empty header returns false after resetting the mapping to an empty list, and rows
            // must not then be read with it.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // For example, headers ["Id", "OpenLevel", "BuildingName"] give slots [0, 2, 1, -1,
            // -1, -1]. Lookup is by exact, case-sensitive name, and a repeated name maps to its
            // first column.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("BuildingName"));
            titleIndex.Add(titleNamesList.IndexOf("OpenLevel"));
            titleIndex.Add(titleNamesList.IndexOf("OpenCondition"));
            titleIndex.Add(titleNamesList.IndexOf("enBoard"));
            titleIndex.Add(titleNamesList.IndexOf("disBoard"));
            return true;
        }

        /// <summary>
        /// After this, ReadInstance needs a new ReadTitleInfos call before it can read rows.
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtFunctionOpenTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // With slots [0, 2, 1, -1, -1, -1], the row ["3", "12", "Forge"] sets Id from "3",
            // BuildingName from "Forge" and OpenLevel from "12". OpenCondition, enBoard and
            // disBoard stay null. Each mapped position must exist in segments.
            LJDtFunctionOpenTab reader = new LJDtFunctionOpenTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.BuildingName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                // OpenLevel is a ushort, so it holds 0 to 65535.
                reader.OpenLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.OpenCondition = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.enBoard = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }

            if (titleIndex[5] > -1)
            {
                reader.disBoard = LJStringConverter.StringToString(segments[titleIndex[5]], checkSpecialChar);
            }

            return reader;
        }
    }
}
