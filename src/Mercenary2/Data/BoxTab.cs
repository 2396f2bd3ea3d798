/*
 * Turns rows of a delimited box table into LJDtBoxTab objects keyed by Type. ReadTitleInfos must
 * run on the header row first. It stores each known column's position in a static list.
 * ReadInstance then uses those positions to fill a new object from one row's segments.
 * ReleaseTitleInfos clears the positions once loading is over.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Empty base for box configuration types. It adds nothing to LJDtTabCfg.
    /// </summary>
    public abstract class LJDtBoxCfg : LJDtTabCfg<LJDtBoxTab>
    {
        protected LJDtBoxCfg()
        {
        }
    }

    public class LJDtBoxTab : LJDtConfigTab
    {
        /// <summary>
        /// Column position for each field, in the fixed order Type, OneMoney, TenMoney, with -1
        /// where the header lacks that name. It is static, so all box rows share one header layout
        /// at a time.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtBoxTab()
        {

        }

        public override int Key
        {
            get { return Type; }
        }

        public byte Type
        {
            get;
            protected set;
        }

        public List<int> OneMoney
        {
            get;
            protected set;
        }

        public List<int> TenMoney
        {
            get;
            protected set;
        }

        /// <summary>
        /// Example: the header {"OneMoney","Type"} yields titleIndex {1, 0, -1}. Type is then read
        /// from segments[1] and OneMoney from segments[0], and TenMoney is never set.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("Type"));
            titleIndex.Add(titleNamesList.IndexOf("OneMoney"));
            titleIndex.Add(titleNamesList.IndexOf("TenMoney"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtBoxTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtBoxTab reader = new LJDtBoxTab();

            // A missing column leaves its property at the default: Type stays 0 and the lists stay
            // null, not empty.
            if (titleIndex[0] > -1)
            {
                reader.Type = LJStringConverter.StringToValue<byte>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.OneMoney = LJStringConverter.StringToList<int>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.TenMoney = LJStringConverter.StringToList<int>(segments[titleIndex[2]]);
            }

            return reader;
        }
    }
}
