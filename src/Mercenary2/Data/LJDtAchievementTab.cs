/*
 * One row of the achievement table, with the static steps used to parse it. ReadTitleInfos
 * records, in a fixed order, where each known column sits in the header, or -1 when it is absent.
 * ReadInstance uses those positions to fill a new row, and fields for missing columns keep their
 * defaults; ReleaseTitleInfos then discards the positions. Because the positions live in one
 * static list, a table's header must be read before its rows, and two loads of this table cannot
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtAchievementTab : LJDtConfigTab
    {
        /// <summary>
        /// Column positions in the slot order ReadTitleInfos adds them; null outside a load.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtAchievementTab() { }

        /// <summary>
        /// The key is Id, so when rows are added by key, the first row with each Id is kept.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; protected set; }
        /// <summary>
        /// 成就ID
        /// </summary>
        public string AchievementID { get; protected set; }
        /// <summary>
        /// 成就图标
        /// </summary>
        public int Icon { get; protected set; }
        /// <summary>
        /// 成就名称
        /// </summary>
        public string Name { get; protected set; }
        /// <summary>
        /// 成就描述
        /// </summary>
        public string Desc { get; protected set; }
        /// <summary>
        /// 事件类型
        /// </summary>
        public int EventType { get; protected set; }
        /// <summary>
        /// 目标数量
        /// </summary>
        public int TargetNum { get; protected set; }
        /// <summary>
        /// 参数类型（用于判断）
        /// </summary>
        public int ParamType { get; protected set; }

        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);

            // Only an empty header array fails; a header that lacks some of the columns still
            // succeeds, with -1 in those slots.
            if (titleNamesList.Count < 1)
            {
                return false;
            }

            // ReadInstance indexes by this slot order: the AchievementKey column fills
            // AchievementID, slot 2 holds the name and slot 3 the icon, which differs from the
            // order the properties are declared in.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementKey"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementName"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementIcon"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementDesc"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementEvent"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementTargetNum"));
            titleIndex.Add(titleNamesList.IndexOf("AchievementParam"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first, and each row must have a cell at every column index that
        /// was found. checkSpecialChar is passed through to each string cell.
        /// </summary>
        public static LJDtAchievementTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtAchievementTab instance = new LJDtAchievementTab();

            if (titleIndex[0] > -1)
            {
                instance.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                instance.AchievementID = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }
            if (titleIndex[2] > -1)
            {
                instance.Name = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }
            if (titleIndex[3] > -1)
            {
                instance.Icon = LJStringConverter.StringToValue<int>(segments[titleIndex[3]]);
            }
            if (titleIndex[4] > -1)
            {
                instance.Desc = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }
            if (titleIndex[5] > -1)
            {
                instance.EventType = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }
            if (titleIndex[6] > -1)
            {
                instance.TargetNum = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }
            if (titleIndex[7] > -1)
            {
                instance.ParamType = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }

            return instance;
        }
    }
}
