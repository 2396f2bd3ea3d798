/*
 * Reads rows of a font-settings table into LJDtCFontsSettingTab objects keyed by a byte ID.
 * ReadTitleInfos records the header position of six named columns in a static list. ReadInstance
 * uses those positions to convert one row's cells, either into single values or into float lists.
 * ReleaseTitleInfos clears the positions, and ReadInstance cannot run again until the header is
 * read anew.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtCFontsSettingCfg : LJDtTabCfg<LJDtCFontsSettingTab>
    {
        protected LJDtCFontsSettingCfg()
        {
        }
    }

    public class LJDtCFontsSettingTab : LJDtConfigTab
    {
        /// <summary>
        /// Six column positions in the order ID, FontID, OutlineInfo, ShadowInfo, FontSize,
        /// FontSpacing, with -1 for any header name that is absent.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtCFontsSettingTab()
        {

        }

        /// <summary>
        /// Byte ID widened to int, so keys fall in 0–255.
        /// </summary>
        public override int Key
        {
            get { return ID; }
        }

        public byte ID
        {
            get;
            protected set;
        }

        public int FontID
        {
            get;
            protected set;
        }

        public List<float> OutlineInfo
        {
            get;
            protected set;
        }

        public List<float> ShadowInfo
        {
            get;
            protected set;
        }

        public float FontSize
        {
            get;
            protected set;
        }

        public List<float> FontSpacing
        {
            get;
            protected set;
        }

        /// <summary>
        /// Example: the header {"FontSize","ID"} gives titleIndex {1, -1, -1, -1, 0, -1}. A row is
        /// then read for ID and FontSize only. An empty header returns false with titleIndex left
        /// empty, and ReadInstance would then fail on titleIndex[0].
        /// </summary>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("ID"));
            titleIndex.Add(titleNamesList.IndexOf("FontID"));
            titleIndex.Add(titleNamesList.IndexOf("OutlineInfo"));
            titleIndex.Add(titleNamesList.IndexOf("ShadowInfo"));
            titleIndex.Add(titleNamesList.IndexOf("FontSize"));
            titleIndex.Add(titleNamesList.IndexOf("FontSpacing"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Each found column's position must exist in segments, or indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static LJDtCFontsSettingTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCFontsSettingTab reader = new LJDtCFontsSettingTab();

            if (titleIndex[0] > -1)
            {
                reader.ID = LJStringConverter.StringToValue<byte>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.FontID = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                // OutlineInfo, ShadowInfo and FontSpacing are float lists from StringToList. If
                // their column is missing they stay null rather than empty, so readers must check
                // for null.
                reader.OutlineInfo = LJStringConverter.StringToList<float>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.ShadowInfo = LJStringConverter.StringToList<float>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                // FontSize is the only single float column. It stays 0 when the header lacks it.
                reader.FontSize = LJStringConverter.StringToValue<float>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.FontSpacing = LJStringConverter.StringToList<float>(segments[titleIndex[5]]);
            }

            return reader;
        }
    }
}
