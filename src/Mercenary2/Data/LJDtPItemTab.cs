/*
 * Reads the item table into LJDtPItemTab rows keyed by Id. ReadTitleInfos maps 27 named header
 * columns to their positions and keeps them in a static list. ReadInstance converts one split row
 * by looking up each column's position in that list, skipping any column the header lacks.
 * ReleaseTitleInfos clears the list, so rows can only be read between the two calls. Values are
 * scalars, raw strings, lists, a nested list and a dictionary, each built by the matching
 * LJStringConverter method.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtPItemTab : LJDtConfigTab
    {
        /// <summary>
        /// Holds 27 slots, one per expected column in the order added below, with -1 for a column
        /// the header lacks.
        /// </summary>
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            // An empty header returns false and leaves an empty list, not null.
            if (names.Count < 1)
                return false;

            // The order of these lookups fixes slot numbers 0 to 26 in ReadInstance; a new column
            // must be appended at the end and read from the next slot. Lookups are case-sensitive
            // and take the first matching header.
            titleIndex.Add(names.IndexOf("Id"));
            titleIndex.Add(names.IndexOf("Name"));
            titleIndex.Add(names.IndexOf("IconResId"));
            titleIndex.Add(names.IndexOf("Desc"));
            titleIndex.Add(names.IndexOf("DescStory"));
            titleIndex.Add(names.IndexOf("Type"));
            titleIndex.Add(names.IndexOf("Quality"));
            titleIndex.Add(names.IndexOf("Level"));
            titleIndex.Add(names.IndexOf("MaxCount"));
            titleIndex.Add(names.IndexOf("SellMoneyType"));
            titleIndex.Add(names.IndexOf("SellMoneys"));
            titleIndex.Add(names.IndexOf("MergeFormula"));
            titleIndex.Add(names.IndexOf("MergeDestinations"));
            titleIndex.Add(names.IndexOf("EquipHeros"));
            titleIndex.Add(names.IndexOf("DropMaps"));
            titleIndex.Add(names.IndexOf("Params"));
            titleIndex.Add(names.IndexOf("Energy"));
            titleIndex.Add(names.IndexOf("BattleSkillId"));
            titleIndex.Add(names.IndexOf("BattleItemImmediatelyUse"));
            titleIndex.Add(names.IndexOf("BattleItemModel"));
            titleIndex.Add(names.IndexOf("BattleItemType"));
            titleIndex.Add(names.IndexOf("LockLevel"));
            // The MergeCostGold column fills the MergeMoney property.
            titleIndex.Add(names.IndexOf("MergeCostGold"));
            titleIndex.Add(names.IndexOf("EnhanceEnergy"));
            titleIndex.Add(names.IndexOf("SpecialShopId"));
            titleIndex.Add(names.IndexOf("MaterialType"));
            titleIndex.Add(names.IndexOf("MergeItem"));


            return true;
        }
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }
        public static LJDtPItemTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtPItemTab instance = new LJDtPItemTab();
            // Each block runs only when its column was found; otherwise the property keeps 0,
            // false or null. A row shorter than a used position throws on the segments index.
            if (titleIndex[0] > -1)
                instance.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            if (titleIndex[2] > -1)
                instance.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[2]]);
            if (titleIndex[3] > -1)
                instance.Desc = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            if (titleIndex[4] > -1)
                instance.DescStory = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            if (titleIndex[5] > -1)
                instance.Type = LJStringConverter.StringToValue<byte>(segments[titleIndex[5]]);
            if (titleIndex[6] > -1)
                instance.Quality = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            if (titleIndex[7] > -1)
                instance.Level = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            if (titleIndex[8] > -1)
                instance.MaxCount = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            if (titleIndex[9] > -1)
                instance.SellMoneyType = LJStringConverter.StringToValue<byte>(segments[titleIndex[9]]);
            if (titleIndex[10] > -1)
                instance.SellMoneys = LJStringConverter.StringToString(segments[titleIndex[10]], checkSpecialChar);
            // MergeFormula is built as a dictionary from int keys to ushort values.
            if (titleIndex[11] > -1)
                instance.MergeFormula = LJStringConverter.StringToDictionary<int, ushort>(segments[titleIndex[11]]);
            if (titleIndex[12] > -1)
                instance.MergeDestinations = LJStringConverter.StringToList<int>(segments[titleIndex[12]]);
            // EquipHeros is the only column read as a list of lists.
            if (titleIndex[13] > -1)
                instance.EquipHeros = LJStringConverter.StringToListList<int>(segments[titleIndex[13]]);
            if (titleIndex[14] > -1)
                instance.DropMaps = LJStringConverter.StringToList<int>(segments[titleIndex[14]]);
            // Params is stored as raw text; any further parsing is left to callers.
            if (titleIndex[15] > -1)
                instance.Params = LJStringConverter.StringToString(segments[titleIndex[15]], checkSpecialChar);
            if (titleIndex[16] > -1)
                instance.Energy = LJStringConverter.StringToValue<ushort>(segments[titleIndex[16]]);
            if (titleIndex[17] > -1)
                instance.BattleSkillId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[17]]);
            // BattleItemImmediatelyUse is the only boolean column.
            if (titleIndex[18] > -1)
                instance.BattleItemImmediatelyUse = LJStringConverter.StringToValue<bool>(segments[titleIndex[18]]);
            if (titleIndex[19] > -1)
                instance.BattleItemModel = LJStringConverter.StringToValue<int>(segments[titleIndex[19]]);
            if (titleIndex[20] > -1)
                instance.BattleItemType = LJStringConverter.StringToValue<ushort>(segments[titleIndex[20]]);
            if (titleIndex[21] > -1)
                instance.LockLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[21]]);
            if (titleIndex[22] > -1)
                instance.MergeMoney = LJStringConverter.StringToValue<int>(segments[titleIndex[22]]);
            if (titleIndex[23] > -1)
                instance.EnhanceEnergy = LJStringConverter.StringToValue<ushort>(segments[titleIndex[23]]);
            if (titleIndex[24] > -1)
                instance.SpecialShopId = LJStringConverter.StringToValue<int>(segments[titleIndex[24]]);
            if (titleIndex[25] > -1)
                instance.MaterialType = LJStringConverter.StringToValue<int>(segments[titleIndex[25]]);
            if (titleIndex[26] > -1)
                instance.MergeItem = LJStringConverter.StringToList<int>(segments[titleIndex[26]]);

            return instance;
        }

        //实例字段
        public override int Key { get { return Id; } }
        /// <summary>
        /// Id also serves as Key.
        /// </summary>
        public int Id { get; protected set; }
        public string Name { get; protected set; }
        public int IconResId { get; protected set; }
        public string Desc { get; protected set; }
        public string DescStory { get; protected set; }
        /// <summary>
        /// Type is a byte, the same type as LJDtPItemCfg.ITEMTYPE_MATERIAL.
        /// </summary>
        public byte Type { get; protected set; }
        public byte Quality { get; protected set; }
        public int Level { get; protected set; }
        public int MaxCount { get; protected set; }
        public byte SellMoneyType { get; protected set; }
        /// <summary>
        /// SellMoneys stays unparsed text, while SellMoneyType is converted to a byte.
        /// </summary>
        public string SellMoneys { get; protected set; }
        public Dictionary<int, ushort> MergeFormula { get; protected set; }
        public List<int> MergeDestinations { get; protected set; }
        public List<List<int>> EquipHeros { get; protected set; }
        public List<int> DropMaps { get; protected set; }
        public string Params { get; protected set; }
        public ushort Energy { get; protected set; }
        public ushort BattleSkillId { get; protected set; }
        public bool BattleItemImmediatelyUse { get; protected set; }
        public int BattleItemModel { get; protected set; }
        public ushort BattleItemType { get; protected set; }
        public ushort LockLevel { get; protected set; }
        /// <summary>
        /// Filled from the MergeCostGold column, not from a column of the same name.
        /// </summary>
        public int MergeMoney { get; protected set; }

        public ushort EnhanceEnergy { get; protected set; }

        public int SpecialShopId { get; protected set; }

        /// <summary>
        /// Values 1 and 2 equal the engrave and avatar material constants declared in LJDtPItemCfg.
        /// </summary>
        public int MaterialType { get; protected set; }

        /// <summary>
        /// Filled from the MergeItem column as a list of ints, separate from MergeDestinations.
        /// </summary>
        public List<int> MergeItem { get; protected set; }
    }
}
