/*
 * Loads rows of a language table into LJDtCLanguageCnTab objects holding a keyword, its shown text
 * and an ExampleID. ReadTitleInfos maps the three header names to column positions in a static
 * list. ReadInstance reads one row's segments through them, and ReleaseTitleInfos clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtCLanguageCnCfg : LJDtTabCfg<LJDtCLanguageCnTab>
    {
        protected LJDtCLanguageCnCfg()
        {
        }
    }

    public class LJDtCLanguageCnTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtCLanguageCnTab()
        {

        }

        /// <summary>
        /// The key is the hash of KeyWord. If the KeyWord column is missing, KeyWord is null and
        /// this throws NullReferenceException. Two different keywords can also share a hash code.
        /// </summary>
        public override int Key
        {
            get { return KeyWord.GetHashCode(); }
        }

        public string KeyWord
        {
            get;
            protected set;
        }

        public string KeyShow
        {
            get;
            protected set;
        }

        public int ExampleID
        {
            get;
            protected set;
        }

        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            titleIndex.Add(titleNamesList.IndexOf("KeyWord"));
            titleIndex.Add(titleNamesList.IndexOf("KeyShow"));
            titleIndex.Add(titleNamesList.IndexOf("ExampleID"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtCLanguageCnTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCLanguageCnTab reader = new LJDtCLanguageCnTab();
            // A short row is only logged. The method does not return, so the reads below still run
            // and can throw if a recorded position is past the end of segments.
            if (segments.Length < 3)
            {
                Debug.Log(string.Empty);
            }
            if (titleIndex[0] > -1)
            {
                // Both text columns pass true to StringToString, whatever checkSpecialChar the
                // caller supplies.
                reader.KeyWord = LJStringConverter.StringToString(segments[titleIndex[0]], true);
            }

            if (titleIndex[1] > -1)
            {
                reader.KeyShow = LJStringConverter.StringToString(segments[titleIndex[1]], true);
            }

            if (titleIndex[2] > -1)
            {
                reader.ExampleID = LJStringConverter.StringToValue<int>(segments[titleIndex[2]]);
            }

            return reader;
        }
    }
}
