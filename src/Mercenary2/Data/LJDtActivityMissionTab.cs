/*
 * One row of the activity-mission table, with static steps that parse it from tab-separated cells.
 * ReadTitleInfos records each known column's header position, or -1, in declaration order.
 * ReadInstance fills a new row from those positions using LJStringConverter for scalar, list and
 * dictionary cells, and ReleaseTitleInfos clears them. The positions are static, so the header
 * must be read before the rows, and only one load of this table can run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtActivityMissionTab : LJDtConfigTab
    {
        /// <summary>
        /// Column positions for the load in progress; null before ReadTitleInfos and after
        /// ReleaseTitleInfos.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtActivityMissionTab() { }

        /// <summary>
        /// ActivityType is a byte widened to int, so keys range from 0 to 255.
        /// </summary>
        public override int Key
        {
            get { return this.ActivityType; }
        }

        /// <summary>
        /// 活动类型ID，全局唯一
        /// </summary>
        public byte ActivityType { get; protected set; }
        /// <summary>
        /// 活动组ID，根据条件开启
        /// </summary>
        public Dictionary<byte, List<int>> MissionOpen1 { get; protected set; }
        /// <summary>
        /// 每小时最大挑战次数
        /// </summary>
        public List<byte> MissionLimit { get; protected set; }
        public string OpenTime { get; protected set; }
        public string CloseTime { get; protected set; }
        /// <summary>
        /// 每日挑战次数
        /// </summary>
        public List<byte> DailyLimit { get; protected set; }
        /// <summary>
        /// 挑战时间
        /// </summary>
        public float CdTime { get; protected set; }
        /// <summary>
        /// 活动图标ID
        /// </summary>
        public int Background { get; protected set; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string MissionName { get; protected set; }
        public List<int> ItemID { get; protected set; }
        public string ShowTime { get; protected set; }
        /// <summary>
        /// 活动开启等级
        /// </summary>
        public Int16 LevelLimit { get; protected set; }

        /// <summary>
        /// Fails only on an empty header; each missing column is stored as -1 and skipped by
        /// ReadInstance.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);

            if (titleNamesList.Count < 1)
            {
                return false;
            }

            // The twelve slots follow the property declaration order, which ReadInstance indexes
            // from 0 to 11.
            titleIndex.Add(titleNamesList.IndexOf("ActivityType"));
            titleIndex.Add(titleNamesList.IndexOf("MissionOpen1"));
            titleIndex.Add(titleNamesList.IndexOf("MissionLimit"));
            titleIndex.Add(titleNamesList.IndexOf("OpenTime"));
            titleIndex.Add(titleNamesList.IndexOf("CloseTime"));
            titleIndex.Add(titleNamesList.IndexOf("DailyLimit"));
            titleIndex.Add(titleNamesList.IndexOf("CdTime"));
            titleIndex.Add(titleNamesList.IndexOf("Background"));
            titleIndex.Add(titleNamesList.IndexOf("MissionName"));
            titleIndex.Add(titleNamesList.IndexOf("ItemID"));
            titleIndex.Add(titleNamesList.IndexOf("ShowTime"));
            titleIndex.Add(titleNamesList.IndexOf("LevelLimit"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first, and each row needs a cell at every column index that was
        /// found; checkSpecialChar reaches only the string cells.
        /// </summary>
        public static LJDtActivityMissionTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtActivityMissionTab instance = new LJDtActivityMissionTab();

            if (titleIndex[0] > -1)
            {
                instance.ActivityType = LJStringConverter.StringToValue<byte>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                // MissionOpen1 and the list properties stay null, not empty, when their column is
                // absent.
                instance.MissionOpen1 = LJStringConverter.StringToListDictionary<byte, int>(segments[titleIndex[1]]);
            }
            if (titleIndex[2] > -1)
            {
                instance.MissionLimit = LJStringConverter.StringToList<byte>(segments[titleIndex[2]]);
            }
            if (titleIndex[3] > -1)
            {
                instance.OpenTime = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }
            if (titleIndex[4] > -1)
            {
                instance.CloseTime = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }
            if (titleIndex[5] > -1)
            {
                instance.DailyLimit = LJStringConverter.StringToList<byte>(segments[titleIndex[5]]);
            }
            if (titleIndex[6] > -1)
            {
                // CdTime is the one floating-point cell; LevelLimit below is read as a 16-bit
                // integer.
                instance.CdTime = LJStringConverter.StringToValue<float>(segments[titleIndex[6]]);
            }
            if (titleIndex[7] > -1)
            {
                instance.Background = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }
            if (titleIndex[8] > -1)
            {
                instance.MissionName = LJStringConverter.StringToString(segments[titleIndex[8]], checkSpecialChar);
            }
            if (titleIndex[9] > -1)
            {
                instance.ItemID = LJStringConverter.StringToList<int>(segments[titleIndex[9]]);
            }
            if (titleIndex[10] > -1)
            {
                instance.ShowTime = LJStringConverter.StringToString(segments[titleIndex[10]], checkSpecialChar);
            }
            if (titleIndex[11] > -1)
            {
                instance.LevelLimit = LJStringConverter.StringToValue<Int16>(segments[titleIndex[11]]);
            }

            return instance;
        }
    }
}
