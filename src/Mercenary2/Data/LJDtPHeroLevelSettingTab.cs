/*
 * Reads hero level rows, each holding a Level and an unsigned Exp, into LJDtPHeroLevelSettingTab
 * objects keyed by Level. ReadTitleInfos finds both columns in the header, ReadInstance fills a
 * row from those static positions, and ReleaseTitleInfos clears them.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtPHeroLevelSettingTab : LJDtConfigTab
    {
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            if (names.Count < 1)
                return false;

            titleIndex.Add(names.IndexOf("Level"));
            titleIndex.Add(names.IndexOf("Exp"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtPHeroLevelSettingTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtPHeroLevelSettingTab instance = new LJDtPHeroLevelSettingTab();
            // A missing Level column leaves Level, and so Key, at 0 for every row.
            if (titleIndex[0] > -1)
                instance.Level = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.Exp = LJStringConverter.StringToValue<uint>(segments[titleIndex[1]]);

            return instance;
        }

        //实例字段
        public override int Key { get { return Level; } }
        public ushort Level { get; protected set; }
        /// <summary>
        /// Exp is unsigned here, unlike the int Exp of the character level table.
        /// </summary>
        public uint Exp { get; protected set; }
    }
}
