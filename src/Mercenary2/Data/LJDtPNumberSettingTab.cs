/*
 * Reads the numeric settings table into LJDtPNumberSettingTab rows keyed by Num. ReadTitleInfos
 * maps 28 named header columns to positions in a static list, ReadInstance converts one split row
 * through those positions, and ReleaseTitleInfos clears the list. Most columns go through
 * LJStringConverter as scalars, strings, dictionaries or dictionaries of float lists.
 * ResetEliteSpend is the one column parsed by hand: the text is split on '|' and its second part
 * becomes the value. Rows must be read after ReadTitleInfos and before ReleaseTitleInfos, and one
 * header is active for the type at a time.
 */
namespace Cymevel.Mercenary2.Data
{
    using System.Collections.Generic;

    //数据结构
    public class LJDtPNumberSettingTab : LJDtConfigTab
    {
        /// <summary>
        /// 28 slots in the order added below; -1 marks a column the header lacks.
        /// </summary>
        private static List<int> titleIndex;

        //读表
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> names = new List<string>(titleNames);
            // An empty header returns false with an empty list left in titleIndex.
            if (names.Count < 1)
                return false;

            // Slot numbers 0 to 27 in ReadInstance follow this order exactly, so new columns must
            // be appended last. Matching is case-sensitive and takes the first occurrence.
            titleIndex.Add(names.IndexOf("Num"));
            titleIndex.Add(names.IndexOf("HeroMerge"));
            titleIndex.Add(names.IndexOf("StarLevelUpMerge"));
            titleIndex.Add(names.IndexOf("HeroResolve"));
            titleIndex.Add(names.IndexOf("HeroGold"));
            titleIndex.Add(names.IndexOf("Skill1Gold"));
            titleIndex.Add(names.IndexOf("Skill2Gold"));
            titleIndex.Add(names.IndexOf("Skill3Gold"));
            titleIndex.Add(names.IndexOf("Skill4Gold"));
            titleIndex.Add(names.IndexOf("EnhanceCritical"));
            titleIndex.Add(names.IndexOf("EquipEnhanceGold"));
            titleIndex.Add(names.IndexOf("QualityCapacity"));
            titleIndex.Add(names.IndexOf("StarCoefficient"));
            titleIndex.Add(names.IndexOf("ExchangePhysical"));
            titleIndex.Add(names.IndexOf("ExchangeGold"));
            titleIndex.Add(names.IndexOf("SkillBuy"));
            titleIndex.Add(names.IndexOf("CoronaCost"));
            titleIndex.Add(names.IndexOf("Energy"));
            // This column is read as text and split by hand in ReadInstance, not converted to an
            // int directly.
            titleIndex.Add(names.IndexOf("ResetEliteSpend"));
            titleIndex.Add(names.IndexOf("EnhanceExp"));
            titleIndex.Add(names.IndexOf("LabyrinthSpend"));
            titleIndex.Add(names.IndexOf("StarCost"));
            titleIndex.Add(names.IndexOf("StarCapacity"));
            titleIndex.Add(names.IndexOf("EngraveCost"));
            titleIndex.Add(names.IndexOf("AllianceWarReward"));
            titleIndex.Add(names.IndexOf("FighterNum"));
            // TechnologyUpRate and TechnologyUpColor are kept as raw strings.
            titleIndex.Add(names.IndexOf("TechnologyUpRate"));
            titleIndex.Add(names.IndexOf("TechnologyUpColor"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtPNumberSettingTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtPNumberSettingTab instance = new LJDtPNumberSettingTab();
            // A -1 slot leaves its property at 0 or null; a row shorter than a used position
            // throws on the segments index.
            if (titleIndex[0] > -1)
                instance.Num = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            if (titleIndex[1] > -1)
                instance.HeroMerge = LJStringConverter.StringToValue<ushort>(segments[titleIndex[1]]);
            if (titleIndex[2] > -1)
                instance.StarLevelUpMerge = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            if (titleIndex[3] > -1)
                instance.HeroResolve = LJStringConverter.StringToValue<ushort>(segments[titleIndex[3]]);
            if (titleIndex[4] > -1)
                instance.HeroGold = LJStringConverter.StringToValue<int>(segments[titleIndex[4]]);
            if (titleIndex[5] > -1)
                instance.Skill1Gold = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            if (titleIndex[6] > -1)
                instance.Skill2Gold = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            if (titleIndex[7] > -1)
                instance.Skill3Gold = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            if (titleIndex[8] > -1)
                instance.Skill4Gold = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            // EnhanceCritical and StarCoefficient are the only float scalars.
            if (titleIndex[9] > -1)
                instance.EnhanceCritical = LJStringConverter.StringToValue<float>(segments[titleIndex[9]]);
            if (titleIndex[10] > -1)
                instance.EquipEnhanceGold = LJStringConverter.StringToValue<int>(segments[titleIndex[10]]);
            if (titleIndex[11] > -1)
                instance.QualityCapacity = LJStringConverter.StringToValue<int>(segments[titleIndex[11]]);
            if (titleIndex[12] > -1)
                instance.StarCoefficient = LJStringConverter.StringToValue<float>(segments[titleIndex[12]]);
            // ExchangePhysical, ExchangeGold and SkillBuy stay unparsed text.
            if (titleIndex[13] > -1)
                instance.ExchangePhysical = LJStringConverter.StringToString(segments[titleIndex[13]], checkSpecialChar);
            if (titleIndex[14] > -1)
                instance.ExchangeGold = LJStringConverter.StringToString(segments[titleIndex[14]], checkSpecialChar);
            if (titleIndex[15] > -1)
                instance.SkillBuy = LJStringConverter.StringToString(segments[titleIndex[15]], checkSpecialChar);
            if (titleIndex[16] > -1)
                instance.CoronaCost = LJStringConverter.StringToValue<int>(segments[titleIndex[16]]);
            if (titleIndex[17] > -1)
                instance.Energy = LJStringConverter.StringToValue<int>(segments[titleIndex[17]]);
            if (titleIndex[18] > -1)
            {
                // The text is taken through the same string conversion as other text columns
                // before it is split.
                string id_num = LJStringConverter.StringToString(segments[titleIndex[18]], checkSpecialChar);
                // Null or empty text skips the parse, so ResetEliteSpend stays 0.
                if (id_num != null && id_num.Length > 0)
                {
                    // Only the part after the first '|' is used: "3|40" gives 40, and "3|40|7"
                    // also gives 40. Text without '|' throws IndexOutOfRangeException on [1], and
                    // a non-integer second part makes int.Parse throw FormatException.
                    instance.ResetEliteSpend = int.Parse(id_num.Split('|')[1]);
                }
            }
            if (titleIndex[19] > -1)
                instance.EnhanceExp = LJStringConverter.StringToListDictionary<int, float>(segments[titleIndex[19]]);
            if (titleIndex[20] > -1)
                instance.LabyrinthSpend = LJStringConverter.StringToValue<int>(segments[titleIndex[20]]);
            if (titleIndex[21] > -1)
                instance.StarCost = LJStringConverter.StringToValue<int>(segments[titleIndex[21]]);
            if (titleIndex[22] > -1)
                instance.StarCapacity = LJStringConverter.StringToValue<int>(segments[titleIndex[22]]);
            if (titleIndex[23] > -1)
                instance.EngraveCost = LJStringConverter.StringToListDictionary<byte, float>(segments[titleIndex[23]]);
            if(titleIndex[24] > -1 )
                instance.AllianceWarReward = LJStringConverter.StringToValue<int>(segments[titleIndex[24]]);
            if (titleIndex[25] > -1)
                instance.FighterNum = LJStringConverter.StringToDictionary<int,int>(segments[titleIndex[25]]);
            if (titleIndex[26] > -1)
                instance.TechnologyUpRate = LJStringConverter.StringToString(segments[titleIndex[26]], checkSpecialChar);
            if (titleIndex[27] > -1)
                instance.TechnologyUpColor = LJStringConverter.StringToString(segments[titleIndex[27]], checkSpecialChar);

            return instance;
        }

        //实例字段
        public override int Key { get { return Num; } }
        /// <summary>
        /// Num also serves as Key.
        /// </summary>
        public ushort Num { get; protected set; }
        public ushort HeroMerge { get; protected set; }
        public ushort StarLevelUpMerge { get; protected set; }
        public ushort HeroResolve { get; protected set; }
        public int HeroGold { get; protected set; }
        public int Skill1Gold { get; protected set; }
        public int Skill2Gold { get; protected set; }
        public int Skill3Gold { get; protected set; }
        public int Skill4Gold { get; protected set; }
        public float EnhanceCritical { get; protected set; }
        public int EquipEnhanceGold { get; protected set; }
        public int QualityCapacity { get; protected set; }
        public float StarCoefficient { get; protected set; }
        public string ExchangePhysical { get; protected set; }
        public string ExchangeGold { get; protected set; }

        // 元宝购买技能点
        public string SkillBuy { get; protected set; }

        // 元宝刷新冠冕
        public int CoronaCost { get; protected set; }

        //  精英关卡重置精力
        public int Energy { get; protected set; }

        //  精英关卡-重置关卡-金钻消耗
        public int ResetEliteSpend { get; protected set; }
        
        // 强化等级-经验模板
        public Dictionary<int, List<float>> EnhanceExp { get; protected set; }

        // … …魔幻城堡 -  刷新 -  消耗元宝数
        public int LabyrinthSpend { get; protected set; }

        // 星级升级所需经验计算系数
        public int StarCost { get; protected set; }

        // 星级序列-技能栏上限 -星级版技能栏新手引导入口
        public int StarCapacity { get; protected set; }
        
        // 铭刻 -费用模板
        public Dictionary<byte, List<float>> EngraveCost { get; protected set; }


        // 军团战-邮件奖励（内容固定）类型和数量
        public int AllianceWarReward { get; protected set; }

        /// <summary>
        /// Filled from the FighterNum column as an int-to-int dictionary.
        /// </summary>
        public Dictionary<int, int> FighterNum { get; protected set; }

        /// <summary>
        /// Both technology values stay raw text; any splitting is left to callers.
        /// </summary>
        public string TechnologyUpRate { get; protected set; }
        public string TechnologyUpColor { get; protected set; }
    }
}
