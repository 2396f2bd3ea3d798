/*
 * Loads monster rows: identity, display and camera settings, four skills with their levels, and
 * twenty-seven FightNumber battle attributes. ReadTitleInfos matches fifty-seven header names and
 * stores each one's position in the static titleIndex. ReadInstance then converts one split line
 * with those positions: numbers, flags and FightNumber values go through StringToValue, and the
 * three text columns go through StringToString with the caller's checkSpecialChar flag. A column
 * absent from the header leaves its property at the type default. ReleaseTitleInfos clears the
 * positions, so the order of use is headers, then rows, then release.
 */
using System;
using System.Collections.Generic;
using LogicBattleTool.Math;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One monster row: battle attributes, skills with levels and display settings.
    /// </summary>
    public class LJDtMonsterTab : LJDtConfigTab
    {
        /// <summary>
        /// Fifty-seven slots, 0 to 56, in the same order as the property declarations. Each holds a
        /// header position or -1. Static, so shared by every LJDtMonsterTab and valid for one
        /// header layout at a time.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMonsterTab()
        {
        }

        /// <summary>
        /// Widens the ushort Id, so keys range from 0 to 65535.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public ushort Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// Type and MonsterType are distinct byte columns with distinct slots, 1 and 6. Each is
        /// read separately.
        /// </summary>
        public byte Type
        {
            get;
            protected set;
        }

        public byte AttackRange
        {
            get;
            protected set;
        }

        public ushort Level
        {
            get;
            protected set;
        }

        public byte Quality
        {
            get;
            protected set;
        }

        public byte Star
        {
            get;
            protected set;
        }

        public byte MonsterType
        {
            get;
            protected set;
        }

        /// <summary>
        /// Boss is a flag column in slot 7, separate from the int BossSound in slot 8.
        /// </summary>
        public bool Boss
        {
            get;
            protected set;
        }

        public int BossSound
        {
            get;
            protected set;
        }

        public int IconResId
        {
            get;
            protected set;
        }

        public int ModelResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Scale is the only float column. It is parsed by StringToValue&lt;float&gt;.
        /// </summary>
        public float Scale
        {
            get;
            protected set;
        }

        public bool DontMove
        {
            get;
            protected set;
        }

        public bool DontRotation
        {
            get;
            protected set;
        }

        /// <summary>
        /// DropAtCenter is stored as a byte, not a bool, so values other than 0 and 1 pass through
        /// unchanged.
        /// </summary>
        public byte DropAtCenter
        {
            get;
            protected set;
        }

        /// <summary>
        /// PveCameraDis and PveCameraHeight are stored as the text from StringToString. No number
        /// is parsed here.
        /// </summary>
        public string PveCameraDis
        {
            get;
            protected set;
        }

        public string PveCameraHeight
        {
            get;
            protected set;
        }

        /// <summary>
        /// The four skills come as id and level pairs in adjacent slots: 17 and 18, 19 and 20, 21
        /// and 22, 23 and 24, 25 and 26. Ids are ushort and levels are byte. Each slot is checked
        /// alone, so a skill id can be set while its level column is absent and stays 0.
        /// </summary>
        public ushort NormalSkill
        {
            get;
            protected set;
        }

        public byte NormalSkillLevel
        {
            get;
            protected set;
        }

        public ushort ActiveSkill
        {
            get;
            protected set;
        }

        public byte ActiveSkillLevel
        {
            get;
            protected set;
        }

        public ushort Skill1
        {
            get;
            protected set;
        }

        public byte Skill1Level
        {
            get;
            protected set;
        }

        public ushort Skill2
        {
            get;
            protected set;
        }

        public byte Skill2Level
        {
            get;
            protected set;
        }

        public ushort Skill3
        {
            get;
            protected set;
        }

        public byte Skill3Level
        {
            get;
            protected set;
        }

        /// <summary>
        /// BuffId is kept as text, not a number or list, and goes through StringToString like the
        /// camera columns.
        /// </summary>
        public string BuffId
        {
            get;
            protected set;
        }

        /// <summary>
        /// InitEp (slot 28) is an int, and BekillEpType (slot 29) is a byte.
        /// </summary>
        public int InitEp
        {
            get;
            protected set;
        }

        public byte BekillEpType
        {
            get;
            protected set;
        }

        /// <summary>
        /// From Strength through BodyRadius, all twenty-seven attributes are FightNumber values in
        /// slots 30 to 56. They are converted by StringToValue&lt;FightNumber&gt;, so their text
        /// form is whatever that converter accepts for the type.
        /// </summary>
        public FightNumber Strength
        {
            get;
            protected set;
        }

        public FightNumber Agility
        {
            get;
            protected set;
        }

        public FightNumber Intelligence
        {
            get;
            protected set;
        }

        public FightNumber Health
        {
            get;
            protected set;
        }

        public FightNumber PhyAttact
        {
            get;
            protected set;
        }

        public FightNumber PhyArmor
        {
            get;
            protected set;
        }

        public FightNumber PhyCritical
        {
            get;
            protected set;
        }

        public FightNumber ManaAttact
        {
            get;
            protected set;
        }

        public FightNumber ManaResistances
        {
            get;
            protected set;
        }

        public FightNumber ManaCritical
        {
            get;
            protected set;
        }

        public FightNumber HealthRecovery
        {
            get;
            protected set;
        }

        public FightNumber EnergyRecovery
        {
            get;
            protected set;
        }

        public FightNumber AttachSpeed
        {
            get;
            protected set;
        }

        public FightNumber PhyHit
        {
            get;
            protected set;
        }

        public FightNumber PhyDodge
        {
            get;
            protected set;
        }

        public FightNumber ManaHit
        {
            get;
            protected set;
        }

        public FightNumber ManaDodge
        {
            get;
            protected set;
        }

        public FightNumber DecPhyArmor
        {
            get;
            protected set;
        }

        public FightNumber DecManaResistances
        {
            get;
            protected set;
        }

        public FightNumber SuckBloodRatio
        {
            get;
            protected set;
        }

        public FightNumber SuckBloodNumber
        {
            get;
            protected set;
        }

        public FightNumber CriticalDamage
        {
            get;
            protected set;
        }

        public FightNumber HealEffect
        {
            get;
            protected set;
        }

        public FightNumber MoveSpeed
        {
            get;
            protected set;
        }

        public FightNumber SpurtRatio
        {
            get;
            protected set;
        }

        public FightNumber SpurtRange
        {
            get;
            protected set;
        }

        /// <summary>
        /// BodyRadius is the last slot, 56. A new column added after it takes slot 57 both in
        /// ReadTitleInfos and in ReadInstance.
        /// </summary>
        public FightNumber BodyRadius
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // Rebuilt on every call, replacing any earlier layout. Null titleNames makes the List
            // constructor throw before anything is added.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            // An empty header returns false but keeps the empty list, so ReadInstance would then
            // throw on its first slot.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // The call order defines the slot numbers. Example: headers Health, Id give slot 0 = 1
            // and slot 33 = 0, with the other fifty-five slots at -1. Matching is case-sensitive,
            // and the first of any duplicated names wins.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Type"));
            titleIndex.Add(titleNamesList.IndexOf("AttackRange"));
            titleIndex.Add(titleNamesList.IndexOf("Level"));
            titleIndex.Add(titleNamesList.IndexOf("Quality"));
            titleIndex.Add(titleNamesList.IndexOf("Star"));
            titleIndex.Add(titleNamesList.IndexOf("MonsterType"));
            titleIndex.Add(titleNamesList.IndexOf("Boss"));
            titleIndex.Add(titleNamesList.IndexOf("BossSound"));
            titleIndex.Add(titleNamesList.IndexOf("IconResId"));
            titleIndex.Add(titleNamesList.IndexOf("ModelResId"));
            titleIndex.Add(titleNamesList.IndexOf("Scale"));
            titleIndex.Add(titleNamesList.IndexOf("DontMove"));
            titleIndex.Add(titleNamesList.IndexOf("DontRotation"));
            titleIndex.Add(titleNamesList.IndexOf("DropAtCenter"));
            titleIndex.Add(titleNamesList.IndexOf("PveCameraDis"));
            titleIndex.Add(titleNamesList.IndexOf("PveCameraHeight"));
            titleIndex.Add(titleNamesList.IndexOf("NormalSkill"));
            titleIndex.Add(titleNamesList.IndexOf("NormalSkillLevel"));
            titleIndex.Add(titleNamesList.IndexOf("ActiveSkill"));
            titleIndex.Add(titleNamesList.IndexOf("ActiveSkillLevel"));
            titleIndex.Add(titleNamesList.IndexOf("Skill1"));
            titleIndex.Add(titleNamesList.IndexOf("Skill1Level"));
            titleIndex.Add(titleNamesList.IndexOf("Skill2"));
            titleIndex.Add(titleNamesList.IndexOf("Skill2Level"));
            titleIndex.Add(titleNamesList.IndexOf("Skill3"));
            titleIndex.Add(titleNamesList.IndexOf("Skill3Level"));
            titleIndex.Add(titleNamesList.IndexOf("BuffId"));
            titleIndex.Add(titleNamesList.IndexOf("InitEp"));
            titleIndex.Add(titleNamesList.IndexOf("BekillEpType"));
            titleIndex.Add(titleNamesList.IndexOf("Strength"));
            titleIndex.Add(titleNamesList.IndexOf("Agility"));
            titleIndex.Add(titleNamesList.IndexOf("Intelligence"));
            titleIndex.Add(titleNamesList.IndexOf("Health"));
            titleIndex.Add(titleNamesList.IndexOf("PhyAttact"));
            titleIndex.Add(titleNamesList.IndexOf("PhyArmor"));
            titleIndex.Add(titleNamesList.IndexOf("PhyCritical"));
            titleIndex.Add(titleNamesList.IndexOf("ManaAttact"));
            titleIndex.Add(titleNamesList.IndexOf("ManaResistances"));
            titleIndex.Add(titleNamesList.IndexOf("ManaCritical"));
            titleIndex.Add(titleNamesList.IndexOf("HealthRecovery"));
            titleIndex.Add(titleNamesList.IndexOf("EnergyRecovery"));
            titleIndex.Add(titleNamesList.IndexOf("AttachSpeed"));
            titleIndex.Add(titleNamesList.IndexOf("PhyHit"));
            titleIndex.Add(titleNamesList.IndexOf("PhyDodge"));
            titleIndex.Add(titleNamesList.IndexOf("ManaHit"));
            titleIndex.Add(titleNamesList.IndexOf("ManaDodge"));
            titleIndex.Add(titleNamesList.IndexOf("DecPhyArmor"));
            titleIndex.Add(titleNamesList.IndexOf("DecManaResistances"));
            titleIndex.Add(titleNamesList.IndexOf("SuckBloodRatio"));
            titleIndex.Add(titleNamesList.IndexOf("SuckBloodNumber"));
            titleIndex.Add(titleNamesList.IndexOf("CriticalDamage"));
            titleIndex.Add(titleNamesList.IndexOf("HealEffect"));
            titleIndex.Add(titleNamesList.IndexOf("MoveSpeed"));
            titleIndex.Add(titleNamesList.IndexOf("SpurtRatio"));
            titleIndex.Add(titleNamesList.IndexOf("SpurtRange"));
            titleIndex.Add(titleNamesList.IndexOf("BodyRadius"));
            // true only says the header array was non-empty. It can be returned even when none of
            // the fifty-seven names matched.
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            // After this, ReadInstance dereferences null and throws until ReadTitleInfos runs
            // again.
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMonsterTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMonsterTab reader = new LJDtMonsterTab();
            // With the example layout, the row "900", "42" sets Health from "900" and Id from
            // "42". All other fields stay at their defaults. segments must reach past the largest
            // present slot position, or indexing throws.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.Type = LJStringConverter.StringToValue<byte>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.AttackRange = LJStringConverter.StringToValue<byte>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.Level = LJStringConverter.StringToValue<ushort>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.Quality = LJStringConverter.StringToValue<byte>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Star = LJStringConverter.StringToValue<byte>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.MonsterType = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.Boss = LJStringConverter.StringToValue<bool>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.BossSound = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.ModelResId = LJStringConverter.StringToValue<int>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                // The only float conversion in this table.
                reader.Scale = LJStringConverter.StringToValue<float>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                reader.DontMove = LJStringConverter.StringToValue<bool>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.DontRotation = LJStringConverter.StringToValue<bool>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                reader.DropAtCenter = LJStringConverter.StringToValue<byte>(segments[titleIndex[14]]);
            }

            if (titleIndex[15] > -1)
            {
                // checkSpecialChar reaches only the three text columns: PveCameraDis,
                // PveCameraHeight and BuffId. Numeric, flag and FightNumber columns ignore it.
                reader.PveCameraDis = LJStringConverter.StringToString(segments[titleIndex[15]], checkSpecialChar);
            }

            if (titleIndex[16] > -1)
            {
                reader.PveCameraHeight = LJStringConverter.StringToString(segments[titleIndex[16]], checkSpecialChar);
            }

            if (titleIndex[17] > -1)
            {
                // Skill ids and their levels are converted in matching pairs, with each id
                // followed by its level slot.
                reader.NormalSkill = LJStringConverter.StringToValue<ushort>(segments[titleIndex[17]]);
            }

            if (titleIndex[18] > -1)
            {
                reader.NormalSkillLevel = LJStringConverter.StringToValue<byte>(segments[titleIndex[18]]);
            }

            if (titleIndex[19] > -1)
            {
                reader.ActiveSkill = LJStringConverter.StringToValue<ushort>(segments[titleIndex[19]]);
            }

            if (titleIndex[20] > -1)
            {
                reader.ActiveSkillLevel = LJStringConverter.StringToValue<byte>(segments[titleIndex[20]]);
            }

            if (titleIndex[21] > -1)
            {
                reader.Skill1 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[21]]);
            }

            if (titleIndex[22] > -1)
            {
                reader.Skill1Level = LJStringConverter.StringToValue<byte>(segments[titleIndex[22]]);
            }

            if (titleIndex[23] > -1)
            {
                reader.Skill2 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[23]]);
            }

            if (titleIndex[24] > -1)
            {
                reader.Skill2Level = LJStringConverter.StringToValue<byte>(segments[titleIndex[24]]);
            }

            if (titleIndex[25] > -1)
            {
                reader.Skill3 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[25]]);
            }

            if (titleIndex[26] > -1)
            {
                reader.Skill3Level = LJStringConverter.StringToValue<byte>(segments[titleIndex[26]]);
            }

            if (titleIndex[27] > -1)
            {
                // Read as text like the camera columns, so any list structure inside BuffId is
                // left to later use of the string.
                reader.BuffId = LJStringConverter.StringToString(segments[titleIndex[27]], checkSpecialChar);
            }

            if (titleIndex[28] > -1)
            {
                // Slots 28 and 29 end the plain-number part. Everything after is FightNumber.
                reader.InitEp = LJStringConverter.StringToValue<int>(segments[titleIndex[28]]);
            }

            if (titleIndex[29] > -1)
            {
                reader.BekillEpType = LJStringConverter.StringToValue<byte>(segments[titleIndex[29]]);
            }

            if (titleIndex[30] > -1)
            {
                // Start of the FightNumber run, slots 30 to 56, in declaration order. Each value
                // is converted independently, so a missing attribute column does not affect the
                // others.
                reader.Strength = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[30]]);
            }

            if (titleIndex[31] > -1)
            {
                reader.Agility = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[31]]);
            }

            if (titleIndex[32] > -1)
            {
                reader.Intelligence = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[32]]);
            }

            if (titleIndex[33] > -1)
            {
                reader.Health = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[33]]);
            }

            if (titleIndex[34] > -1)
            {
                reader.PhyAttact = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[34]]);
            }

            if (titleIndex[35] > -1)
            {
                reader.PhyArmor = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[35]]);
            }

            if (titleIndex[36] > -1)
            {
                reader.PhyCritical = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[36]]);
            }

            if (titleIndex[37] > -1)
            {
                reader.ManaAttact = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[37]]);
            }

            if (titleIndex[38] > -1)
            {
                reader.ManaResistances = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[38]]);
            }

            if (titleIndex[39] > -1)
            {
                reader.ManaCritical = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[39]]);
            }

            if (titleIndex[40] > -1)
            {
                reader.HealthRecovery = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[40]]);
            }

            if (titleIndex[41] > -1)
            {
                reader.EnergyRecovery = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[41]]);
            }

            if (titleIndex[42] > -1)
            {
                reader.AttachSpeed = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[42]]);
            }

            if (titleIndex[43] > -1)
            {
                reader.PhyHit = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[43]]);
            }

            if (titleIndex[44] > -1)
            {
                reader.PhyDodge = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[44]]);
            }

            if (titleIndex[45] > -1)
            {
                reader.ManaHit = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[45]]);
            }

            if (titleIndex[46] > -1)
            {
                reader.ManaDodge = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[46]]);
            }

            if (titleIndex[47] > -1)
            {
                reader.DecPhyArmor = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[47]]);
            }

            if (titleIndex[48] > -1)
            {
                reader.DecManaResistances = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[48]]);
            }

            if (titleIndex[49] > -1)
            {
                reader.SuckBloodRatio = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[49]]);
            }

            if (titleIndex[50] > -1)
            {
                // SuckBloodRatio (slot 49) and SuckBloodNumber (slot 50) are two separate columns,
                // each with its own FightNumber.
                reader.SuckBloodNumber = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[50]]);
            }

            if (titleIndex[51] > -1)
            {
                reader.CriticalDamage = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[51]]);
            }

            if (titleIndex[52] > -1)
            {
                reader.HealEffect = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[52]]);
            }

            if (titleIndex[53] > -1)
            {
                reader.MoveSpeed = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[53]]);
            }

            if (titleIndex[54] > -1)
            {
                // SpurtRatio and SpurtRange are paired columns in slots 54 and 55, read
                // independently.
                reader.SpurtRatio = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[54]]);
            }

            if (titleIndex[55] > -1)
            {
                reader.SpurtRange = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[55]]);
            }

            if (titleIndex[56] > -1)
            {
                // The last slot read. Its index must match the last IndexOf in ReadTitleInfos.
                reader.BodyRadius = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[56]]);
            }

            // A fresh instance is returned on each call. No rows are cached here.
            return reader;
        }
    }
}
