/*
 * Builds LJDtMysticCastleTab rows for a maze table from a header row and split cell strings, and
 * counts box and monster cells in a row's ExtraInfo. ReadTitleInfos records the column of each of
 * fifteen properties in the static titleIndex list. ReadInstance converts each row's cells through
 * LJStringConverter using those positions, and ReleaseTitleInfos clears them; ReadInstance indexes
 * titleIndex directly, so this order is required. GetBoxCount and GetMonsterCount both filter
 * ExtraInfo through CountCells and differ only in the kind value they pass.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One maze row. Each ExtraInfo entry describes a cell: [0] cell id, [1] kind (1 box,
    /// 2 monster), [4] stamina cost; only entries with more than five values count.
    /// </summary>
    public class LJDtMysticCastleTab : LJDtConfigTab
    {
        /// <summary>
        /// Per-property column positions shared by every row of the table being loaded; -1 means
        /// the header was absent, and null means no header has been read.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtMysticCastleTab()
        {
        }

        /// <summary>
        /// Key is Id unchanged, so if the Id column is missing every row keeps Id 0 and shares key
        /// 0.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public int Id
        {
            get;
            protected set;
        }

        public string MazeName
        {
            get;
            protected set;
        }

        public string Describe
        {
            get;
            protected set;
        }

        public string RewardDesc
        {
            get;
            protected set;
        }

        public int Recommand
        {
            get;
            protected set;
        }

        public ushort OpenLevel
        {
            get;
            protected set;
        }

        public byte Quality
        {
            get;
            protected set;
        }

        public int QualitySide
        {
            get;
            protected set;
        }

        public int CardId
        {
            get;
            protected set;
        }

        public int Boss1TeamID
        {
            get;
            protected set;
        }

        public int Boss2TeamID
        {
            get;
            protected set;
        }

        public int Boss3TeamID
        {
            get;
            protected set;
        }

        public int Boss4TeamID
        {
            get;
            protected set;
        }

        public int Boss5TeamID
        {
            get;
            protected set;
        }

        /// <summary>
        /// Each inner list is one cell record in the layout described above. The list stays null
        /// when the ExtraInfo column is missing, which CountCells treats as no cells.
        /// </summary>
        public List<List<int>> ExtraInfo
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            // Rebuilt on each call, so reading a new header discards the previous table's
            // positions. On an empty header array it stays empty, and ReadInstance would then fail
            // on titleIndex[0].
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            // Fifteen slots in property order. ReadInstance's literal indexes 0 to 14 depend on
            // this exact order, so a new column must be appended here and read at the matching
            // index.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("MazeName"));
            titleIndex.Add(titleNamesList.IndexOf("Describe"));
            titleIndex.Add(titleNamesList.IndexOf("RewardDesc"));
            titleIndex.Add(titleNamesList.IndexOf("Recommand"));
            titleIndex.Add(titleNamesList.IndexOf("OpenLevel"));
            titleIndex.Add(titleNamesList.IndexOf("Quality"));
            titleIndex.Add(titleNamesList.IndexOf("QualitySide"));
            titleIndex.Add(titleNamesList.IndexOf("CardId"));
            titleIndex.Add(titleNamesList.IndexOf("Boss1TeamID"));
            titleIndex.Add(titleNamesList.IndexOf("Boss2TeamID"));
            titleIndex.Add(titleNamesList.IndexOf("Boss3TeamID"));
            titleIndex.Add(titleNamesList.IndexOf("Boss4TeamID"));
            titleIndex.Add(titleNamesList.IndexOf("Boss5TeamID"));
            titleIndex.Add(titleNamesList.IndexOf("ExtraInfo"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtMysticCastleTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtMysticCastleTab reader = new LJDtMysticCastleTab();
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                // Only the string columns pass checkSpecialChar on to the converter; the numeric
                // and list columns do not take it.
                reader.MazeName = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }

            if (titleIndex[2] > -1)
            {
                reader.Describe = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }

            if (titleIndex[3] > -1)
            {
                reader.RewardDesc = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }

            if (titleIndex[4] > -1)
            {
                reader.Recommand = LJStringConverter.StringToValue<int>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.OpenLevel = LJStringConverter.StringToValue<ushort>(segments[titleIndex[5]]);
            }

            if (titleIndex[6] > -1)
            {
                reader.Quality = LJStringConverter.StringToValue<byte>(segments[titleIndex[6]]);
            }

            if (titleIndex[7] > -1)
            {
                reader.QualitySide = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }

            if (titleIndex[8] > -1)
            {
                reader.CardId = LJStringConverter.StringToValue<int>(segments[titleIndex[8]]);
            }

            if (titleIndex[9] > -1)
            {
                reader.Boss1TeamID = LJStringConverter.StringToValue<int>(segments[titleIndex[9]]);
            }

            if (titleIndex[10] > -1)
            {
                reader.Boss2TeamID = LJStringConverter.StringToValue<int>(segments[titleIndex[10]]);
            }

            if (titleIndex[11] > -1)
            {
                reader.Boss3TeamID = LJStringConverter.StringToValue<int>(segments[titleIndex[11]]);
            }

            if (titleIndex[12] > -1)
            {
                reader.Boss4TeamID = LJStringConverter.StringToValue<int>(segments[titleIndex[12]]);
            }

            if (titleIndex[13] > -1)
            {
                reader.Boss5TeamID = LJStringConverter.StringToValue<int>(segments[titleIndex[13]]);
            }

            if (titleIndex[14] > -1)
            {
                // Converted into a nested int list with one inner list per cell record; how the
                // cell text is split is decided inside LJStringConverter.
                reader.ExtraInfo = LJStringConverter.StringToListList<int>(segments[titleIndex[14]]);
            }

            return reader;
        }


        public int GetBoxCount()
        {
            return CountCells(1);
        }

        public int GetMonsterCount()
        {
            return CountCells(2);
        }

        /// <summary>
        /// Counts the records whose kind at index 1 equals the argument. Records with five or fewer
        /// values are skipped even when their kind matches. Example:
        /// [[7,1,0,0,3,0],[8,2,0,0,5,0],[9,1]] gives 1 for kind 1 and 1 for kind 2, because [9,1]
        /// has only two values.
        /// </summary>
        private int CountCells(int kind)
        {
            int count = 0;
            // A row read without an ExtraInfo column has a null list, which counts as zero.
            if (ExtraInfo == null)
            {
                return count;
            }

            foreach (List<int> cell in ExtraInfo)
            {
                if (cell.Count > 5 && cell[1] == kind)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
