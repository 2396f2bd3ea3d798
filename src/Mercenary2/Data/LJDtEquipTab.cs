/*
 * Parses equipment config rows from a text table into typed properties. ReadTitleInfos maps each
 * of seventeen header names to a column position in a static list. ReadInstance reads one row
 * through that map, converting each cell with the LJStringConverter method for its property's
 * type. ReleaseTitleInfos then drops the map. Because all rows share the map, one table is read at
 * a time, in that order.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One equipment row. AttrTypes and EnhanceAttr map an attribute id to its value.
    /// </summary>
    public class LJDtEquipTab : LJDtConfigTab
    {
        /// <summary>
        /// This is null outside the span from ReadTitleInfos to ReleaseTitleInfos, and ReadInstance
        /// cannot run then.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtEquipTab()
        {
        }

        public override int Key
        {
            // Id is a ushort widened to int, so keys run from 0 to 65535.
            get { return Id; }
        }

        public ushort Id
        {
            get;
            protected set;
        }

        public string Name
        {
            get;
            protected set;
        }

        public string Desc
        {
            get;
            protected set;
        }

        public byte Quality
        {
            get;
            protected set;
        }

        public int IconResId
        {
            get;
            protected set;
        }

        public ushort EquipLevel
        {
            get;
            protected set;
        }

        /// <summary>
        /// This is null when the table has no AttrTypes column, and the same holds for every list
        /// and dictionary property below.
        /// </summary>
        public Dictionary<byte, float> AttrTypes
        {
            get;
            protected set;
        }

        public Dictionary<byte, float> EnhanceAttr
        {
            get;
            protected set;
        }

        public float FightCapacity
        {
            get;
            protected set;
        }

        public float EnhanceFightCapacity
        {
            get;
            protected set;
        }

        public Dictionary<int, ushort> MergeFormula
        {
            get;
            protected set;
        }

        public List<int> MergeDestinations
        {
            get;
            protected set;
        }

        public List<List<int>> EquipHeros
        {
            get;
            protected set;
        }

        public Dictionary<int, List<int>> EngraveMaterial
        {
            get;
            protected set;
        }

        public string SellMoneys
        {
            get;
            protected set;
        }

        public bool IsExclusive
        {
            get;
            protected set;
        }

        public int DonateEnergy
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            // List<string>.IndexOf matches header names exactly and case-sensitively, and a
            // repeated header resolves to its first column.
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                // On empty headers titleIndex stays empty, so ReadInstance must not be called,
                // because it would index past the list.
                return false;
            }
            // Example: headers [Id, Quality, Name] give slot 0 = 0, slot 1 = 2, slot 3 = 1 and -1
            // in every other slot. The row [7, 3, Sword] then fills Id 7, Quality 3 and Name, and
            // every other property keeps its default.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("Quality"));
            titleIndex.Add(titleNamesList.IndexOf("IconResId"));
            titleIndex.Add(titleNamesList.IndexOf("EquipLevel"));
            titleIndex.Add(titleNamesList.IndexOf("AttrTypes"));
            titleIndex.Add(titleNamesList.IndexOf("EnhanceAttr"));
            titleIndex.Add(titleNamesList.IndexOf("FightCapacity"));
            titleIndex.Add(titleNamesList.IndexOf("EnhanceFightCapacity"));
            titleIndex.Add(titleNamesList.IndexOf("MergeFormula"));
            titleIndex.Add(titleNamesList.IndexOf("MergeDestinations"));
            titleIndex.Add(titleNamesList.IndexOf("EquipHeros"));
            titleIndex.Add(titleNamesList.IndexOf("EngraveMaterial"));
            titleIndex.Add(titleNamesList.IndexOf("SellMoneys"));
            titleIndex.Add(titleNamesList.IndexOf("IsExclusive"));
            titleIndex.Add(titleNamesList.IndexOf("DonateEnergy"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtEquipTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtEquipTab reader = new LJDtEquipTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                // Name, Desc and SellMoneys are the only cells given checkSpecialChar; every other
                // cell is parsed by its type alone.
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Desc = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.Quality = LJStringConverter.StringToValue<byte>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.EquipLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.AttrTypes = LJStringConverter.StringToDictionary<byte, float>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.EnhanceAttr = LJStringConverter.StringToDictionary<byte, float>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.FightCapacity = LJStringConverter.StringToValue<float>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.EnhanceFightCapacity = LJStringConverter.StringToValue<float>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.MergeFormula = LJStringConverter.StringToDictionary<int, ushort>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                reader.MergeDestinations = LJStringConverter.StringToList<int>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                // Each cell's whole text goes to one converter call, and LJStringConverter decides
                // how it splits into entries.
                reader.EquipHeros = LJStringConverter.StringToListList<int>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                // The converter takes int keys and int values and yields a list per key, matching
                // the property's Dictionary<int, List<int>>.
                reader.EngraveMaterial = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                reader.SellMoneys = LJStringConverter.StringToString(segments[titleIndex[14]], checkSpecialChar);
            }

            if (titleIndex[15] > -1)
            {
                // A bool cell goes through the same StringToValue as the numeric cells.
                reader.IsExclusive = LJStringConverter.StringToValue<bool>(segments[titleIndex[15]]);
            }

            if (titleIndex[16] > -1)
            {
                reader.DonateEnergy = LJStringConverter.StringToValue<int>(segments[titleIndex[16]]);
            }

            // Each property is filled on its own, so a table may carry any subset of the seventeen
            // columns in any order. Every column position that was found must lie within segments,
            // because indexing is done without a length check.
            return reader;
        }
    }
}
