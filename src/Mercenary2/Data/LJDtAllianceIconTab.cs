/*
 * One row of the alliance-icon table, mapping Id to an icon resource, plus static header and row
 * parsing. ReadTitleInfos stores the positions of the Id and IconResId columns, or -1 when absent;
 * ReadInstance reads the cells found there; ReleaseTitleInfos clears the positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtAllianceIconTab : LJDtConfigTab
    {
        /// <summary>
        /// Shared by every load of this table, so header and rows must be read in sequence.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtAllianceIconTab() { }

        public override int Key
        {
            get { return this.Id; }
        }

        /// <summary>
        /// 编号,唯一ID
        /// </summary>
        public int Id { get; protected set; }
        /// <summary>
        /// 图标资源ID
        /// </summary>
        public int IconResId { get; protected set; }

        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);

            if (titleNamesList.Count < 1)
            {
                return false;
            }

            // Slot 0 is Id and slot 1 is IconResId, matching the indices ReadInstance uses.
            titleIndex.Add(titleNamesList.IndexOf("Id"));
            titleIndex.Add(titleNamesList.IndexOf("IconResId"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Requires ReadTitleInfos first; a missing column leaves that field at 0.
        /// </summary>
        public static LJDtAllianceIconTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            LJDtAllianceIconTab instance = new LJDtAllianceIconTab();

            if (titleIndex[0] > -1)
            {
                instance.Id = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                instance.IconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            return instance;
        }
    }
}
