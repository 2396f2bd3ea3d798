/*
 * Turns the main task sheet into LJDtTaskMainTab rows through three static steps that LJDtTabCfg
 * binds by name and signature through reflection. Renaming any of them, or changing its
 * parameters, breaks that binding. ReadTitleInfos maps the header to one column per property,
 * ReadInstance builds a row per data line from that map, and ReleaseTitleInfos drops the map. The
 * map is a static list, so ReadInstance depends on ReadTitleInfos having run for the current
 * sheet. Setters are protected, so outside code sees each loaded row as read-only.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One main task row.
    /// </summary>
    public class LJDtTaskMainTab : LJDtConfigTab
    {
        /// <summary>
        /// Ten slots in the order of the Add calls below; each is a column index into segments, or
        /// -1 when the header lacks that name.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtTaskMainTab()
        {
        }

        public override int Key
        {
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        public string TaskName
        {
            get;
            protected set;
        }

        public string TaskInfo
        {
            get;
            protected set;
        }

        public int TaskIcon
        {
            get;
            protected set;
        }

        public int EventType
        {
            get;
            protected set;
        }

        public int CompleteValue
        {
            get;
            protected set;
        }

        public int AwardId
        {
            get;
            protected set;
        }

        public string AchievementId
        {
            get;
            protected set;
        }

        public int SpecalType
        {
            get;
            protected set;
        }

        public string ExcutePars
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
            // Only an empty header is rejected. A header with none of the expected names still
            // passes and gives ten -1 slots, so every row comes out with default values.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Renaming a column in the sheet without changing its string here turns its slot into
            // -1, and the property silently keeps its default.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("TaskName"));
            titleIndex.Add(titleNamesList.IndexOf("TaskInfo"));
            titleIndex.Add(titleNamesList.IndexOf("TaskIcon"));
            titleIndex.Add(titleNamesList.IndexOf("EventType"));
            titleIndex.Add(titleNamesList.IndexOf("CompleteValue"));
            titleIndex.Add(titleNamesList.IndexOf("AwardId"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementId"));
            titleIndex.Add(titleNamesList.IndexOf("SpecalType"));
            titleIndex.Add(titleNamesList.IndexOf("ExcutePars"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtTaskMainTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // Always returns a new row, never null; blank lines are dropped earlier by LJDtTabCfg.
            LJDtTaskMainTab reader = new LJDtTaskMainTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.TaskName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.TaskInfo = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.TaskIcon = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.EventType = LJStringConverter.StringToValue<int>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.CompleteValue = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.AwardId = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }

            // AchievementId is kept as text and goes through the special-character check like the
            // other strings, while SpecalType at slot 8 is read as an int.
            if (titleIndex[7] > -1)
            {
                reader.AchievementId = LJStringConverter.StringToString(segments[titleIndex[7]], checkSpecialChar);
            }

            if (titleIndex[8] > -1)
            {
                reader.SpecalType = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            }

            // Slot 9 is the last. A new property needs its Add in ReadTitleInfos at the same
            // position as its read here, or the slots shift.
            if (titleIndex[9] > -1)
            {
                reader.ExcutePars = LJStringConverter.StringToString(segments[titleIndex[9]], checkSpecialChar);
            }

            return reader;
        }
    }
}
