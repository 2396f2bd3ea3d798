/*
 * Reads rows of a random-name table into LJDtCRandomNameTab objects keyed by an int ID, each
 * holding an Adj and a Name string. ReadTitleInfos stores the header positions of those three
 * columns in a static list. ReadInstance uses those positions for each row, and ReleaseTitleInfos
 * drops them.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtCRandomNameCfg : LJDtTabCfg<LJDtCRandomNameTab>
    {
        protected LJDtCRandomNameCfg()
        {
        }
    }

    public class LJDtCRandomNameTab : LJDtConfigTab
    {
        /// <summary>
        /// Positions of ID, Adj and Name in that order, with -1 for an absent header name.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtCRandomNameTab()
        {

        }

        /// <summary>
        /// ID is already an int, so the whole int range is used as the key with no widening.
        /// </summary>
        public override int Key
        {
            get { return ID; }
        }

        public int ID
        {
            get;
            protected set;
        }

        public string Adj
        {
            get;
            protected set;
        }

        public string Name
        {
            get;
            protected set;
        }

        /// <summary>
        /// Example: the header {"Name","ID"} gives {1, -1, 0}, so Adj stays null for every row.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("ID"));
            titleIndex.Add(titleNamesList.IndexOf("Adj"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtCRandomNameTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCRandomNameTab reader = new LJDtCRandomNameTab();

            if (titleIndex[0] > -1)
            {
                reader.ID = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            // Adj and Name both forward checkSpecialChar to StringToString.
            if (titleIndex[1] > -1)
            {
                reader.Adj = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            return reader;
        }
    }
}
