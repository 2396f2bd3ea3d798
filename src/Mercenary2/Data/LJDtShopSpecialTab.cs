/*
 * Turns one row of split cells into a special-shop item. ReadTitleInfos first finds each of the
 * nine properties' columns by header name and stores those positions in the static titleIndex.
 * ReadInstance then reads every row through that map, converting each cell to its property's type,
 * until ReleaseTitleInfos drops the map. Because titleIndex is static, all rows of this type share
 * one header layout at a time, and a new ReadTitleInfos call replaces it.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One special shop item. BuyLimit holds groups of numbers per limit rule.
    /// </summary>
    public class LJDtShopSpecialTab : LJDtConfigTab
    {
        /// <summary>
        /// Column position for each property, in the slot order ReadTitleInfos adds them. It is
        /// null before ReadTitleInfos and after ReleaseTitleInfos, and ReadInstance fails with a
        /// null reference in that state.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtShopSpecialTab()
        {
        }

        /// <summary>
        /// The table key is the Id cell, so a row read without an Id column keeps key 0.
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

        public int ItemType
        {
            get;
            protected set;
        }

        public int ItemId
        {
            get;
            protected set;
        }

        public int Quality
        {
            get;
            protected set;
        }

        /// <summary>
        /// Kept as the raw cell text; nothing here parses it into amounts.
        /// </summary>
        public string BuyMoney
        {
            get;
            protected set;
        }

        public List<List<int>> BuyLimit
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
            // With no headers the list stays empty and false is returned, so a later ReadInstance
            // fails on titleIndex[0] because slot 0 does not exist.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // IndexOf is case-sensitive and takes the first match, so a duplicated header only
            // feeds its first column. Example: headers Name,Id give slot 0 (Id) = 1 and slot 1
            // (Name) = 0.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("IconId"));
            titleIndex.Add(titleNamesList.IndexOf("ItemType"));
            titleIndex.Add(titleNamesList.IndexOf("ItemId"));
            titleIndex.Add(titleNamesList.IndexOf("Quality"));
            titleIndex.Add(titleNamesList.IndexOf("BuyMoney"));
            titleIndex.Add(titleNamesList.IndexOf("BuyLimit"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtShopSpecialTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtShopSpecialTab reader = new LJDtShopSpecialTab();
            // Each cell is fetched at its mapped position, so a row needs more cells than its
            // highest mapped column index. A shorter row throws index out of range.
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

            if (titleIndex[4] > -1)
            {
                reader.ItemType = LJStringConverter.StringToValue<int>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.ItemId = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.Quality = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.BuyMoney = LJStringConverter.StringToString(segments[titleIndex[7]], checkSpecialChar);
            }

            if (titleIndex[8] > -1)
            {
                reader.BuyLimit = LJStringConverter.StringToListList<int>(segments[titleIndex[8]]);
            }

            return reader;
        }
    }
}
