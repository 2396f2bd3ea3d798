/*
 * Builds one LJDtBattleSkillTab per row of a skill table, keyed by Id. ReadTitleInfos maps 37
 * header names to column positions in a static list. ReadInstance reads each row's segments
 * through those positions into scalars, flat lists and nested lists, converting with
 * LJStringConverter. ReleaseTitleInfos drops the mapping. Columns absent from the header leave
 * their property at its default, so a row loads with whatever subset of columns the header
 * carries.
 */
using System;
using System.Collections.Generic;
using LogicBattleTool.Math;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtBattleSkillTab : LJDtConfigTab
    {
        /// <summary>
        /// Column position for each field, indexed in the order of the Add calls in ReadTitleInfos,
        /// which differs from the order the properties are declared in. A value of -1 means the
        /// header lacks that name. The list is shared by all rows, so only one header layout is
        /// active at a time.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtBattleSkillTab()
        {

        }

        /// <summary>
        /// Id is widened from ushort to int, so keys fall in 0–65535.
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

        public ushort ActionId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Ep is a signed short, so negative values can be stored, unlike the unsigned Id and
        /// ActionId.
        /// </summary>
        public short Ep
        {
            get;
            protected set;
        }

        public FightNumber CoolDown
        {
            get;
            protected set;
        }

        /// <summary>
        /// BattleBeginCoolDown is filled from titleIndex[32], not next to CoolDown at index 4.
        /// StandRange likewise comes from 33 and EndTime from 34.
        /// </summary>
        public FightNumber BattleBeginCoolDown
        {
           get;
           protected set;
        }

        public FightNumber Range
        {
            get;
            protected set;
        }

        public FightNumber StandRange
        {
            get;
            protected set;
        }

        public FightNumber WaitTime
        {
            get;
            protected set;
        }

        public FightNumber StopTime
        {
            get;
            protected set;
        }

        public int SkillHitRateLevel
        {
            get;
            protected set;
        }

        public bool IsInterrupt
        {
            get;
            protected set;
        }

        public bool IsInterrupted
        {
            get;
            protected set;
        }

        public bool IsDemageInterrupted
        {
            get;
            protected set;
        }

        public bool IsTargetSame
        {
            get;
            protected set;
        }

        public Byte SkillUseType
        {
            get;
            protected set;
        }

        public Byte SkillDemageType
        {
            get;
            protected set;
        }

        /// <summary>
        /// SkillMainTarget is read at index 30, after the special-event columns, not beside
        /// SkillUseType (13) and SkillDemageType (14).
        /// </summary>
        public Byte SkillMainTarget
        {
            get;
            protected set;
        }

        /// <summary>
        /// StringToListList turns one cell into a list of inner lists. A missing column leaves the
        /// property null rather than empty.
        /// </summary>
        public List<List<FightNumber>> DemageTime
        {
            get;
            protected set;
        }

        public List<Byte> DemageFriendTarget
        {
            get;
            protected set;
        }

        public List<Byte> DemageFriendTargetRangeType
        {
            get;
            protected set;
        }

        public List<List<FightNumber>> DemageFriendArea
        {
            get;
            protected set;
        }

        public List<Byte> DemageFriendFormulaIndex
        {
            get;
            protected set;
        }

        public List<List<FightNumber>> DemageFriendArgument
        {
            get;
            protected set;
        }

        public List<Byte> DemageEnemyTarget
        {
            get;
            protected set;
        }

        public List<Byte> DemageEnemyTargetRangeType
        {
            get;
            protected set;
        }

        public List<List<FightNumber>> DemageEnemyArea
        {
            get;
            protected set;
        }

        public List<Byte> DemageEnemyFormulaIndex
        {
            get;
            protected set;
        }

        public List<List<FightNumber>> DemageEnemyArgument
        {
            get;
            protected set;
        }
        public FightNumber SpecialEventProbability
        {
            get;
            protected set;
        }

        public List<List<Byte>> SpecialEvent
        {
            get;
            protected set;
        }

        /// <summary>
        /// The inner items are strings, split with ';' passed explicitly to StringToListList. The
        /// other nested columns use the overload without a separator argument.
        /// </summary>
        public List<List<String>> SpecialEventArgument
        {
            get;
            protected set;
        }

        public List<List<Boolean>> SpecialEventIsFriend
        {
            get;
            protected set;
        }

        /// <summary>
        /// UiShowDistance is a plain float read at index 31, while Range and StandRange are
        /// FightNumber values.
        /// </summary>
        public float UiShowDistance
        {
            get;
            protected set;
        }

        public FightNumber EndTime
        {
            get;
            protected set;
        }

        public int PropType
        {
            get;
            protected set;
        }

        /// <summary>
        /// Holds the raw cell text. ReadInstance assigns the segment directly, without
        /// StringToString.
        /// </summary>
        public string PropAttr
        {
            get;
            protected set;
        }

        /// <summary>
        /// Appends 37 positions in a fixed order, and ReadInstance reads them back by number. A new
        /// column must therefore be appended after PropAttr and read as titleIndex[37]. Inserting
        /// one in the middle would shift every later index and send values to the wrong properties.
        /// Duplicate header names resolve to the first match through IndexOf. An empty header
        /// returns false with titleIndex left as an empty list, and ReadInstance would then throw
        /// ArgumentOutOfRangeException on titleIndex[0].
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Name"));
            titleIndex.Add(titleNamesList.IndexOf("ActionId"));
            titleIndex.Add(titleNamesList.IndexOf("Ep"));
            titleIndex.Add(titleNamesList.IndexOf("CoolDown"));
            titleIndex.Add(titleNamesList.IndexOf("Range"));
            titleIndex.Add(titleNamesList.IndexOf("WaitTime"));
            titleIndex.Add(titleNamesList.IndexOf("StopTime"));
            titleIndex.Add(titleNamesList.IndexOf("SkillHitRateLevel"));
            titleIndex.Add(titleNamesList.IndexOf("IsInterrupt"));
            titleIndex.Add(titleNamesList.IndexOf("IsInterrupted"));
            titleIndex.Add(titleNamesList.IndexOf("IsDemageInterrupted"));
            titleIndex.Add(titleNamesList.IndexOf("IsTargetSame"));
            titleIndex.Add(titleNamesList.IndexOf("SkillUseType"));
            titleIndex.Add(titleNamesList.IndexOf("SkillDemageType"));
            titleIndex.Add(titleNamesList.IndexOf("DemageTime"));
            titleIndex.Add(titleNamesList.IndexOf("DemageFriendTarget"));
            titleIndex.Add(titleNamesList.IndexOf("DemageFriendTargetRangeType"));
            titleIndex.Add(titleNamesList.IndexOf("DemageFriendArea"));
            titleIndex.Add(titleNamesList.IndexOf("DemageFriendFormulaIndex"));
            titleIndex.Add(titleNamesList.IndexOf("DemageFriendArgument"));
            titleIndex.Add(titleNamesList.IndexOf("DemageEnemyTarget"));
            titleIndex.Add(titleNamesList.IndexOf("DemageEnemyTargetRangeType"));
            titleIndex.Add(titleNamesList.IndexOf("DemageEnemyArea"));
            titleIndex.Add(titleNamesList.IndexOf("DemageEnemyFormulaIndex"));
            titleIndex.Add(titleNamesList.IndexOf("DemageEnemyArgument"));
            titleIndex.Add(titleNamesList.IndexOf("SpecialEventProbability"));
            titleIndex.Add(titleNamesList.IndexOf("SpecialEvent"));
            titleIndex.Add(titleNamesList.IndexOf("SpecialEventArgument"));
            titleIndex.Add(titleNamesList.IndexOf("SpecialEventIsFriend"));
            titleIndex.Add(titleNamesList.IndexOf("SkillMainTarget"));
            titleIndex.Add(titleNamesList.IndexOf("UiShowDistance"));
            titleIndex.Add(titleNamesList.IndexOf("BattleBeginCoolDown"));
            titleIndex.Add(titleNamesList.IndexOf("StandRange"));
            titleIndex.Add(titleNamesList.IndexOf("EndTime"));
            titleIndex.Add(titleNamesList.IndexOf("PropType"));
            titleIndex.Add(titleNamesList.IndexOf("PropAttr"));

            return true;
        }

        /// <summary>
        /// After this call, ReadInstance throws NullReferenceException until ReadTitleInfos runs
        /// again.
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Needs ReadTitleInfos to have succeeded for the current header. Every recorded position
        /// must exist in segments, or indexing throws IndexOutOfRangeException. Example: with Id at
        /// column 0 and Name at column 2, the row {"12","x","Slash"} gets Id 12 and Name converted
        /// from "Slash", and the middle cell is ignored.
        /// </summary>
        public static LJDtBattleSkillTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtBattleSkillTab reader = new LJDtBattleSkillTab();

            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                // Name is the only column in this method that forwards the caller's
                // checkSpecialChar to StringToString.
                reader.Name = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.ActionId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.Ep = LJStringConverter.StringToValue<short>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.CoolDown = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Range = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.WaitTime = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.StopTime = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.SkillHitRateLevel = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.IsInterrupt = LJStringConverter.StringToValue<bool>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.IsInterrupted = LJStringConverter.StringToValue<bool>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                reader.IsDemageInterrupted = LJStringConverter.StringToValue<bool>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                reader.IsTargetSame = LJStringConverter.StringToValue<bool>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.SkillUseType = LJStringConverter.StringToValue<byte>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                reader.SkillDemageType = LJStringConverter.StringToValue<byte>(segments[titleIndex[14]]);
            }

            // From here to index 25, the friend and enemy columns mirror each other. Target, range
            // type and formula index are flat byte lists, and time, area and argument are nested
            // FightNumber lists, so a friend field and its enemy twin always get the same
            // conversion.
            if (titleIndex[15] > -1)
            {
                reader.DemageTime = LJStringConverter.StringToListList<FightNumber>(segments[titleIndex[15]]);
            }

            if (titleIndex[16] > -1)
            {
                reader.DemageFriendTarget = LJStringConverter.StringToList<byte>(segments[titleIndex[16]]);
            }

            if (titleIndex[17] > -1)
            {
                reader.DemageFriendTargetRangeType = LJStringConverter.StringToList<byte>(segments[titleIndex[17]]);
            }

            if (titleIndex[18] > -1)
            {
                reader.DemageFriendArea = LJStringConverter.StringToListList<FightNumber>(segments[titleIndex[18]]);
            }

            if (titleIndex[19] > -1)
            {
                reader.DemageFriendFormulaIndex = LJStringConverter.StringToList<byte>(segments[titleIndex[19]]);
            }

            if (titleIndex[20] > -1)
            {
                reader.DemageFriendArgument = LJStringConverter.StringToListList<FightNumber>(segments[titleIndex[20]]);
            }

            if (titleIndex[21] > -1)
            {
                reader.DemageEnemyTarget = LJStringConverter.StringToList<byte>(segments[titleIndex[21]]);
            }

            if (titleIndex[22] > -1)
            {
                reader.DemageEnemyTargetRangeType = LJStringConverter.StringToList<byte>(segments[titleIndex[22]]);
            }

            if (titleIndex[23] > -1)
            {
                reader.DemageEnemyArea = LJStringConverter.StringToListList<FightNumber>(segments[titleIndex[23]]);
            }

            if (titleIndex[24] > -1)
            {
                reader.DemageEnemyFormulaIndex = LJStringConverter.StringToList<byte>(segments[titleIndex[24]]);
            }

            if (titleIndex[25] > -1)
            {
                reader.DemageEnemyArgument = LJStringConverter.StringToListList<FightNumber>(segments[titleIndex[25]]);
            }

            // Index 26 is a single FightNumber. The special-event columns at 27–29 are nested
            // lists of byte, string and bool.
            if (titleIndex[26] > -1)
            {
                reader.SpecialEventProbability = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[26]]);
            }

            if (titleIndex[27] > -1)
            {
                reader.SpecialEvent = LJStringConverter.StringToListList<byte>(segments[titleIndex[27]]);
            }

            if (titleIndex[28] > -1)
            {
                reader.SpecialEventArgument = LJStringConverter.StringToListList<String>(segments[titleIndex[28]], ';');
            }

            if (titleIndex[29] > -1)
            {
                reader.SpecialEventIsFriend = LJStringConverter.StringToListList<bool>(segments[titleIndex[29]]);
            }

            if (titleIndex[30] > -1)
            {
                reader.SkillMainTarget = LJStringConverter.StringToValue<Byte>(segments[titleIndex[30]]);
            }

            if (titleIndex[31] > -1)
            {
                reader.UiShowDistance = LJStringConverter.StringToValue<float>(segments[titleIndex[31]]);
            }

            if (titleIndex[32] > -1)
            {
               reader.BattleBeginCoolDown = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[32]]);
            }

            if (titleIndex[33] > -1)
            {
                reader.StandRange = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[33]]);
            }

            if (titleIndex[34] > -1)
            {
                reader.EndTime = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[34]]);
            }


            // PropType and PropAttr are the last two entries, 35 and 36, matching the end of the
            // Add sequence.
            if (titleIndex[35] > -1)
            {
                reader.PropType = LJStringConverter.StringToValue<int>(segments[titleIndex[35]]);
            }
            if (titleIndex[36] > -1)
            {
                reader.PropAttr = segments[titleIndex[36]];
            }
            return reader;
        }
    }
}
