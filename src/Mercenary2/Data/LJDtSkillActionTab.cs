/*
 * Loads one skill-action row and lists the resources it needs. ReadTitleInfos maps the nine
 * columns by header name into the static titleIndex. ReadInstance converts one row through that
 * map, handing the EventList cell to LJSkillActionEventTab.StringToEventList, and
 * ReleaseTitleInfos clears the map. After loading, GetPreLoadEffect and GetPreLoadAudio walk the
 * parsed events and append resource names to a caller's list through AddRes. AddRes skips empty
 * names and repeats, so one list can gather names across many actions.
 */
using System;
using System.Collections.Generic;
using LogicBattleTool.Math;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One skill action: its timed events and the effects around it. The key is TabId.
    /// EventList cell: events separated by '|'; inside one, ',' separates type (SkillActionEventType),
    /// delay, target index, resource name, then arguments written name:arg1:arg2.
    /// </summary>
    public class LJDtSkillActionTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtSkillActionTab()
        {
        }

        public override int Key
        {
            // TabId is a ushort widened to int, so keys fall in 0 to 65535.
            get { return TabId; }
        }

        public ushort TabId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Parsed as FightNumber from LogicBattleTool.Math, not as float.
        /// </summary>
        public FightNumber EndTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// Null when the header has no EventList column; both preload methods check for that.
        /// </summary>
        public List<LJSkillActionEventTab> EventList
        {
            get;
            protected set;
        }

        public string MapEffect
        {
            get;
            protected set;
        }

        public bool IsReplayMapEffect
        {
            get;
            protected set;
        }

        public string AoeHitEffect
        {
            get;
            protected set;
        }

        public string AoeHitEffectChest
        {
            get;
            protected set;
        }

        public int CureCount
        {
            get;
            protected set;
        }

        public string DemageTime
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
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Slot numbers 0 to 8 follow this order, and ReadInstance reads titleIndex[n] by the
            // same numbers, so both lists must change together.
            titleIndex.Add(titleNamesList.IndexOf("TabId"));
            titleIndex.Add(titleNamesList.IndexOf("EndTime"));
            titleIndex.Add(titleNamesList.IndexOf("EventList"));
            titleIndex.Add(titleNamesList.IndexOf("MapEffect"));
            titleIndex.Add(titleNamesList.IndexOf("IsReplayMapEffect"));
            titleIndex.Add(titleNamesList.IndexOf("AoeHitEffect"));
            titleIndex.Add(titleNamesList.IndexOf("AoeHitEffectChest"));
            titleIndex.Add(titleNamesList.IndexOf("CureCount"));
            titleIndex.Add(titleNamesList.IndexOf("DemageTime"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtSkillActionTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtSkillActionTab reader = new LJDtSkillActionTab();
            if (titleIndex[0] > -1)
            {
                reader.TabId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.EndTime = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                // The whole cell is passed to StringToEventList, which builds the event list for
                // this action.
                reader.EventList = LJSkillActionEventTab.StringToEventList(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.MapEffect = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.IsReplayMapEffect = LJStringConverter.StringToValue<bool>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.AoeHitEffect = LJStringConverter.StringToString(segments[titleIndex[5]], checkSpecialChar);
            }

            if (titleIndex[6] > -1)
            {
                reader.AoeHitEffectChest = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }

            if (titleIndex[7] > -1)
            {
                reader.CureCount = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.DemageTime = LJStringConverter.StringToString(segments[titleIndex[8]], checkSpecialChar);
            }

            return reader;
        }


        /// <summary>
        /// Adds the effect resources this action shows: effect events, map and AoE hit effects.
        /// Names already in the list are not added twice.
        /// </summary>
        public void GetPreLoadEffect(ref List<string> effects)
        {
            // The three fixed effect names are added before the EventList check, so an action with
            // no events still contributes them. Example: MapEffect fx_a, an empty AoeHitEffect,
            // AoeHitEffectChest fx_c, and events PlayEffect fx_a and LineEffect fx_b. Starting
            // from an empty list, this gives fx_a, fx_c, fx_b.
            AddRes(effects, MapEffect);
            AddRes(effects, AoeHitEffect);
            AddRes(effects, AoeHitEffectChest);
            if (EventList == null)
            {
                return;
            }

            foreach (LJSkillActionEventTab item in EventList)
            {
                // Only these four event types supply effect names; every other type, PlayAudio
                // included, is skipped here.
                if (item.ActionEventType == SkillActionEventType.PlayEffect ||
                    item.ActionEventType == SkillActionEventType.PlayFireBallEffect ||
                    item.ActionEventType == SkillActionEventType.LineEffect ||
                    item.ActionEventType == SkillActionEventType.DeadEffect)
                {
                    AddRes(effects, item.ResName);
                }
            }
        }

        /// <summary>
        /// Adds the sound resources of the PlayAudio events.
        /// </summary>
        public void GetPreLoadAudio(ref List<string> audios)
        {
            // Audio comes only from events, so unlike GetPreLoadEffect, nothing at all is added
            // when EventList is null.
            if (EventList == null)
            {
                return;
            }

            foreach (LJSkillActionEventTab item in EventList)
            {
                if (item.ActionEventType == SkillActionEventType.PlayAudio)
                {
                    AddRes(audios, item.ResName);
                }
            }
        }

        private static void AddRes(List<string> list, string res)
        {
            // Null or empty names are skipped. Contains compares strings ordinally and
            // case-sensitively, so fx_A and fx_a are both kept. It also scans the whole list, so
            // each call costs time in proportion to the list's length.
            if (!string.IsNullOrEmpty(res) && !list.Contains(res))
            {
                list.Add(res);
            }
        }
    }
}
