/*
 * Maps one hero row of a delimited config table onto typed properties and answers skill and
 * equipment lookups from it. ReadTitleInfos turns the header into 47 column positions held in a
 * static list. ReadInstance converts each mapped column of a row into a scalar, list or
 * dictionary, and ReleaseTitleInfos drops the mapping, so rows can be read only between those two
 * calls. GetSkillByType reads the Skills dictionary, while GetEquipByPosQuality and
 * GetEquipsByKeyRange reach the six EquipmentPos dictionaries through GetEquipSlot. When a column
 * was missing, the lookups return 0 or an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One hero row. EquipmentPos1..6 map a hero quality to the equipment of that slot; Skills
    /// maps a skill type (SkillTypeEnum) to the skill ids by skill level.
    /// </summary>
    public class LJDtHeroTab : LJDtConfigTab
    {
        /// <summary>
        /// Holds 47 positions; slot n is the column of the n-th name added in ReadTitleInfos, or
        /// -1. It is static, so a hero table with a different header needs its own ReadTitleInfos
        /// call before its rows are read.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtHeroTab()
        {
        }

        /// <summary>
        /// Id is a ushort widened to int, so keys run from 0 to 65535.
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

        public string Orientation
        {
            get;
            protected set;
        }

        /// <summary>
        /// Profession, Camp and AttackRange are byte columns, each holding 0 to 255.
        /// </summary>
        public byte Profession
        {
            get;
            protected set;
        }

        public byte Camp
        {
            get;
            protected set;
        }

        public byte AttackRange
        {
            get;
            protected set;
        }

        public ushort StandPosition
        {
            get;
            protected set;
        }

        public byte InitStar
        {
            get;
            protected set;
        }

        public int FragId
        {
            get;
            protected set;
        }

        public bool ShowInSummon
        {
            get;
            protected set;
        }

        public int IconResId
        {
            get;
            protected set;
        }

        public int IconGrayResId
        {
            get;
            protected set;
        }

        public int ModelResId
        {
            get;
            protected set;
        }

        public int BookCoverResId
        {
            get;
            protected set;
        }

        public int StarPiecePosID
        {
            get;
            protected set;
        }

        /// <summary>
        /// ModelUIZoom and BookUIZoom hold several floats each, read with StringToList.
        /// </summary>
        public List<float> ModelUIZoom
        {
            get;
            protected set;
        }

        public List<float> BookUIZoom
        {
            get;
            protected set;
        }

        /// <summary>
        /// CityHeroZoom and CityHeroRotate are single floats, unlike the two zoom lists above.
        /// </summary>
        public float CityHeroZoom
        {
            get;
            protected set;
        }

        public float CityHeroRotate
        {
            get;
            protected set;
        }

        public string HeroAction
        {
            get;
            protected set;
        }

        public string VictoryAnimationLoop
        {
            get;
            protected set;
        }

        public int ChooseVoice
        {
            get;
            protected set;
        }

        /// <summary>
        /// Team level from which the hero may fight; the Hero table has no such column, so 0.
        /// </summary>
        public int FightLevel
        {
            get;
            protected set;
        }

        public int DieVoice
        {
            get;
            protected set;
        }

        public float Strength
        {
            get;
            protected set;
        }

        public float Agility
        {
            get;
            protected set;
        }

        public float Intelligence
        {
            get;
            protected set;
        }

        public float StrengthAdd
        {
            get;
            protected set;
        }

        public float AgilityAdd
        {
            get;
            protected set;
        }

        public float IntelligenceAdd
        {
            get;
            protected set;
        }

        /// <summary>
        /// StarAdds, QualityReward and StarValue2 to StarValue5 share one shape: a byte key mapped
        /// to a list of floats.
        /// </summary>
        public Dictionary<byte, List<float>> StarAdds
        {
            get;
            protected set;
        }

        public Dictionary<byte, List<float>> QualityReward
        {
            get;
            protected set;
        }

        public Dictionary<byte, List<float>> StarValue2
        {
            get;
            protected set;
        }

        public Dictionary<byte, List<float>> StarValue3
        {
            get;
            protected set;
        }

        public Dictionary<byte, List<float>> StarValue4
        {
            get;
            protected set;
        }

        public Dictionary<byte, List<float>> StarValue5
        {
            get;
            protected set;
        }

        /// <summary>
        /// QualityLevel maps each byte key to one ushort, not to a list.
        /// </summary>
        public Dictionary<byte, ushort> QualityLevel
        {
            get;
            protected set;
        }

        public List<int> ContactID
        {
            get;
            protected set;
        }

        /// <summary>
        /// NormalSkill is a separate ushort and is not consulted by GetSkillByType.
        /// </summary>
        public ushort NormalSkill
        {
            get;
            protected set;
        }

        /// <summary>
        /// GetSkillByType reads this dictionary: the key is a skill type, and list position n holds
        /// the id for level n + 1.
        /// </summary>
        public Dictionary<byte, List<int>> Skills
        {
            get;
            protected set;
        }

        /// <summary>
        /// GetSkillByType does not use these dictionaries; GetEquipSlot returns this one for slot 1
        /// and EquipmentPos2 to EquipmentPos6 for slots 2 to 6. Each maps a quality byte to a
        /// ushort equipment id.
        /// </summary>
        public Dictionary<byte, ushort> EquipmentPos1
        {
            get;
            protected set;
        }

        public Dictionary<byte, ushort> EquipmentPos2
        {
            get;
            protected set;
        }

        public Dictionary<byte, ushort> EquipmentPos3
        {
            get;
            protected set;
        }

        public Dictionary<byte, ushort> EquipmentPos4
        {
            get;
            protected set;
        }

        public Dictionary<byte, ushort> EquipmentPos5
        {
            get;
            protected set;
        }

        public Dictionary<byte, ushort> EquipmentPos6
        {
            get;
            protected set;
        }

        /// <summary>
        /// ExclusiveEquipment is the only dictionary here with int keys. None of the lookup methods
        /// below read it.
        /// </summary>
        public Dictionary<int, List<int>> ExclusiveEquipment
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The order of these Add calls fixes the slot numbers that ReadInstance indexes, from
            // 0 for Id to 46 for ExclusiveEquipment. Inserting or moving a name shifts every later
            // index there.
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            // An empty header returns false with an empty mapping. ReadInstance must not be called
            // then, because slot 0 does not exist.
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Lookup is by exact, case-sensitive name, and a name repeated in the header maps to
            // its first column.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("Desc"));
            titleIndex.Add(titleNamesList.IndexOf("Orientation"));
            titleIndex.Add(titleNamesList.IndexOf("Profession"));
            titleIndex.Add(titleNamesList.IndexOf("Camp"));
            titleIndex.Add(titleNamesList.IndexOf("AttackRange"));
            titleIndex.Add(titleNamesList.IndexOf("StandPosition"));
            titleIndex.Add(titleNamesList.IndexOf("InitStar"));
            titleIndex.Add(titleNamesList.IndexOf("FragId"));
            titleIndex.Add(titleNamesList.IndexOf("ShowInSummon"));
            titleIndex.Add(titleNamesList.IndexOf("IconResId"));
            titleIndex.Add(titleNamesList.IndexOf("IconGrayResId"));
            titleIndex.Add(titleNamesList.IndexOf("ModelResId"));
            titleIndex.Add(titleNamesList.IndexOf("BookCoverResId"));
            titleIndex.Add(titleNamesList.IndexOf("StarPiecePosID"));
            titleIndex.Add(titleNamesList.IndexOf("ModelUIZoom"));
            titleIndex.Add(titleNamesList.IndexOf("BookUIZoom"));
            titleIndex.Add(titleNamesList.IndexOf("CityHeroZoom"));
            titleIndex.Add(titleNamesList.IndexOf("CityHeroRotate"));
            titleIndex.Add(titleNamesList.IndexOf("HeroAction"));
            titleIndex.Add(titleNamesList.IndexOf("VictoryAnimationLoop"));
            titleIndex.Add(titleNamesList.IndexOf("ChooseVoice"));
            titleIndex.Add(titleNamesList.IndexOf("DieVoice"));
            titleIndex.Add(titleNamesList.IndexOf("Strength"));
            titleIndex.Add(titleNamesList.IndexOf("Agility"));
            titleIndex.Add(titleNamesList.IndexOf("Intelligence"));
            titleIndex.Add(titleNamesList.IndexOf("StrengthAdd"));
            titleIndex.Add(titleNamesList.IndexOf("AgilityAdd"));
            titleIndex.Add(titleNamesList.IndexOf("IntelligenceAdd"));
            titleIndex.Add(titleNamesList.IndexOf("StarAdds"));
            titleIndex.Add(titleNamesList.IndexOf("QualityReward"));
            titleIndex.Add(titleNamesList.IndexOf("StarValue2"));
            titleIndex.Add(titleNamesList.IndexOf("StarValue3"));
            titleIndex.Add(titleNamesList.IndexOf("StarValue4"));
            titleIndex.Add(titleNamesList.IndexOf("StarValue5"));
            titleIndex.Add(titleNamesList.IndexOf("QualityLevel"));
            titleIndex.Add(titleNamesList.IndexOf("ContactID"));
            titleIndex.Add(titleNamesList.IndexOf("NormalSkill"));
            titleIndex.Add(titleNamesList.IndexOf("Skills"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos1"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos2"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos3"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos4"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos5"));
            titleIndex.Add(titleNamesList.IndexOf("EquipmentPos6"));
            titleIndex.Add(titleNamesList.IndexOf("ExclusiveEquipment"));
            return true;
        }

        /// <summary>
        /// After this, ReadInstance needs a new ReadTitleInfos call before it can read rows.
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtHeroTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // Each block converts segments[slot] only when the slot is mapped, so segments must
            // reach the largest mapped position. Example: headers ["Id", "Name"] give slots 0 and
            // 1 and -1 for the other 45. The row ["12", "Knight"] then fills Id and Name and
            // leaves every list and dictionary null and every number 0.
            LJDtHeroTab reader = new LJDtHeroTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                // Text columns go through StringToString with the caller's checkSpecialChar flag;
                // numeric and collection columns do not take it.
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Desc = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.Orientation = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.Profession = LJStringConverter.StringToValue<byte>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Camp = LJStringConverter.StringToValue<byte>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.AttackRange = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.StandPosition = LJStringConverter.StringToValue<ushort>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.InitStar = LJStringConverter.StringToValue<byte>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.FragId = LJStringConverter.StringToValue<int>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                // ShowInSummon is read with StringToValue<bool>, so its cell must hold text that
                // this conversion accepts.
                reader.ShowInSummon = LJStringConverter.StringToValue<bool>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                reader.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                reader.IconGrayResId = LJStringConverter.StringToValue<int>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.ModelResId = LJStringConverter.StringToValue<int>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                reader.BookCoverResId = LJStringConverter.StringToValue<int>(segments[titleIndex[14]]);
            }

            if (titleIndex[15] > -1)
            {
                reader.StarPiecePosID = LJStringConverter.StringToValue<int>(segments[titleIndex[15]]);
            }

            if (titleIndex[16] > -1)
            {
                // List columns use the list format of LJStringConverter.StringToList. A missing
                // column leaves the property null, not an empty list.
                reader.ModelUIZoom = LJStringConverter.StringToList<float>(segments[titleIndex[16]]);
            }

            if (titleIndex[17] > -1)
            {
                reader.BookUIZoom = LJStringConverter.StringToList<float>(segments[titleIndex[17]]);
            }

            if (titleIndex[18] > -1)
            {
                reader.CityHeroZoom = LJStringConverter.StringToValue<float>(segments[titleIndex[18]]);
            }

            if (titleIndex[19] > -1)
            {
                reader.CityHeroRotate = LJStringConverter.StringToValue<float>(segments[titleIndex[19]]);
            }

            if (titleIndex[20] > -1)
            {
                reader.HeroAction = LJStringConverter.StringToString(segments[titleIndex[20]], checkSpecialChar);
            }

            if (titleIndex[21] > -1)
            {
                reader.VictoryAnimationLoop = LJStringConverter.StringToString(segments[titleIndex[21]], checkSpecialChar);
            }

            if (titleIndex[22] > -1)
            {
                reader.ChooseVoice = LJStringConverter.StringToValue<int>(segments[titleIndex[22]]);
            }

            if (titleIndex[23] > -1)
            {
                reader.DieVoice = LJStringConverter.StringToValue<int>(segments[titleIndex[23]]);
            }

            if (titleIndex[24] > -1)
            {
                // Strength, Agility and Intelligence come from slots 24 to 26, and their Add
                // columns from 27 to 29, all as single floats.
                reader.Strength = LJStringConverter.StringToValue<float>(segments[titleIndex[24]]);
            }

            if (titleIndex[25] > -1)
            {
                reader.Agility = LJStringConverter.StringToValue<float>(segments[titleIndex[25]]);
            }

            if (titleIndex[26] > -1)
            {
                reader.Intelligence = LJStringConverter.StringToValue<float>(segments[titleIndex[26]]);
            }

            if (titleIndex[27] > -1)
            {
                reader.StrengthAdd = LJStringConverter.StringToValue<float>(segments[titleIndex[27]]);
            }

            if (titleIndex[28] > -1)
            {
                reader.AgilityAdd = LJStringConverter.StringToValue<float>(segments[titleIndex[28]]);
            }

            if (titleIndex[29] > -1)
            {
                reader.IntelligenceAdd = LJStringConverter.StringToValue<float>(segments[titleIndex[29]]);
            }

            if (titleIndex[30] > -1)
            {
                // Slots 30 to 35 all produce byte-keyed dictionaries of float lists. A missing
                // column leaves that dictionary null, not empty.
                reader.StarAdds = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[30]]);
            }

            if (titleIndex[31] > -1)
            {
                reader.QualityReward = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[31]]);
            }

            if (titleIndex[32] > -1)
            {
                reader.StarValue2 = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[32]]);
            }

            if (titleIndex[33] > -1)
            {
                reader.StarValue3 = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[33]]);
            }

            if (titleIndex[34] > -1)
            {
                reader.StarValue4 = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[34]]);
            }

            if (titleIndex[35] > -1)
            {
                reader.StarValue5 = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[35]]);
            }

            if (titleIndex[36] > -1)
            {
                // QualityLevel uses StringToDictionary, one ushort per key, instead of the list
                // form used just above.
                reader.QualityLevel = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[36]]);
            }

            if (titleIndex[37] > -1)
            {
                reader.ContactID = LJStringConverter.StringToList<int>(segments[titleIndex[37]]);
            }

            if (titleIndex[38] > -1)
            {
                reader.NormalSkill = LJStringConverter.StringToValue<ushort>(segments[titleIndex[38]]);
            }

            if (titleIndex[39] > -1)
            {
                // Skills, keyed by skill type with ids in level order, is the only data
                // GetSkillByType reads.
                reader.Skills = LJStringConverter.StringToListDictionary<byte, int>(segments[titleIndex[39]]);
            }

            if (titleIndex[40] > -1)
            {
                // The six EquipmentPos columns share one format, quality byte to ushort equipment
                // id, and GetEquipSlot returns them by slot number.
                reader.EquipmentPos1 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[40]]);
            }

            if (titleIndex[41] > -1)
            {
                reader.EquipmentPos2 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[41]]);
            }

            if (titleIndex[42] > -1)
            {
                reader.EquipmentPos3 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[42]]);
            }

            if (titleIndex[43] > -1)
            {
                reader.EquipmentPos4 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[43]]);
            }

            if (titleIndex[44] > -1)
            {
                reader.EquipmentPos5 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[44]]);
            }

            if (titleIndex[45] > -1)
            {
                reader.EquipmentPos6 = LJStringConverter.StringToDictionary<byte, ushort>(segments[titleIndex[45]]);
            }

            if (titleIndex[46] > -1)
            {
                // ExclusiveEquipment is read with int keys and int lists, unlike the byte-keyed
                // columns above.
                reader.ExclusiveEquipment = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[46]]);
            }

            return reader;
        }


        /// <summary>
        /// Skill id of a type at a level (levels from 1). A level beyond the list gives the last
        /// id; an unknown type gives 0.
        /// </summary>
        public int GetSkillByType(byte type, int level)
        {
            List<int> ids;
            // A null Skills, an unknown type and an empty id list all return 0, so the result
            // cannot tell these cases apart.
            if (Skills == null || !Skills.TryGetValue(type, out ids) || ids.Count == 0)
            {
                return 0;
            }

            // Level is clamped to at most Count and shifted to a zero-based index. With ids [101,
            // 102, 103], level 2 gives index 1 (102), and level 5 gives min(5, 3) - 1 = 2 (103).
            // Level 0 gives max(0, -1) = 0 (101).
            int index = Math.Max(0, Math.Min(level, ids.Count) - 1);
            return ids[index];
        }

        /// <summary>
        /// Equipment of a slot (1..6) at a hero quality, 0 when none is set.
        /// </summary>
        public ushort GetEquipByPosQuality(byte pos, byte quality)
        {
            // A pos outside 1 to 6 and a slot whose column was missing both give null here, and
            // the method then returns 0.
            Dictionary<byte, ushort> slot = GetEquipSlot(pos);
            ushort id;
            // A quality absent from the slot also gives 0, the same result as an id stored as 0.
            if (slot == null || !slot.TryGetValue(quality, out id))
            {
                return 0;
            }
            return id;
        }

        /// <summary>
        /// Equipment of all six slots for the qualities from (inclusive) to (exclusive).
        /// </summary>
        public List<ushort> GetEquipsByKeyRange(byte from, byte to)
        {
            // The method returns a new list every time. The list is empty when no slot has a
            // quality in range, and whenever from is not below to.
            List<ushort> ids = new List<ushort>();
            // pos is a byte counting from 1 to 6; the loop ends when it reaches 7.
            for (byte pos = 1; pos <= 6; pos++)
            {
                Dictionary<byte, ushort> slot = GetEquipSlot(pos);
                // A slot whose column was missing is skipped, and the search goes on with the next
                // slot.
                if (slot == null)
                {
                    continue;
                }

                foreach (KeyValuePair<byte, ushort> item in slot)
                {
                    // The quality test is half-open, and ids of 0 are left out. Example:
                    // EquipmentPos1 {1: 11, 2: 12, 3: 13} with from 1 and to 3 adds 11 and 12 but
                    // not 13. The same id found in two slots or qualities is added twice.
                    if (item.Key >= from && item.Key < to && item.Value > 0)
                    {
                        ids.Add(item.Value);
                    }
                }
            }
            return ids;
        }

        private Dictionary<byte, ushort> GetEquipSlot(byte pos)
        {
            // Only 1 to 6 map to a dictionary, which may itself be null when its column was
            // missing. Both equipment lookups depend on this mapping.
            switch (pos)
            {
                case 1: return EquipmentPos1;
                case 2: return EquipmentPos2;
                case 3: return EquipmentPos3;
                case 4: return EquipmentPos4;
                case 5: return EquipmentPos5;
                case 6: return EquipmentPos6;
            }
            // Any other pos, including 0, gives null.
            return null;
        }
    }
}
