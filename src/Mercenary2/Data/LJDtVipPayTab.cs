/*
 * Reads the payment product sheet into LJDtVipPayTab rows, one per product line, keyed by Id.
 * LJDtTabCfg hands the header to ReadTitleInfos, which stores the position of each of nine named
 * columns in a static list. It then passes each data line to ReadInstance, which reads text cells
 * with the special-character check and number cells as int. ReleaseTitleInfos clears the list once
 * the sheet is read.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One payment product row.
    /// </summary>
    public class LJDtVipPayTab : LJDtConfigTab
    {
        /// <summary>
        /// Nine slots matching the nine Add calls in ReadTitleInfos. The list is shared by all
        /// loads of this type, so a second header read overwrites it.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtVipPayTab()
        {
        }

        public override int Key
        {
            // Rows are keyed by the Id cell, not by GoodId.
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        public string GoodId
        {
            get;
            protected set;
        }

        public string ShowTitle
        {
            get;
            protected set;
        }

        public string OriginalShowTitle
        {
            get;
            protected set;
        }

        public string Caption
        {
            get;
            protected set;
        }

        public int Rmb
        {
            get;
            protected set;
        }

        public int OriginalRmb
        {
            get;
            protected set;
        }

        public int DollarNum
        {
            get;
            protected set;
        }

        public int DiscountTime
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
            // For example, headers Id, GoodId, Rmb, OriginalRmb give the slots 0, 1, -1, -1, -1,
            // 2, 3, -1, -1.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("GoodId"));
            titleIndex.Add(titleNamesList.IndexOf("ShowTitle"));
            titleIndex.Add(titleNamesList.IndexOf("OriginalShowTitle"));
            titleIndex.Add(titleNamesList.IndexOf("Caption"));
            titleIndex.Add(titleNamesList.IndexOf("Rmb"));
            titleIndex.Add(titleNamesList.IndexOf("OriginalRmb"));
            titleIndex.Add(titleNamesList.IndexOf("DollarNum"));
            titleIndex.Add(titleNamesList.IndexOf("DiscountTime"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtVipPayTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtVipPayTab reader = new LJDtVipPayTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.GoodId = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.ShowTitle = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.OriginalShowTitle = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.Caption = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }

            // Rmb and OriginalRmb are whole numbers; the cell is converted by StringToValue<int>
            // with no scaling here.
            if (titleIndex[5] > -1)
            {
                reader.Rmb = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.OriginalRmb = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.DollarNum = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }

            // DiscountTime is a plain int cell; no unit or conversion is applied here.
            if (titleIndex[8] > -1)
            {
                reader.DiscountTime = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            }

            return reader;
        }
    }
}
