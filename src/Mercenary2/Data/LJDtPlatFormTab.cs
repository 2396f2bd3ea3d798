/*
 * Reads platform rows, each an Id and a Platform string, into LJDtPlatFormTab objects keyed by Id.
 * ReadTitleInfos finds both columns and stores their positions statically, ReadInstance fills one
 * row from them, and ReleaseTitleInfos clears the positions.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtPlatFormTab : LJDtConfigTab
    {
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            if (names.Count < 1)
                return false;

            titleIndex.Add(names.IndexOf("Id"));
            titleIndex.Add(names.IndexOf("Platform"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtPlatFormTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtPlatFormTab instance = new LJDtPlatFormTab();
            if (titleIndex[0] > -1)
                instance.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            // Platform always passes false, so the checkSpecialChar argument has no effect on this
            // column.
            if (titleIndex[1] > -1)
                instance.Platform = LJStringConverter.StringToString(segments[titleIndex[1]], false);

            return instance;
        }

        //实例字段
        public override int Key { get { return Id; } }
        /// <summary>
        /// Id is a public field rather than a property with a protected setter, so any code can
        /// change it and so change Key.
        /// </summary>
        public int Id;
        public string Platform { get; protected set; }
    }
}
