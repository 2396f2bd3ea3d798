/*
 * Turns one text record describing an arena robot team into a typed row keyed by rank.
 * ReadTitleInfos stores where each expected header sits in a static list, and ReadInstance reads
 * each column by that position. Columns whose header is missing keep their defaults. This
 * titleIndex is a separate static field per class, so reading arena reward headers does not
 * disturb it. ReadTitleInfos must run before ReadInstance.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public class LJDtArenaRobotTab : LJDtConfigTab
    {
        #region TabField

        private static List<int> titleIndex;

        #endregion
        public LJDtArenaRobotTab()
        { }

        #region TabProperty

        /// <summary>
        /// The key is Rank widened to int, so two robots with the same rank share a key.
        /// </summary>
        public override int Key
        { get { return Rank; } }


        public UInt16 Rank
        { get; protected set; }

        public UInt16 TeamLevel
        { get; protected set; }

        public string TeamName
        { get; protected set; }

        /// <summary>
        /// Filled from the "Icon" column as an int.
        /// </summary>
        public int TeamPhoto
        { get; protected set; }

        public string Alliance
        { get; protected set; }

        public UInt16 WinTimes
        { get; protected set; }

        /// <summary>
        /// Hero1 through Hero5 each hold their column's text exactly as StringToString returns it.
        /// No parsing into a structure happens here.
        /// </summary>
        public string Hero1
        { get; protected set; }

        public string Hero2
        { get; protected set; }

        public string Hero3
        { get; protected set; }

        public string Hero4
        { get; protected set; }

        public string Hero5
        { get; protected set; }

        #endregion

        #region TabFunction

        /// <summary>
        /// The header names differ from several property names: "Level" feeds TeamLevel, "Name"
        /// feeds TeamName, and "Icon" feeds TeamPhoto. The Add order here fixes the titleIndex[n]
        /// used in ReadInstance. For an empty header array the method returns false and leaves
        /// titleIndex empty.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titles = new List<string>(titleNames);
            if (titles.Count < 1)
            {
                return false;
            }

            titleIndex.Add(titles.IndexOf("Rank"));

            titleIndex.Add(titles.IndexOf("Level"));

            titleIndex.Add(titles.IndexOf("Name"));

            titleIndex.Add(titles.IndexOf("Icon"));

            titleIndex.Add(titles.IndexOf("Alliance"));

            titleIndex.Add(titles.IndexOf("WinTimes"));

            titleIndex.Add(titles.IndexOf("Hero1"));

            titleIndex.Add(titles.IndexOf("Hero2"));

            titleIndex.Add(titles.IndexOf("Hero3"));

            titleIndex.Add(titles.IndexOf("Hero4"));

            titleIndex.Add(titles.IndexOf("Hero5"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            // ReadInstance throws on a null titleIndex until ReadTitleInfos runs again.
            titleIndex = null;
        }

        /// <summary>
        /// Each mapped index must be within the length of segments. Numeric fields absent from the
        /// file stay 0, and text fields stay null. checkSpecialChar affects only the string
        /// columns.
        /// </summary>
        public static LJDtArenaRobotTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtArenaRobotTab obj = new LJDtArenaRobotTab();
            if (titleIndex[0] > -1)
            {
                obj.Rank = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                obj.TeamLevel = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                obj.TeamName = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                obj.TeamPhoto = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                obj.Alliance = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }

            if (titleIndex[5] > -1)
            {
                obj.WinTimes = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                obj.Hero1 = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }

            if (titleIndex[7] > -1)
            {
                obj.Hero2 = LJStringConverter.StringToString(segments[titleIndex[7]], checkSpecialChar);
            }

            if (titleIndex[8] > -1)
            {
                obj.Hero3 = LJStringConverter.StringToString(segments[titleIndex[8]], checkSpecialChar);
            }

            if (titleIndex[9] > -1)
            {
                obj.Hero4 = LJStringConverter.StringToString(segments[titleIndex[9]], checkSpecialChar);
            }

            if (titleIndex[10] > -1)
            {
                obj.Hero5 = LJStringConverter.StringToString(segments[titleIndex[10]], checkSpecialChar);
            }

            // The row is returned even when no column matched.
            return obj;
        }

        #endregion
    }
}
