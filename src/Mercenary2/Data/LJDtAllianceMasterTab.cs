/*
 * Turns one text record of alliance settings into a typed object. ReadTitleInfos finds where each
 * expected column header sits in the header row and keeps those positions in a static list that
 * all instances share. ReadInstance then reads each column by that position and converts it to the
 * property's type. A column whose header was missing is skipped, and its property keeps its
 * default. ReadTitleInfos must run before any ReadInstance call, and ReleaseTitleInfos drops the
 * positions until headers are read again.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Key is the constant 0, so every row read through this class reports the same key, which
    /// means this table is read as a single row of settings.
    /// </summary>
    public class LJDtAllianceMasterTab : LJDtConfigTab
    {
        #region TabField

        /// <summary>
        /// Entry i is the column position for the i-th header looked up in ReadTitleInfos, or -1
        /// when that header is absent. Because it is static, it is shared by every instance and is
        /// replaced on each ReadTitleInfos call.
        /// </summary>
        private static List<int> titleIndex;

        #endregion

        public LJDtAllianceMasterTab()
        { }

        #region TabProperty

        /// <summary>
        /// The key is fixed at 0 and does not come from any column.
        /// </summary>
        public override int Key
        { get { return 0; } }


        /// <summary>
        /// Holds only the second '|'-separated part of its column. For example, "3|500" is stored
        /// as "500".
        /// </summary>
        public string CreateAllianceSpend
        { get; protected set; }

        public byte Initlevel
        { get; protected set; }

        public string InitManifesto
        { get; protected set; }

        public byte AllianceInfoNumber
        { get; protected set; }

        public byte NameLength
        { get; protected set; }

        public byte MinJoinLevel
        { get; protected set; }

        public byte RefreshTime
        { get; protected set; }

        public byte LevelDistance
        { get; protected set; }

        public string WorshipResult
        { get; protected set; }

        public Int32 OneWaitTime
        { get; protected set; }

        public Int32 TwoWaitTime
        { get; protected set; }

        public byte MaxNumber
        { get; protected set; }

        public byte RequestCountMax
        { get; protected set; }

        public byte BannerNumber
        { get; protected set; }

        public Int32 PresbyterNum
        { get; protected set; }

        public float GoldRatio
        { get; protected set; }

        public Int32 LastHitReward
        { get; protected set; }

        public Int32 ContributionDailyLimit
        { get; protected set; }

        public Int32 ContributionLimit
        { get; protected set; }

        public Int32 ApplyTime
        { get; protected set; }

        public Int32 CreateAllianceMailId
        { get; protected set; }

        public string ContributionNeed
        { get; protected set; }

        public Int32 ImpeachMailId
        { get; protected set; }

        public Int32 CancelDonateTimes
        { get; protected set; }

        public Int32 DonateGold
        { get; protected set; }

        public Int32 DonateHonour
        { get; protected set; }

        public Int32 AllianceHonour
        { get; protected set; }

        public Int32 MoreHonour
        { get; protected set; }

        public Int32 MoreAlliance
        { get; protected set; }

        public Int32 MostHonour
        { get; protected set; }

        public Int32 MostAlliance
        { get; protected set; }

        public Int32 DonateEnergy
        { get; protected set; }

        public Int32 DonateDiamond
        { get; protected set; }

        public Int32 DonateStone
        { get; protected set; }

        public float ClearDonateDiamond
        { get; protected set; }

        public int MatchMailId
        { get; protected set; }

        public int FightMailId
        { get; protected set; }

        public int WinMailId
        { get; protected set; }

        public int LoseMailId
        { get; protected set; }

        public int DonateItemMailId
        { get; protected set; }

        /// <summary>
        /// Filled from the "AllianceLevelUp" column as a list of ints. It stays null when that
        /// column is absent.
        /// </summary>
        public List<int> AllianceLevelupHonor
        { get; protected set; }

        public List<int> AllianceTechnologyBookId
        { get; protected set; }

        #endregion

        #region TabFunction

        /// <summary>
        /// The order of the Add calls below is what ties each column to ReadInstance's
        /// titleIndex[n]. Any new or moved column must go at the same position in both methods. The
        /// method returns false for an empty header array, and titleIndex is then empty, so
        /// ReadInstance must not be called after a false result.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // The list is reset before the empty check, so a previous mapping is dropped even when
            // this call returns false.
            titleIndex = new List<int>();
            // List<string>.IndexOf compares exact, case-sensitive text and returns the first
            // match. With duplicate headers the leftmost one is used, and a missing header gives
            // -1.
            List<string> titles = new List<string>(titleNames);
            if (titles.Count < 1)
            {
                return false;
            }

            // Entry 0 here is read back as titleIndex[0] for CreateAllianceSpend. Every later Add
            // lines up with the next index in the same way.
            titleIndex.Add(titles.IndexOf("CreateAllianceSpend"));

            titleIndex.Add(titles.IndexOf("Initlevel"));

            titleIndex.Add(titles.IndexOf("InitManifesto"));

            titleIndex.Add(titles.IndexOf("AllianceInfoNumber"));

            titleIndex.Add(titles.IndexOf("NameLength"));

            titleIndex.Add(titles.IndexOf("MinJoinLevel"));

            titleIndex.Add(titles.IndexOf("RefreshTime"));

            titleIndex.Add(titles.IndexOf("LevelDistance"));

            titleIndex.Add(titles.IndexOf("WorshipResult"));

            titleIndex.Add(titles.IndexOf("OneWaitTime"));

            titleIndex.Add(titles.IndexOf("TwoWaitTime"));

            titleIndex.Add(titles.IndexOf("MaxNumber"));

            titleIndex.Add(titles.IndexOf("RequestCountMax"));

            titleIndex.Add(titles.IndexOf("BannerNumber"));

            titleIndex.Add(titles.IndexOf("PresbyterNum"));

            titleIndex.Add(titles.IndexOf("GoldRatio"));

            titleIndex.Add(titles.IndexOf("LastHitReward"));

            titleIndex.Add(titles.IndexOf("ContributionDailyLimit"));

            titleIndex.Add(titles.IndexOf("ContributionLimit"));

            titleIndex.Add(titles.IndexOf("ApplyTime"));

            // The header name is "CreateMailId" while the property is CreateAllianceMailId. These
            // strings must match the data file's headers, not the property names.
            titleIndex.Add(titles.IndexOf("CreateMailId"));

            titleIndex.Add(titles.IndexOf("ContributionNeed"));

            titleIndex.Add(titles.IndexOf("ImpeachMailId"));

            titleIndex.Add(titles.IndexOf("CancelDonateTimes"));

            titleIndex.Add(titles.IndexOf("DonateGold"));

            titleIndex.Add(titles.IndexOf("DonateHonour"));

            titleIndex.Add(titles.IndexOf("AllianceHonour"));

            titleIndex.Add(titles.IndexOf("MoreHonour"));

            titleIndex.Add(titles.IndexOf("MoreAlliance"));

            titleIndex.Add(titles.IndexOf("MostHonour"));

            titleIndex.Add(titles.IndexOf("MostAlliance"));

            titleIndex.Add(titles.IndexOf("DonateEnergy"));

            titleIndex.Add(titles.IndexOf("DonateDiamond"));

            titleIndex.Add(titles.IndexOf("DonateStone"));

            titleIndex.Add(titles.IndexOf("ClearDonateDiamond"));

            titleIndex.Add(titles.IndexOf("MatchMailId"));

            titleIndex.Add(titles.IndexOf("FightMailId"));

            titleIndex.Add(titles.IndexOf("WinMailId"));

            titleIndex.Add(titles.IndexOf("LoseMailId"));

            titleIndex.Add(titles.IndexOf("DonateItemMailId"));

            // The "AllianceLevelUp" header feeds the AllianceLevelupHonor property.
            titleIndex.Add(titles.IndexOf("AllianceLevelUp"));

            titleIndex.Add(titles.IndexOf("AllianceTechnologyBookId"));
            return true;
        }

        /// <summary>
        /// After this runs, ReadInstance throws a NullReferenceException on titleIndex until
        /// ReadTitleInfos is called again.
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// segments is one record split into columns in the same order as the header row passed to
        /// ReadTitleInfos. Each mapped index must be within its length. Properties whose column is
        /// absent keep their defaults: 0 for numbers and null for strings and lists.
        /// checkSpecialChar is passed only to the string conversions.
        /// </summary>
        public static LJDtAllianceMasterTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtAllianceMasterTab obj = new LJDtAllianceMasterTab();
            if (titleIndex[0] > -1)
            {
                // The text is run through StringToString first, and the split happens on its
                // result.
                string str = LJStringConverter.StringToString(segments[titleIndex[0]], checkSpecialChar);
                // A null or empty value leaves CreateAllianceSpend null rather than splitting.
                if ((str != null) && (str.Length != 0))
                {
                    // The value needs at least one '|', because only index 1 of the split is kept.
                    // For example, "a|b|c" yields "b".
                    obj.CreateAllianceSpend = str.Split('|')[1];
                }
            }

            if (titleIndex[1] > -1)
            {
                // Initlevel and the other byte settings below are read with StringToValue<byte>.
                // The Int32 settings use StringToValue<Int32>.
                obj.Initlevel = LJStringConverter.StringToValue<byte>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                obj.InitManifesto = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                obj.AllianceInfoNumber = LJStringConverter.StringToValue<byte>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                obj.NameLength = LJStringConverter.StringToValue<byte>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                obj.MinJoinLevel = LJStringConverter.StringToValue<byte>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                obj.RefreshTime = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                obj.LevelDistance = LJStringConverter.StringToValue<byte>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                obj.WorshipResult = LJStringConverter.StringToString(segments[titleIndex[8]], checkSpecialChar);
            }

            if (titleIndex[9] > -1)
            {
                obj.OneWaitTime = LJStringConverter.StringToValue<Int32>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                obj.TwoWaitTime = LJStringConverter.StringToValue<Int32>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                obj.MaxNumber = LJStringConverter.StringToValue<byte>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                obj.RequestCountMax = LJStringConverter.StringToValue<byte>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                obj.BannerNumber = LJStringConverter.StringToValue<byte>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                obj.PresbyterNum = LJStringConverter.StringToValue<Int32>(segments[titleIndex[14]]);
            }

            if (titleIndex[15] > -1)
            {
                // GoldRatio is one of only two float settings, the other being ClearDonateDiamond.
                obj.GoldRatio = LJStringConverter.StringToValue<float>(segments[titleIndex[15]]);
            }

            if (titleIndex[16] > -1)
            {
                obj.LastHitReward = LJStringConverter.StringToValue<Int32>(segments[titleIndex[16]]);
            }

            if (titleIndex[17] > -1)
            {
                obj.ContributionDailyLimit = LJStringConverter.StringToValue<Int32>(segments[titleIndex[17]]);
            }

            if (titleIndex[18] > -1)
            {
                obj.ContributionLimit = LJStringConverter.StringToValue<Int32>(segments[titleIndex[18]]);
            }

            if (titleIndex[19] > -1)
            {
                obj.ApplyTime = LJStringConverter.StringToValue<Int32>(segments[titleIndex[19]]);
            }

            if (titleIndex[20] > -1)
            {
                // Index 20 maps to the column found under "CreateMailId".
                obj.CreateAllianceMailId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[20]]);
            }

            if (titleIndex[21] > -1)
            {
                obj.ContributionNeed = LJStringConverter.StringToString(segments[titleIndex[21]], checkSpecialChar);
            }

            if (titleIndex[22] > -1)
            {
                obj.ImpeachMailId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[22]]);
            }

            if (titleIndex[23] > -1)
            {
                obj.CancelDonateTimes = LJStringConverter.StringToValue<Int32>(segments[titleIndex[23]]);
            }

            if (titleIndex[24] > -1)
            {
                obj.DonateGold = LJStringConverter.StringToValue<Int32>(segments[titleIndex[24]]);
            }

            if (titleIndex[25] > -1)
            {
                obj.DonateHonour = LJStringConverter.StringToValue<Int32>(segments[titleIndex[25]]);
            }

            if (titleIndex[26] > -1)
            {
                obj.AllianceHonour = LJStringConverter.StringToValue<Int32>(segments[titleIndex[26]]);
            }

            if (titleIndex[27] > -1)
            {
                obj.MoreHonour = LJStringConverter.StringToValue<Int32>(segments[titleIndex[27]]);
            }

            if (titleIndex[28] > -1)
            {
                obj.MoreAlliance = LJStringConverter.StringToValue<Int32>(segments[titleIndex[28]]);
            }

            if (titleIndex[29] > -1)
            {
                obj.MostHonour = LJStringConverter.StringToValue<Int32>(segments[titleIndex[29]]);
            }

            if (titleIndex[30] > -1)
            {
                obj.MostAlliance = LJStringConverter.StringToValue<Int32>(segments[titleIndex[30]]);
            }

            if (titleIndex[31] > -1)
            {
                obj.DonateEnergy = LJStringConverter.StringToValue<Int32>(segments[titleIndex[31]]);
            }

            if (titleIndex[32] > -1)
            {
                obj.DonateDiamond = LJStringConverter.StringToValue<Int32>(segments[titleIndex[32]]);
            }

            if (titleIndex[33] > -1)
            {
                obj.DonateStone = LJStringConverter.StringToValue<Int32>(segments[titleIndex[33]]);
            }

            if (titleIndex[34] > -1)
            {
                obj.ClearDonateDiamond = LJStringConverter.StringToValue<float>(segments[titleIndex[34]]);
            }

            if (titleIndex[35] > -1)
            {
                obj.MatchMailId = LJStringConverter.StringToValue<int>(segments[titleIndex[35]]);
            }

            if (titleIndex[36] > -1)
            {
                obj.FightMailId = LJStringConverter.StringToValue<int>(segments[titleIndex[36]]);
            }

            if (titleIndex[37] > -1)
            {
                obj.WinMailId = LJStringConverter.StringToValue<int>(segments[titleIndex[37]]);
            }

            if (titleIndex[38] > -1)
            {
                obj.LoseMailId = LJStringConverter.StringToValue<int>(segments[titleIndex[38]]);
            }

            if (titleIndex[39] > -1)
            {
                obj.DonateItemMailId = LJStringConverter.StringToValue<int>(segments[titleIndex[39]]);
            }

            if (titleIndex[40] > -1)
            {
                // The two list settings are built with StringToList<int> from a single column
                // each.
                obj.AllianceLevelupHonor = LJStringConverter.StringToList<int>(segments[titleIndex[40]]);
            }

            if (titleIndex[41] > -1)
            {
                obj.AllianceTechnologyBookId = LJStringConverter.StringToList<int>(segments[titleIndex[41]]);
            }

            // The object is returned even when no column matched, in which case every property
            // holds its default.
            return obj;
        }

        #endregion
    }
}
