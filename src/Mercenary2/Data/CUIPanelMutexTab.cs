/*
 * Turns rows of a UI-panel table into LJDtCUIPanelMutexTab objects keyed by a byte Id. Each object
 * holds int lists (Mutual, CloseMutex, Children) and two byte settings. ReadTitleInfos records
 * where each of the six named columns sits in the header. ReadInstance reads one row's segments
 * through those positions, and ReleaseTitleInfos clears them, so rows can only be read between
 * those two calls.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtCUIPanelMutexCfg : LJDtTabCfg<LJDtCUIPanelMutexTab>
    {
        protected LJDtCUIPanelMutexCfg()
        {
        }
    }

    public class LJDtCUIPanelMutexTab : LJDtConfigTab
    {
        /// <summary>
        /// Six positions in the order Id, Mutual, CloseMutex, MenuOp, IsFullBack, Children, with -1
        /// where the header lacks the name.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtCUIPanelMutexTab()
        {

        }

        /// <summary>
        /// Byte Id widened to int, so keys fall in 0–255.
        /// </summary>
        public override int Key
        {
            get { return Id; }
        }

        public byte Id
        {
            get;
            protected set;
        }

        public List<int> Mutual
        {
            get;
            protected set;
        }

        public List<int> CloseMutex
        {
            get;
            protected set;
        }

        public byte MenuOp
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsFullBack is held as a parsed byte, not a bool, so any value 0–255 the converter yields
        /// is kept as is.
        /// </summary>
        public byte IsFullBack
        {
            get;
            protected set;
        }

        public List<int> Children
        {
            get;
            protected set;
        }

        /// <summary>
        /// Example: the header {"Id","Children"} gives {0, -1, -1, -1, -1, 1}. Only Id and Children
        /// are filled for each row, and the other lists stay null.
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
            titleIndex.Add(titleNamesList.IndexOf("Mutual"));
            titleIndex.Add(titleNamesList.IndexOf("CloseMutex"));
            titleIndex.Add(titleNamesList.IndexOf("MenuOp"));
            titleIndex.Add(titleNamesList.IndexOf("IsFullBack"));
            titleIndex.Add(titleNamesList.IndexOf("Children"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// A row shorter than a recorded position throws IndexOutOfRangeException. If titleIndex is
        /// null after ReleaseTitleInfos, the first check throws NullReferenceException.
        /// </summary>
        public static LJDtCUIPanelMutexTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtCUIPanelMutexTab reader = new LJDtCUIPanelMutexTab();

            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<byte>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                // The three list columns go through StringToList<int>. If their column is missing
                // they stay null, not empty.
                reader.Mutual = LJStringConverter.StringToList<int>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.CloseMutex = LJStringConverter.StringToList<int>(segments[titleIndex[2]]);
            }

            if (titleIndex[3] > -1)
            {
                reader.MenuOp = LJStringConverter.StringToValue<byte>(segments[titleIndex[3]]);
            }

            if (titleIndex[4] > -1)
            {
                reader.IsFullBack = LJStringConverter.StringToValue<byte>(segments[titleIndex[4]]);
            }

            if (titleIndex[5] > -1)
            {
                reader.Children = LJStringConverter.StringToList<int>(segments[titleIndex[5]]);
            }

            return reader;
        }
    }
}
