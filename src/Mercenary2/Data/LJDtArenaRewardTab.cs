/*
 * Turns one text record of arena rewards into a typed row keyed by rank. ReadTitleInfos stores
 * where each expected header sits in a static list, and ReadInstance reads each column by that
 * position. Columns whose header is missing keep their defaults. ReadTitleInfos must run before
 * ReadInstance, and ReleaseTitleInfos clears the positions.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public class LJDtArenaRewardTab : LJDtConfigTab
    {
        #region TabField

        private static List<int> titleIndex;

        #endregion
        public LJDtArenaRewardTab()
        { }

        #region TabProperty

        /// <summary>
        /// The key is the Rank column widened to int, so each distinct rank from 0 to 65535 gives a
        /// distinct key. A missing Rank column makes every row's key 0.
        /// </summary>
        public override int Key
        { get { return Rank; } }


        public UInt16 Rank
        { get; protected set; }

        public string RewardMoney
        { get; protected set; }

        public UInt16 Promote
        { get; protected set; }

        public UInt16 HistoryLimit
        { get; protected set; }

        public string ChallengeStep
        { get; protected set; }

        public int SublimeCoins
        { get; protected set; }

        public string SublimeArenaMoney
        { get; protected set; }

        #endregion

        #region TabFunction

        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titles = new List<string>(titleNames);
            if (titles.Count < 1)
            {
                return false;
            }

            titleIndex.Add(titles.IndexOf("Rank"));

            // The "Money" header feeds RewardMoney, and "Challenge" below feeds ChallengeStep. The
            // strings must match the data file's headers.
            titleIndex.Add(titles.IndexOf("Money"));

            titleIndex.Add(titles.IndexOf("Promote"));

            titleIndex.Add(titles.IndexOf("HistoryLimit"));

            titleIndex.Add(titles.IndexOf("Challenge"));

            titleIndex.Add(titles.IndexOf("SublimeCoins"));

            titleIndex.Add(titles.IndexOf("SublimeArenaMoney"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// The indexes 0 to 6 follow the Add order in ReadTitleInfos. RewardMoney, ChallengeStep
        /// and SublimeArenaMoney are kept as text and not parsed further here.
        /// </summary>
        public static LJDtArenaRewardTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtArenaRewardTab obj = new LJDtArenaRewardTab();
            if (titleIndex[0] > -1)
            {
                obj.Rank = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                obj.RewardMoney = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                obj.Promote = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                obj.HistoryLimit = LJStringConverter.StringToValue<UInt16>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                obj.ChallengeStep = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }

            if (titleIndex[5] > -1)
            {
                obj.SublimeCoins = LJStringConverter.StringToValue<int>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                obj.SublimeArenaMoney = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }

            return obj;
        }

        #endregion
    }
}
