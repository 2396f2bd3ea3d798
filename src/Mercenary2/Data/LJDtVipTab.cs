/*
 * Reads the VIP level sheet into LJDtVipTab rows holding per-level limits, counts, a float ratio
 * and on-off flags. ReadTitleInfos turns the header into fourteen column positions kept in a
 * static list. ReadInstance then converts each data line into a new row, each cell to its
 * property's type, using those positions. ReleaseTitleInfos clears the list. LJDtTabCfg makes
 * these calls in that order, and first trims a trailing '\r' from the last header cell and the
 * last row cell.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One VIP level row; the key is the VIP level.
    /// </summary>
    public class LJDtVipTab : LJDtConfigTab
    {
        /// <summary>
        /// Fourteen slots in the order of the Add calls, which differs from the declaration order
        /// of the properties.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtVipTab()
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

        /// <summary>
        /// A byte property, so it holds only 0 to 255.
        /// </summary>
        public byte SkillPointLimit
        {
            get;
            protected set;
        }

        public int WorldChatFreeNum
        {
            get;
            protected set;
        }

        public int DailySweepNum
        {
            get;
            protected set;
        }

        public int DailyResRobTickets
        {
            get;
            protected set;
        }

        public byte ExpeditionResetTimes
        {
            get;
            protected set;
        }

        /// <summary>
        /// The only fractional property; it is read with StringToValue&lt;float&gt;.
        /// </summary>
        public float RewardRatio
        {
            get;
            protected set;
        }

        public bool AutoFight
        {
            get;
            protected set;
        }

        public bool ActivityQuicken
        {
            get;
            protected set;
        }

        public bool LookSoulBox
        {
            get;
            protected set;
        }

        public bool OpenSoulBox
        {
            get;
            protected set;
        }

        public bool canWipeOutTenth
        {
            get;
            protected set;
        }

        public int ArenaReset
        {
            get;
            protected set;
        }

        public int ArenaBuyTicketLimit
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
            // An empty header returns false with the list left empty, so a later ReadInstance
            // would fail when it indexes slot 0.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Slots 0 to 11 follow the declarations except that DailySweepNum and
            // DailyResRobTickets come last, at slots 12 and 13, and ReadInstance reads them from
            // those slots. A new column must take the same slot in both methods.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("SkillPointLimit"));
            titleIndex.Add(titleNamesList.IndexOf("WorldChatFreeNum"));
            titleIndex.Add(titleNamesList.IndexOf("ExpeditionResetTimes"));
            titleIndex.Add(titleNamesList.IndexOf("RewardRatio"));
            titleIndex.Add(titleNamesList.IndexOf("AutoFight"));
            titleIndex.Add(titleNamesList.IndexOf("ActivityQuicken"));
            titleIndex.Add(titleNamesList.IndexOf("LookSoulBox"));
            titleIndex.Add(titleNamesList.IndexOf("OpenSoulBox"));
            titleIndex.Add(titleNamesList.IndexOf("canWipeOutTenth"));
            titleIndex.Add(titleNamesList.IndexOf("ArenaReset"));
            titleIndex.Add(titleNamesList.IndexOf("ArenaBuyTicketLimit"));
            titleIndex.Add(titleNamesList.IndexOf("DailySweepNum"));
            titleIndex.Add(titleNamesList.IndexOf("DailyResRobTickets"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtVipTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // With headers Id, AutoFight, DailySweepNum the slots are 0, -1, -1, -1, -1, 1, -1,
            // -1, -1, -1, -1, -1, 2, -1. A line of three cells, 2, then the flag cell, then 10,
            // sets Id 2, AutoFight from the flag cell and DailySweepNum 10.
            LJDtVipTab reader = new LJDtVipTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.SkillPointLimit = LJStringConverter.StringToValue<byte>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.WorldChatFreeNum = LJStringConverter.StringToValue<int>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.ExpeditionResetTimes = LJStringConverter.StringToValue<byte>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.RewardRatio = LJStringConverter.StringToValue<float>(segments[titleIndex[4]]);
            }

            // The five flags at slots 5 to 9 are converted by StringToValue<bool>; which spellings
            // it accepts is decided there.
            if (titleIndex[5] > -1)
            {
                reader.AutoFight = LJStringConverter.StringToValue<bool>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.ActivityQuicken = LJStringConverter.StringToValue<bool>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.LookSoulBox = LJStringConverter.StringToValue<bool>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.OpenSoulBox = LJStringConverter.StringToValue<bool>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.canWipeOutTenth = LJStringConverter.StringToValue<bool>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.ArenaReset = LJStringConverter.StringToValue<int>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                reader.ArenaBuyTicketLimit = LJStringConverter.StringToValue<int>(segments[titleIndex[11]]);
            }

            // Slot 12 is DailySweepNum even though it is declared fourth, matching its Add in
            // ReadTitleInfos.
            if (titleIndex[12] > -1)
            {
                reader.DailySweepNum = LJStringConverter.StringToValue<int>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.DailyResRobTickets = LJStringConverter.StringToValue<int>(segments[titleIndex[13]]);
            }

            return reader;
        }
    }
}
