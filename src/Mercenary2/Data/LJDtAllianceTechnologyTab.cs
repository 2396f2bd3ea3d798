/*
 * Turns rows of a delimited alliance technology table into LJDtAllianceTechnologyTab objects keyed
 * by Id. ReadTitleInfos finds where each expected column sits in the header row and keeps those
 * positions in a static list. ReadInstance then uses that list for every data row, converting each
 * present column through LJStringConverter. ReleaseTitleInfos drops the list when reading is done.
 * Because the list is static, one header is active for the type at a time, and rows must be read
 * after ReadTitleInfos and before ReleaseTitleInfos, when the list is null again.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtAllianceTechnologyTab : LJDtConfigTab
    {
        /// <summary>
        /// Slot i holds the header position of the i-th expected column, or -1 when the header
        /// lacks it; the slot order must match the fixed indices used in ReadInstance.
        /// </summary>
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The list is created before the empty check, so an empty header leaves it empty
            // rather than null.
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            if (names.Count < 1)
                return false;

            // IndexOf uses case-sensitive string equality and returns the first match, so a
            // duplicated header name maps to its leftmost column. Example: header {Name, Id} gives
            // slot 0 = 1 and slot 2 = 0.
            titleIndex.Add(names.IndexOf("Id"));
            titleIndex.Add(names.IndexOf("AttrType"));
            titleIndex.Add(names.IndexOf("Name"));
            titleIndex.Add(names.IndexOf("Icon"));
            titleIndex.Add(names.IndexOf("AttrValue1"));
            titleIndex.Add(names.IndexOf("AttrValue2"));
            titleIndex.Add(names.IndexOf("AttrValue3"));
            titleIndex.Add(names.IndexOf("AttrValue4"));
            titleIndex.Add(names.IndexOf("AttrValue5"));
            titleIndex.Add(names.IndexOf("LevelAttr"));
            titleIndex.Add(names.IndexOf("Exp1"));
            titleIndex.Add(names.IndexOf("Exp2"));
            titleIndex.Add(names.IndexOf("Exp3"));
            titleIndex.Add(names.IndexOf("Exp4"));
            titleIndex.Add(names.IndexOf("Exp5"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtAllianceTechnologyTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtAllianceTechnologyTab instance = new LJDtAllianceTechnologyTab();
            // A slot of -1 skips its property, which keeps its default of 0 or null; every used
            // position must exist in segments, or the array index throws.
            if (titleIndex[0] > -1)
                instance.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.AttrType = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            if (titleIndex[2] > -1)
                instance.Name = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            // The Icon column fills IconResId.
            if (titleIndex[3] > -1)
                instance.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            // Column AttrValue1 fills Attribute0 and AttrValue5 fills Attribute4, so property
            // suffixes run one below column numbers; Exp1 to Exp5 fill Exp0 to Exp4 the same way.
            if (titleIndex[4] > -1)
                instance.Attribute0 = LJStringConverter.StringToList<int>(segments[titleIndex[4]]);
            if (titleIndex[5] > -1)
                instance.Attribute1 = LJStringConverter.StringToList<int>(segments[titleIndex[5]]);
            if (titleIndex[6] > -1)
                instance.Attribute2 = LJStringConverter.StringToList<int>(segments[titleIndex[6]]);
            if (titleIndex[7] > -1)
                instance.Attribute3 = LJStringConverter.StringToList<int>(segments[titleIndex[7]]);
            if (titleIndex[8] > -1)
                instance.Attribute4 = LJStringConverter.StringToList<int>(segments[titleIndex[8]]);
            if (titleIndex[9] > -1)
                instance.LevelAttr = LJStringConverter.StringToList<int>(segments[titleIndex[9]]);
            if (titleIndex[10] > -1)
                instance.Exp0 = LJStringConverter.StringToList<int>(segments[titleIndex[10]]);
            if (titleIndex[11] > -1)
                instance.Exp1 = LJStringConverter.StringToList<int>(segments[titleIndex[11]]);
            if (titleIndex[12] > -1)
                instance.Exp2 = LJStringConverter.StringToList<int>(segments[titleIndex[12]]);
            if (titleIndex[13] > -1)
                instance.Exp3 = LJStringConverter.StringToList<int>(segments[titleIndex[13]]);
            if (titleIndex[14] > -1)
                instance.Exp4 = LJStringConverter.StringToList<int>(segments[titleIndex[14]]);

            return instance;
        }

        //实例字段
        public override int Key { get { return Id; } }
        /// <summary>
        /// Id also serves as Key, widened from ushort to int.
        /// </summary>
        public ushort Id { get; protected set; }
        public int AttrType { get; protected set; }
        public string Name { get; protected set; }
        public int IconResId { get; protected set; }
        public List<int> Attribute0 { get; protected set; }
        public List<int> Attribute1 { get; protected set; }
        public List<int> Attribute2 { get; protected set; }
        public List<int> Attribute3 { get; protected set; }
        public List<int> Attribute4 { get; protected set; }
        public List<int> LevelAttr { get; protected set; }
        public List<int> Exp0 { get; protected set; }
        public List<int> Exp1 { get; protected set; }
        public List<int> Exp2 { get; protected set; }
        public List<int> Exp3 { get; protected set; }
        public List<int> Exp4 { get; protected set; }

    }
}
