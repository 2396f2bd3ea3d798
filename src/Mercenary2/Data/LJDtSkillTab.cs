/*
 * Reads one skill row. ReadTitleInfos records where each of the eleven named columns sits in the
 * header, ReadInstance converts one row's cells through those positions, and ReleaseTitleInfos
 * clears them. The position list is static, so all skill rows share whichever header was read
 * last. Text cells go through StringToString with checkSpecialChar, list and map cells through the
 * list converters, and the rest through StringToValue.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One skill row. Attribute maps an attribute id to [base, growth per level].
    /// </summary>
    public class LJDtSkillTab : LJDtConfigTab
    {
        /// <summary>
        /// Null until ReadTitleInfos runs and again after ReleaseTitleInfos; ReadInstance needs it
        /// set.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtSkillTab()
        {
        }

        public override int Key
        {
            // Id is ushort, so keys widen to int in 0 to 65535.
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

        public string MinuteDesc
        {
            get;
            protected set;
        }

        public string LevelUpHint
        {
            get;
            protected set;
        }

        public int IconResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Kept apart from Id; the row key never uses it.
        /// </summary>
        public ushort BattleSkillId
        {
            get;
            protected set;
        }

        public List<int> BuffId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Like BuffId, this stays null when the header has no matching column, so callers reading
        /// it must allow for null.
        /// </summary>
        public Dictionary<ushort, List<float>> Attribute
        {
            get;
            protected set;
        }

        public float SkillCapacity
        {
            get;
            protected set;
        }

        public bool bReplace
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
            List<string> titleNamesList = new List<string>(titleNames);
            // An empty header array returns false and leaves titleIndex as an empty list, so
            // ReadInstance would then fail on slot 0.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Eleven slots, 0 for Id through 10 for bReplace. A header name that differs only by
            // case gives -1, just as an absent one does.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("MinuteDesc"));
            titleIndex.Add(titleNamesList.IndexOf("LevelUpHint"));
            titleIndex.Add(titleNamesList.IndexOf("IconResId"));
            titleIndex.Add(titleNamesList.IndexOf("BattleSkillId"));
            titleIndex.Add(titleNamesList.IndexOf("BuffId"));
            titleIndex.Add(titleNamesList.IndexOf("Attribute"));
            titleIndex.Add(titleNamesList.IndexOf("SkillCapacity"));
            titleIndex.Add(titleNamesList.IndexOf("bReplace"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtSkillTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtSkillTab reader = new LJDtSkillTab();
            if (titleIndex[0] > -1)
            {
                // Cells are fetched by mapped position, so a row with fewer cells than its highest
                // mapped column index plus one throws index out of range.
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Desc = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.MinuteDesc = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.LevelUpHint = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }

            if (titleIndex[5] > -1)
            {
                reader.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.BattleSkillId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                // BuffId and Attribute are the two collection cells; they go through StringToList
                // and StringToListDictionary instead of StringToValue.
                reader.BuffId = LJStringConverter.StringToList<int>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.Attribute = LJStringConverter.StringToListDictionary<ushort, float>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.SkillCapacity = LJStringConverter.StringToValue<float>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                // Parsed through StringToValue<bool>, so the accepted spellings are whatever
                // LJStringConverter allows.
                reader.bReplace = LJStringConverter.StringToValue<bool>(segments[titleIndex[10]]);
            }

            return reader;
        }
    }
}
