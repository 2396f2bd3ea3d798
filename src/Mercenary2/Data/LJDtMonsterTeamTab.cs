/*
 * Maps a team table's header row to column positions, then turns each later row of split cells
 * into an LJDtMonsterTeamTab holding a team id, five monster ids and two stand position types.
 * ReadTitleInfos must run first: it stores in the static titleIndex list where each property's
 * column sits in the header. ReadInstance uses those positions for every row until
 * ReleaseTitleInfos drops them. Because the positions are static, all rows read in between share
 * one header layout.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One monster team: up to five monster ids (0 for an empty place).
    /// </summary>
    public class LJDtMonsterTeamTab : LJDtConfigTab
    {
        /// <summary>
        /// Column position for each property, in the order ReadTitleInfos adds them; -1 marks a
        /// header that was not found. The list is null before the first ReadTitleInfos and after
        /// ReleaseTitleInfos.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMonsterTeamTab()
        {
        }

        /// <summary>
        /// The table key is the ushort Id widened to int, so keys range from 0 to 65535.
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

        public ushort Monster1
        {
            get;
            protected set;
        }

        public ushort Monster2
        {
            get;
            protected set;
        }

        public ushort Monster3
        {
            get;
            protected set;
        }

        public ushort Monster4
        {
            get;
            protected set;
        }

        public ushort Monster5
        {
            get;
            protected set;
        }

        public byte PlayerStandPositionType
        {
            get;
            protected set;
        }

        public byte StandPositionType
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The list is replaced before the empty check, so an empty header array leaves
            // titleIndex empty rather than null, and a later ReadInstance then fails on
            // titleIndex[0].
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // IndexOf returns the first match, so with headers {"Monster1", "Id"} slot 0 gets 1
            // and slot 1 gets 0; a duplicated header name only ever reads its first column.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("Monster1"));
            titleIndex.Add(titleNamesList.IndexOf("Monster2"));
            titleIndex.Add(titleNamesList.IndexOf("Monster3"));
            titleIndex.Add(titleNamesList.IndexOf("Monster4"));
            titleIndex.Add(titleNamesList.IndexOf("Monster5"));
            titleIndex.Add(titleNamesList.IndexOf("PlayerStandPositionType"));
            titleIndex.Add(titleNamesList.IndexOf("StandPositionType"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMonsterTeamTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMonsterTeamTab reader = new LJDtMonsterTeamTab();
            // The stored position indexes straight into segments, so each row needs more cells
            // than the highest found column position, or the array access throws.
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.Monster1 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.Monster2 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.Monster3 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.Monster4 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Monster5 = LJStringConverter.StringToValue<ushort>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.PlayerStandPositionType = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.StandPositionType = LJStringConverter.StringToValue<byte>(segments[titleIndex[7]]);
            }

            return reader;
        }
    }
}
