/*
 * Converts one star piece table row, given as string segments, into an LJDtHeroStarPieceTab keyed
 * by a byte Id, with ten text position fields. ReadTitleInfos must first record the column of each
 * field, in a static list every caller shares. ReadInstance then converts a row using those
 * positions, and ReleaseTitleInfos clears them.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;


namespace Cymevel.Mercenary2.Data
{
    public class LJDtHeroStarPieceTab : LJDtConfigTab
    {
        /// <summary>
        /// Slot 0 is the Id column and slots 1 to 10 are the 1StarPiecePos to 10StarPiecePos
        /// columns; -1 marks a header that was not found.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtHeroStarPieceTab()
            : base()
        {
        }

        /// <summary>
        /// Id is a Byte, so keys range from 0 to 255 after widening to Int32; a table without an Id
        /// column gives key 0.
        /// </summary>
        public override Int32 Key
        {
            get
            {
                return this.Id;
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        public Byte Id
        {
            get;
            protected set;
        }


        /// <summary>
        /// 1StarPiecePos
        /// </summary>
        public String StarPiecePos1
        {
            get;
            protected set;
        }

        /// <summary>
        /// 2StarPiecePos
        /// </summary>
        public String StarPiecePos2
        {
            get;
            protected set;
        }

        /// <summary>
        /// 3StarPiecePos
        /// </summary>
        public String StarPiecePos3
        {
            get;
            protected set;
        }

        /// <summary>
        /// 4StarPiecePos
        /// </summary>
        public String StarPiecePos4
        {
            get;
            protected set;
        }

        /// <summary>
        /// 5StarPiecePos
        /// </summary>
        public String StarPiecePos5
        {
            get;
            protected set;
        }

        /// <summary>
        /// 6StarPiecePos
        /// </summary>
        public String StarPiecePos6
        {
            get;
            protected set;
        }

        /// <summary>
        /// 7StarPiecePos
        /// </summary>
        public String StarPiecePos7
        {
            get;
            protected set;
        }

        /// <summary>
        /// 8StarPiecePos
        /// </summary>
        public String StarPiecePos8
        {
            get;
            protected set;
        }

        /// <summary>
        /// 9StarPiecePos
        /// </summary>
        public String StarPiecePos9
        {
            get;
            protected set;
        }

        /// <summary>
        /// 10StarPiecePos
        /// </summary>
        public String StarPiecePos10
        {
            get;
            protected set;
        }


        /// <summary>
        /// Headers such as 1StarPiecePos start with a digit, which C# identifiers cannot, so the
        /// properties carry the number at the end (StarPiecePos1) while matching uses the header
        /// spelling. Lookups are exact and case-sensitive, and a duplicated header resolves to its
        /// first position.
        /// </summary>
        public static Boolean ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<Int32>();
            List<string> stringList = new List<String>(titleNames);

            // The list was already replaced, so an empty header array leaves it empty; after a
            // false result ReadInstance must not be called.
            if (stringList.Count < 1)
            {
                return false;
            }

            titleIndex.Add(stringList.IndexOf("Id"));
            titleIndex.Add(stringList.IndexOf("1StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("2StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("3StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("4StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("5StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("6StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("7StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("8StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("9StarPiecePos"));
            titleIndex.Add(stringList.IndexOf("10StarPiecePos"));

            return true;
        }

        public static void ReleaseTitleInfos()
        {
            // After this, ReadInstance throws on the null list until ReadTitleInfos is called
            // again.
            titleIndex = null;
        }

        /// <summary>
        /// Each present column fills its field, and absent ones stay 0 or null. Example: headers
        /// {"Id","3StarPiecePos"} and segments {"4","x"} put 4 in Id (slot 0 is 0) and convert "x"
        /// into StarPiecePos3 (slot 3 is 1), leaving the other nine positions null. The segments
        /// array must be long enough for the highest found index.
        /// </summary>
        public static LJDtHeroStarPieceTab ReadInstance(string[] segments, Boolean checkSpecialChar)
        {
            LJDtHeroStarPieceTab configTab = new LJDtHeroStarPieceTab();

            if (titleIndex[0] > -1)
            {
                configTab.Id = LJStringConverter.StringToValue<Byte>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                // Every position field is kept as text from StringToString with checkSpecialChar;
                // its inner format is not parsed here.
                configTab.StarPiecePos1 = LJStringConverter.StringToString(segments[titleIndex[1]], checkSpecialChar);
            }
            if (titleIndex[2] > -1)
            {
                configTab.StarPiecePos2 = LJStringConverter.StringToString(segments[titleIndex[2]], checkSpecialChar);
            }
            if (titleIndex[3] > -1)
            {
                configTab.StarPiecePos3 = LJStringConverter.StringToString(segments[titleIndex[3]], checkSpecialChar);
            }
            if (titleIndex[4] > -1)
            {
                configTab.StarPiecePos4 = LJStringConverter.StringToString(segments[titleIndex[4]], checkSpecialChar);
            }
            if (titleIndex[5] > -1)
            {
                configTab.StarPiecePos5 = LJStringConverter.StringToString(segments[titleIndex[5]], checkSpecialChar);
            }
            if (titleIndex[6] > -1)
            {
                configTab.StarPiecePos6 = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }
            if (titleIndex[7] > -1)
            {
                configTab.StarPiecePos7 = LJStringConverter.StringToString(segments[titleIndex[7]], checkSpecialChar);
            }
            if (titleIndex[8] > -1)
            {
                configTab.StarPiecePos8 = LJStringConverter.StringToString(segments[titleIndex[8]], checkSpecialChar);
            }
            if (titleIndex[9] > -1)
            {
                configTab.StarPiecePos9 = LJStringConverter.StringToString(segments[titleIndex[9]], checkSpecialChar);
            }
            if (titleIndex[10] > -1)
            {
                configTab.StarPiecePos10 = LJStringConverter.StringToString(segments[titleIndex[10]], checkSpecialChar);
            }
            return configTab;
        }
    }
}
