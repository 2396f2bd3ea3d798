/*
 * Reads replacement word rows into LJDtReplaceWorldTab objects keyed by Num. ReadTitleInfos finds
 * the key and World columns in the header, ReadInstance fills one row from those static positions,
 * and ReleaseTitleInfos clears them.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtReplaceWorldTab : LJDtConfigTab
    {
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            if (names.Count < 1)
                return false;

            // The lookup uses the lowercase name "key" and is case-sensitive, so a header spelled
            // "Key" is not found and Num stays 0.
            titleIndex.Add(names.IndexOf("key"));
            titleIndex.Add(names.IndexOf("World"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtReplaceWorldTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtReplaceWorldTab instance = new LJDtReplaceWorldTab();
            if (titleIndex[0] > -1)
                instance.Num = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.World = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);

            return instance;
        }

        //实例字段
        public override int Key { get { return Num; } }
        /// <summary>
        /// Filled from the key column and returned as Key.
        /// </summary>
        public int Num { get; protected set; }
        public string World { get; protected set; }
    }
}
