/*
 * Reads the character level setting table into LJDtPCharLevelSettingTab rows keyed by Level.
 * ReadTitleInfos records where each of eight named columns sits in the header, ReadInstance
 * converts one split row using those positions, and ReleaseTitleInfos clears them. The positions
 * are static, so header reading must come before row reading, release comes last, and only one
 * header is active for the type at a time.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtPCharLevelSettingTab : LJDtConfigTab
    {
        /// <summary>
        /// One entry per expected column, in the order ReadInstance indexes them; -1 marks a column
        /// absent from the header.
        /// </summary>
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            // An empty header returns false with titleIndex left as an empty list.
            if (names.Count < 1)
                return false;

            titleIndex.Add(names.IndexOf("Level"));
            titleIndex.Add(names.IndexOf("Exp"));
            titleIndex.Add(names.IndexOf("Physical"));
            titleIndex.Add(names.IndexOf("PhysicalReward"));
            titleIndex.Add(names.IndexOf("FirendCount"));
            titleIndex.Add(names.IndexOf("HeroLevel"));
            titleIndex.Add(names.IndexOf("VigourCount"));
            titleIndex.Add(names.IndexOf("ChangeWord"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtPCharLevelSettingTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtPCharLevelSettingTab instance = new LJDtPCharLevelSettingTab();
            // Absent columns are skipped, so their properties keep 0 or null; a row shorter than a
            // used position throws on the segments index.
            if (titleIndex[0] > -1)
                instance.Level = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.Exp = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            if (titleIndex[2] > -1)
                instance.Physical = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            if (titleIndex[3] > -1)
                instance.PhysicalReward = LJStringConverter.StringToValue<ushort>(segments[titleIndex[3]]);
            // FirendCount is read as a byte, unlike the ushort counts around it.
            if (titleIndex[4] > -1)
                instance.FirendCount = LJStringConverter.StringToValue<byte>(segments[titleIndex[4]]);
            if (titleIndex[5] > -1)
                instance.HeroLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[5]]);
            if (titleIndex[6] > -1)
                instance.VigourCount = LJStringConverter.StringToValue<ushort>(segments[titleIndex[6]]);
            if (titleIndex[7] > -1)
                instance.ChangeWord = LJStringConverter.StringToString(segments[titleIndex[7]],checkSpecialChar );

            return instance;
        }

        //实例字段
        public override int Key { get { return Level; } }
        /// <summary>
        /// Level also serves as Key.
        /// </summary>
        public ushort Level { get; protected set; }
        public int Exp { get; protected set; }
        public ushort Physical { get; protected set; }
        public ushort PhysicalReward { get; protected set; }
        public byte FirendCount { get; protected set; }
       
        public ushort HeroLevel { get; protected set; }

        public ushort VigourCount { get; protected set; }
        public string ChangeWord { get; protected set; }
    }
}
