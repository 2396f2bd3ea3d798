/*
 * Turns a scene table's header row and split cell rows into LJDtSceneTab objects, each holding an
 * Id plus scene and sound resource ids. ReadTitleInfos fills the static titleIndex with the column
 * of each of the three properties. ReadInstance reads every row through those positions, and
 * ReleaseTitleInfos clears them again.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One scene row: the scene resource and its background sound.
    /// </summary>
    public class LJDtSceneTab : LJDtConfigTab
    {
        /// <summary>
        /// Slot 0 is Id, 1 is ResId and 2 is SoundResId; -1 marks a missing header, and the list is
        /// null outside a ReadTitleInfos/ReleaseTitleInfos pair.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtSceneTab()
        {
        }

        public override int Key
        {
            get { return Id; }
        }

        public ushort Id
        {
            get;
            protected set;
        }

        public int ResId
        {
            get;
            protected set;
        }

        public int SoundResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Slot order follows the properties above; a missing header leaves -1.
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
            titleIndex.Add(titleNamesList.IndexOf("ResId"));
            titleIndex.Add(titleNamesList.IndexOf("SoundResId"));
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first. A missing column leaves its property at the type default.
        /// </summary>
        public static LJDtSceneTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtSceneTab reader = new LJDtSceneTab();
            // With headers {"SoundResId", "Id"}, titleIndex is [1, -1, 0]: Id comes from
            // segments[1], ResId stays 0 and SoundResId comes from segments[0].
            if (titleIndex[0] > -1)
            {
                reader.Id = LJStringConverter.StringToValue<ushort>(segments[titleIndex[0]]);
            }

            if (titleIndex[1] > -1)
            {
                reader.ResId = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            if (titleIndex[2] > -1)
            {
                reader.SoundResId = LJStringConverter.StringToValue<int>(segments[titleIndex[2]]);
            }

            return reader;
        }
    }
}
