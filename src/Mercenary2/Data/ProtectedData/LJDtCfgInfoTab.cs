/*
 * Reads rows of a two-column table into LJDtCfgInfoTab objects, each with a byte Id as key and an
 * int ResId. ReadTitleInfos records where Id and ResId sit in the header. ReadInstance fills a new
 * object from a row's segments using those positions, and ReleaseTitleInfos clears them.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJDtCfgInfoTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtCfgInfoTab()
        {

        }

        /// <summary>
        /// Byte Id widened to int, so keys fall in 0–255.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public byte Id
        {
            get;
            protected set;
        }

        public int ResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Example: the header {"ResId","Id"} gives titleIndex {1, 0}, so Id is read from
        /// segments[1] and ResId from segments[0]. An empty header returns false with an empty
        /// list.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("ResId"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtCfgInfoTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCfgInfoTab reader = new LJDtCfgInfoTab();
            // A missing column leaves Id or ResId at 0.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<byte>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.ResId = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            return reader;
        }
    }
}
