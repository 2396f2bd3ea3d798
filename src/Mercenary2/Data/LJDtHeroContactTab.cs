/*
 * Converts one hero contact table row, given as string segments, into an LJDtHeroContactTab keyed
 * by ContactId. ReadTitleInfos must run first to record which column holds each of the six fields,
 * in a static list every caller shares. ReadInstance then converts each row with
 * LJStringConverter, and ReleaseTitleInfos clears the positions.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;


namespace Cymevel.Mercenary2.Data
{
    public class LJDtHeroContactTab : LJDtConfigTab
    {
        /// <summary>
        /// Slots 0 to 5 follow the Add order in ReadTitleInfos; a value of -1 means the header was
        /// not found.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtHeroContactTab()
            : base()
        {
        }

        /// <summary>
        /// Rows are keyed by ContactId rather than HeroId; a table without a ContactId column gives
        /// key 0.
        /// </summary>
        public override Int32 Key
        {
            get
            {
                return this.ContactId;
            }
        }

        /// <summary>
        /// ContactId
        /// </summary>
        public Int32 ContactId
        {
            get;
            protected set;
        }


        /// <summary>
        /// HeroId
        /// </summary>
        public Int32 HeroId
        {
            get;
            protected set;
        }

        /// <summary>
        /// ContactType
        /// </summary>
        public Int32 ContactType
        {
            get;
            protected set;
        }

        /// <summary>
        /// ContactPara
        /// </summary>
        public Int32 ContactPara
        {
            get;
            protected set;
        }

        /// <summary>
        /// ContactAttributes
        /// </summary>
        public List<List<Single>> ContactAttributes
        {
            get;
            protected set;
        }

        /// <summary>
        /// Remark
        /// </summary>
        public String Remark
        {
            get;
            protected set;
        }


        public static Boolean ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<Int32>();
            List<string> stringList = new List<String>(titleNames);

            // titleIndex was already replaced, so an empty header array leaves it empty; the false
            // result means no row can be read.
            if (stringList.Count < 1)
            {
                return false;
            }

            titleIndex.Add(stringList.IndexOf("ContactId"));
            titleIndex.Add(stringList.IndexOf("HeroId"));
            titleIndex.Add(stringList.IndexOf("ContactType"));
            titleIndex.Add(stringList.IndexOf("ContactPara"));
            titleIndex.Add(stringList.IndexOf("ContactAttributes"));
            titleIndex.Add(stringList.IndexOf("Remark"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Each present column is converted, and absent ones leave their defaults of 0 or null.
        /// With headers {"HeroId","ContactId"} and segments {"7","12"}, slot 0 is 1, so
        /// ContactId=12, and slot 1 is 0, so HeroId=7. A prior successful ReadTitleInfos call is
        /// required.
        /// </summary>
        public static LJDtHeroContactTab ReadInstance(string[] segments, Boolean checkSpecialChar)
        {
            LJDtHeroContactTab configTab = new LJDtHeroContactTab();

            if (titleIndex[0] > -1)
            {
                configTab.ContactId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                configTab.HeroId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[1]]);
            }
            if (titleIndex[2] > -1)
            {
                configTab.ContactType = LJStringConverter.StringToValue<Int32>(segments[titleIndex[2]]);
            }
            if (titleIndex[3] > -1)
            {
                configTab.ContactPara = LJStringConverter.StringToValue<Int32>(segments[titleIndex[3]]);
            }
            if (titleIndex[4] > -1)
            {
                // ContactAttributes is parsed into a list of lists of floats by StringToListList;
                // checkSpecialChar does not reach it.
                configTab.ContactAttributes = LJStringConverter.StringToListList<Single>(segments[titleIndex[4]]);
            }
            if (titleIndex[5] > -1)
            {
                configTab.Remark = LJStringConverter.StringToString(segments[titleIndex[5]], checkSpecialChar);
            }
            return configTab;
        }
    }
}
