/*
 * Reads rows of a calculation table into LJDtCalculateTab objects keyed by a ushort CalculateId.
 * Each object carries a name and an expression string. ReadTitleInfos maps the three header names
 * to positions in a static list. ReadInstance reads a row through them, and ReleaseTitleInfos
 * clears the list afterwards.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtCalculateCfg : LJDtTabCfg<LJDtCalculateTab>
    {
        protected LJDtCalculateCfg()
        {
        }
    }

    public class LJDtCalculateTab : LJDtConfigTab
    {
        /// <summary>
        /// Positions of CalculateId, CalculateName and Expression in that order, with -1 for a
        /// missing header name.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtCalculateTab()
        {

        }

        /// <summary>
        /// CalculateId widened to int, so keys fall in 0–65535.
        /// </summary>
        public override int Key
        {
            get { return CalculateId; }
        }

        public ushort CalculateId
        {
            get;
            protected set;
        }

        public string CalculateName
        {
            get;
            protected set;
        }

        public string Expression
        {
            get;
            protected set;
        }

        /// <summary>
        /// An empty header returns false and leaves titleIndex empty, so ReadInstance must not be
        /// called after that result.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("CalculateId"));
            titleIndex.Add(titleNamesList.IndexOf("CalculateName"));
            titleIndex.Add(titleNamesList.IndexOf("Expression"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtCalculateTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCalculateTab reader = new LJDtCalculateTab();

            if (titleIndex[0] > -1)
            {
                reader.CalculateId = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.CalculateName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                // Expression is kept as converted text; nothing here parses or evaluates it.
                reader.Expression = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            return reader;
        }
    }
}
