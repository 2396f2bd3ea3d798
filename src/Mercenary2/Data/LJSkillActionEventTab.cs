using System.Collections.Generic;
using LogicBattleTool.Math;
using UnityEngine;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One timed event of a skill action, read from the EventList cell of the skill action table.
    /// </summary>
    public class LJSkillActionEventTab
    {
        public SkillActionEventType ActionEventType { get; protected set; }

        /// <summary>
        /// Time after the action starts at which the event fires.
        /// </summary>
        public FightNumber DeLayTime { get; protected set; }

        /// <summary>
        /// Index into the action's targets; negative for none.
        /// </summary>
        public int TargetIndex { get; protected set; }

        public string ResName { get; protected set; }

        /// <summary>
        /// Arguments by name, e.g. "color" → (Arg1 material name, Arg2 color).
        /// </summary>
        public Dictionary<string, LJSkillActionEventArgumentTab> EventArguments { get; protected set; }

        /// <summary>
        /// "type,delay,target,res[,name:arg1:arg2...]|..." — see LJDtSkillActionTab.
        /// </summary>
        public static List<LJSkillActionEventTab> StringToEventList(string s)
        {
            List<LJSkillActionEventTab> list = new List<LJSkillActionEventTab>();
            if (string.IsNullOrEmpty(s) || s.Trim().Length == 0)
            {
                return list;
            }

            foreach (string item in s.Trim().Split('|'))
            {
                string[] fields = item.Split(',');
                LJSkillActionEventTab tab = new LJSkillActionEventTab();
                tab.ActionEventType = (SkillActionEventType)LJStringConverter.StringToValue<int>(fields[0]);
                tab.DeLayTime = fields.Length > 1 ? LJStringConverter.StringToValue<FightNumber>(fields[1]) : new FightNumber(0);
                tab.TargetIndex = fields.Length > 2 ? LJStringConverter.StringToValue<int>(fields[2]) : 0;
                tab.ResName = fields.Length > 3 ? LJStringConverter.StringToString(fields[3], false) : string.Empty;
                tab.EventArguments = new Dictionary<string, LJSkillActionEventArgumentTab>();
                for (int i = 4; i < fields.Length; i++)
                {
                    string[] parts = fields[i].Split(':');
                    if (parts[0].Length == 0 || tab.EventArguments.ContainsKey(parts[0]))
                    {
                        continue;
                    }
                    tab.EventArguments[parts[0]] = new LJSkillActionEventArgumentTab(
                        parts.Length > 1 ? parts[1] : string.Empty,
                        parts.Length > 2 ? parts[2] : string.Empty);
                }
                list.Add(tab);
            }
            return list;
        }
    }

    /// <summary>
    /// One named argument of a skill action event.
    /// </summary>
    public class LJSkillActionEventArgumentTab
    {
        public LJSkillActionEventArgumentTab(string arg1, string arg2)
        {
            Arg1 = arg1;
            Arg2 = arg2;
        }

        public string Arg1 { get; protected set; }
        public string Arg2 { get; protected set; }

        /// <summary>
        /// Hex "RRGGBB" or "RRGGBBAA"; anything else gives white.
        /// </summary>
        public static Color StringToColor(string s)
        {
            if (s == null || (s.Length != 6 && s.Length != 8))
            {
                return new Color(1f, 1f, 1f, 1f);
            }

            float[] c = new float[] { 1f, 1f, 1f, 1f };
            for (int i = 0; i < s.Length / 2; i++)
            {
                c[i] = System.Convert.ToInt32(s.Substring(i * 2, 2), 16) / 255f;
            }
            return new Color(c[0], c[1], c[2], c[3]);
        }
    }
}
