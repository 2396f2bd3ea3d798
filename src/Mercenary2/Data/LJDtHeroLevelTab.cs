/*
 * Converts one hero level table row, given as string segments, into an LJDtHeroLevelTab keyed by
 * its level. ReadTitleInfos records the column of each of the seven fields in a static list every
 * caller shares, and it must succeed before ReadInstance is called. ReleaseTitleInfos clears that
 * list. Every field is an unsigned integer, so no field here passes checkSpecialChar on.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;


namespace Cymevel.Mercenary2.Data
{
    public class LJDtHeroLevelTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtHeroLevelTab()
            : base()
        {
        }

        /// <summary>
        /// Level is a UInt16 widened to Int32 here, so each level from 0 to 65535 becomes the same
        /// number as its key; level 12 gives key 12.
        /// </summary>
        public override Int32 Key
        {
            get
            {
                return this.Level;
            }
        }

        /// <summary>
        /// Level
        /// </summary>
        public UInt16 Level
        {
            get;
            protected set;
        }


        /// <summary>
        /// Exp
        /// </summary>
        public UInt32 Exp
        {
            get;
            protected set;
        }

        /// <summary>
        /// Skill1
        /// </summary>
        public UInt16 Skill1
        {
            get;
            protected set;
        }

        /// <summary>
        /// Skill2
        /// </summary>
        public UInt16 Skill2
        {
            get;
            protected set;
        }

        /// <summary>
        /// Skill3
        /// </summary>
        public UInt16 Skill3
        {
            get;
            protected set;
        }

        /// <summary>
        /// Skill4
        /// </summary>
        public UInt16 Skill4
        {
            get;
            protected set;
        }

        /// <summary>
        /// EquipEnhance
        /// </summary>
        public UInt16 EquipEnhance
        {
            get;
            protected set;
        }


        /// <summary>
        /// Appends one slot per field in the order Level, Exp, Skill1 to Skill4, EquipEnhance.
        /// ReadInstance reads slots by these positions, so both methods must keep the same order. A
        /// header missing from titleNames gives -1.
        /// </summary>
        public static Boolean ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<Int32>();
            List<string> stringList = new List<String>(titleNames);

            if (stringList.Count < 1)
            {
                return false;
            }

            titleIndex.Add(stringList.IndexOf("Level"));
            titleIndex.Add(stringList.IndexOf("Exp"));
            titleIndex.Add(stringList.IndexOf("Skill1"));
            titleIndex.Add(stringList.IndexOf("Skill2"));
            titleIndex.Add(stringList.IndexOf("Skill3"));
            titleIndex.Add(stringList.IndexOf("Skill4"));
            titleIndex.Add(stringList.IndexOf("EquipEnhance"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Fields whose column is absent stay 0. Example: headers {"Level","Exp"} and segments
        /// {"3","150"} give Level=3, Exp=150 and key 3, while Skill1 to Skill4 and EquipEnhance
        /// stay 0.
        /// </summary>
        public static LJDtHeroLevelTab ReadInstance(string[] segments, Boolean checkSpecialChar)
        {
            LJDtHeroLevelTab configTab = new LJDtHeroLevelTab();

            if (titleIndex[0] > -1)
            {
                configTab.Level = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                // Exp is the only UInt32 field; the others are UInt16.
                configTab.Exp = LJStringConverter.StringToValue<UInt32>(segments[titleIndex[1]]);
            }
            if (titleIndex[2] > -1)
            {
                configTab.Skill1 = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[2]]);
            }
            if (titleIndex[3] > -1)
            {
                configTab.Skill2 = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[3]]);
            }
            if (titleIndex[4] > -1)
            {
                configTab.Skill3 = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[4]]);
            }
            if (titleIndex[5] > -1)
            {
                configTab.Skill4 = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[5]]);
            }
            if (titleIndex[6] > -1)
            {
                configTab.EquipEnhance = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[6]]);
            }

            return configTab;
        }

    }
}
