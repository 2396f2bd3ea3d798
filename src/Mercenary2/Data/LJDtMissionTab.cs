/*
 * Builds mission rows from header-indexed text. ReadTitleInfos records, in the static titleIndex,
 * where each of the fifteen columns sits among the header names. ReadInstance then reads one split
 * line, converting every present column to its property type: numbers and flags through
 * StringToValue, names through StringToString, and id lists through StringToList. Absent columns
 * keep their property's default. titleIndex must be filled before any ReadInstance call.
 * ReleaseTitleInfos sets it back to null, after which ReadInstance throws until the headers are
 * read again. Because the state is static, this type handles one header layout at a time.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One mission row. MonsterGroupID lists the monster teams fought wave by wave.
    /// </summary>
    public class LJDtMissionTab : LJDtConfigTab
    {
        /// <summary>
        /// Fifteen slots, ordered like the property declarations from Id through
        /// FightLimitTimesEveryDay. Each holds a header position or -1.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMissionTab()
        {
        }

        /// <summary>
        /// Id is already an int, so the key is returned unchanged and may be negative.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        public string MissionName
        {
            get;
            protected set;
        }

        public byte MissionType
        {
            get;
            protected set;
        }

        public int DataID
        {
            get;
            protected set;
        }

        public ushort SceneId
        {
            get;
            protected set;
        }

        public int Chapters
        {
            get;
            protected set;
        }

        public int MapId
        {
            get;
            protected set;
        }

        public bool IsBoss
        {
            get;
            protected set;
        }

        public bool IsHorizonBoss
        {
            get;
            protected set;
        }

        public List<int> MonsterGroupID
        {
            get;
            protected set;
        }

        public List<int> ShowMonster
        {
            get;
            protected set;
        }

        public List<ushort> BossDrop
        {
            get;
            protected set;
        }

        public int Cost
        {
            get;
            protected set;
        }

        public int CostWin
        {
            get;
            protected set;
        }

        public int FightLimitTimesEveryDay
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // Built anew on each call, so a second header array fully replaces the first layout.
            // An empty array returns false and leaves this list empty.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // The order of these calls fixes the slot numbers that ReadInstance uses. Inserting a
            // column means adding its IndexOf here and its read below at the same slot. Example: a
            // header array holding only MapId and Id yields slot 6 = 0, slot 0 = 1, and -1
            // everywhere else.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("MissionName"));
            titleIndex.Add(titleNamesList.IndexOf("MissionType"));
            titleIndex.Add(titleNamesList.IndexOf("DataID"));
            titleIndex.Add(titleNamesList.IndexOf("SceneId"));
            titleIndex.Add(titleNamesList.IndexOf("Chapters"));
            titleIndex.Add(titleNamesList.IndexOf("MapId"));
            titleIndex.Add(titleNamesList.IndexOf("IsBoss"));
            titleIndex.Add(titleNamesList.IndexOf("IsHorizonBoss"));
            titleIndex.Add(titleNamesList.IndexOf("MonsterGroupID"));
            titleIndex.Add(titleNamesList.IndexOf("ShowMonster"));
            titleIndex.Add(titleNamesList.IndexOf("BossDrop"));
            titleIndex.Add(titleNamesList.IndexOf("Cost"));
            titleIndex.Add(titleNamesList.IndexOf("CostWin"));
            titleIndex.Add(titleNamesList.IndexOf("FightLimitTimesEveryDay"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMissionTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMissionTab reader = new LJDtMissionTab();
            // With the layout above, the row "12", "3" sets MapId to 12 and Id to 3. Every other
            // property stays at 0, false or null.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.MissionName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                // MissionType is a byte, so the column holds values from 0 to 255.
                reader.MissionType = LJStringConverter.StringToValue<byte>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.DataID = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                // SceneId is read as ushort, unlike the int MapId and DataID.
                reader.SceneId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Chapters = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.MapId = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                // IsBoss and IsHorizonBoss are separate columns, each converted on its own. One
                // may be true while the other stays false.
                reader.IsBoss = LJStringConverter.StringToValue<bool>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.IsHorizonBoss = LJStringConverter.StringToValue<bool>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                // MonsterGroupID and ShowMonster are separate int lists read from their own
                // columns. A missing ShowMonster column leaves it null even when MonsterGroupID is
                // present.
                reader.MonsterGroupID = LJStringConverter.StringToList<int>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.ShowMonster = LJStringConverter.StringToList<int>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                // BossDrop is the only list here with ushort items rather than int.
                reader.BossDrop = LJStringConverter.StringToList<ushort>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                // Cost, CostWin and FightLimitTimesEveryDay are plain ints. A missing column
                // leaves its value at 0.
                reader.Cost = LJStringConverter.StringToValue<int>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.CostWin = LJStringConverter.StringToValue<int>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                reader.FightLimitTimesEveryDay = LJStringConverter.StringToValue<int>(segments[titleIndex[14]]);
            }

            return reader;
        }
    }
}
