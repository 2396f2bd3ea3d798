/*
 * Builds one LJDtBuffTab per row of a buff table, keyed by Id. ReadTitleInfos finds the position
 * of each of nine named columns in the header and keeps them in a static list. ReadInstance reads
 * one row's segments through those positions, converting each cell to its property's type with
 * LJStringConverter. ReleaseTitleInfos drops the positions, so the three calls must come in the
 * order header, rows, release.
 */
using System;
using System.Collections.Generic;
using LogicBattleTool.Math;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtBuffCfg : LJDtTabCfg<LJDtBuffTab>
    {
        protected LJDtBuffCfg()
        {
        }
    }

    public class LJDtBuffTab : LJDtConfigTab
    {
        /// <summary>
        /// Nine column positions in the order the Add calls list them, Id through DemageType, with
        /// -1 for a header name that is absent.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtBuffTab()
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

        public ushort SubId
        {
            get;
            protected set;
        }

        public ushort ActionId
        {
            get;
            protected set;
        }

        public FightNumber AllTime
        {
            get;
            protected set;
        }

        public bool CanDisperse
        {
            get;
            protected set;
        }

        public bool IsFriend
        {
            get;
            protected set;
        }

        public String Effect
        {
            get;
            protected set;
        }

        public byte Type
        {
            get;
            protected set;
        }

        public byte DemageType
        {
            get;
            protected set;
        }

        /// <summary>
        /// IndexOf returns the first match, so a duplicated header name maps to its leftmost
        /// column. An empty header returns false and leaves titleIndex as an empty list, and
        /// ReadInstance would then throw ArgumentOutOfRangeException on titleIndex[0]. A null array
        /// throws in the List constructor before anything is recorded.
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
            titleIndex.Add(titleNamesList.IndexOf("SubId"));
            titleIndex.Add(titleNamesList.IndexOf("ActionId"));
            titleIndex.Add(titleNamesList.IndexOf("AllTime"));
            titleIndex.Add(titleNamesList.IndexOf("CanDisperse"));
            titleIndex.Add(titleNamesList.IndexOf("IsFriend"));
            titleIndex.Add(titleNamesList.IndexOf("Effect"));
            titleIndex.Add(titleNamesList.IndexOf("Type"));
            titleIndex.Add(titleNamesList.IndexOf("DemageType"));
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
        /// Needs a successful ReadTitleInfos for the current header. A row with fewer segments than
        /// a recorded position throws IndexOutOfRangeException. Example: with Id at column 2, the
        /// row {"a","b","301"} gets Id 301.
        /// </summary>
        public static LJDtBuffTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtBuffTab reader = new LJDtBuffTab();

            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.SubId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.ActionId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                // AllTime goes through the same generic StringToValue path as the plain numbers,
                // with FightNumber as the type argument.
                reader.AllTime = LJStringConverter.StringToValue<FightNumber>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.CanDisperse = LJStringConverter.StringToValue<bool>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.IsFriend = LJStringConverter.StringToValue<bool>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                // Effect is the only column here that passes the caller's checkSpecialChar on to
                // the converter.
                reader.Effect = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }

            if (titleIndex[7] > -1)
            {
                reader.Type = LJStringConverter.StringToValue<byte>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.DemageType = LJStringConverter.StringToValue<byte>(segments[titleIndex[8]]);
            }

            return reader;
        }
    }
}
