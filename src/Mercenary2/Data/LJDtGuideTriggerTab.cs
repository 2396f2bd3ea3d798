/*
 * Turns one row of the guide trigger table, already split into string segments, into an
 * LJDtGuideTriggerTab object. ReadTitleInfos is called first with the header names. It records
 * which column holds each field in a static list that every caller shares. ReadInstance then uses
 * those positions to convert each row's segments into typed properties through LJStringConverter.
 * ReleaseTitleInfos drops the positions, and Key exposes Id so the row can be looked up by it.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;


namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Properties have protected setters, so outside code only reads them; ReadInstance fills them
    /// in, and derived classes may also set them.
    /// </summary>
    public class LJDtGuideTriggerTab : LJDtConfigTab
    {
        /// <summary>
        /// Holds the column position of each field, in the fixed slot order built by
        /// ReadTitleInfos; -1 marks a header missing from the table. Being static, it holds one
        /// header layout at a time for every reader of this type, so a second ReadTitleInfos call
        /// replaces the first.
        /// </summary>
        private static List<int> titleIndex = null;

        public LJDtGuideTriggerTab()
            : base()
        {
        }

        /// <summary>
        /// The lookup key is the Id column value, or 0 when the table has no Id column.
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
        public Int32 Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// TriggerInfo
        /// </summary>
        public Int32 TriggerId
        {
            get;
            protected set;
        }

        /// <summary>
        /// TriggerPanelName
        /// </summary>
        public String OpenPanelName
        {
            get;
            protected set;
        }


        /// <summary>
        /// GroupId
        /// </summary>
        public Int32 GroupId
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsSend
        /// </summary>
        public Boolean IsSend
        {
            get;
            protected set;
        }

        /// <summary>
        /// isStartId
        /// </summary>
        public Boolean isStartId
        {
            get;
            protected set;
        }

        /// <summary>
        /// reloadId
        /// </summary>
        public Int32 reloadId
        {
            get;
            protected set;
        }

        /// <summary>
        /// ActiveInfo
        /// </summary>
        public String ActiveInfo
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsScreen
        /// </summary>
        public Boolean IsScreen
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsHightLight
        /// </summary>
        public Boolean IsHightLight
        {
            get;
            protected set;
        }

        /// <summary>
        /// PanelScene
        /// </summary>
        public String PanelScene
        {
            get;
            protected set;
        }

        /// <summary>
        /// CameraPosition
        /// </summary>
        public String CameraPosition
        {
            get;
            protected set;
        }

        /// <summary>
        /// SphereRotataion
        /// </summary>
        public String SphereRotataion
        {
            get;
            protected set;
        }

        /// <summary>
        /// CircleSize
        /// </summary>
        public String CircleSize
        {
            get;
            protected set;
        }

        /// <summary>
        /// CirclePosition
        /// </summary>
        public String CirclePosition
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsGuide
        /// </summary>
        public Boolean IsGuide
        {
            get;
            protected set;
        }

        /// <summary>
        /// GuidePosition
        /// </summary>
        public String GuidePosition
        {
            get;
            protected set;
        }

        /// <summary>
        /// GuideDirection
        /// </summary>
        public Int32 GuideDirection
        {
            get;
            protected set;
        }

        /// <summary>
        /// Txt
        /// </summary>
        public String Txt
        {
            get;
            protected set;
        }

        /// <summary>
        /// NextId
        /// </summary>
        public Int32 NextId
        {
            get;
            protected set;
        }

        /// <summary>
        /// IsRepete
        /// </summary>
        public Boolean IsRepete
        {
            get;
            protected set;
        }

        /// <summary>
        /// OverCondition
        /// </summary>
        public String OverCondition
        {
            get;
            protected set;
        }

        /// <summary>
        /// HighLightObject
        /// </summary>
        public List<String> HighLightObject
        {
            get;
            protected set;
        }
 

        /// <summary>
        /// FunctionInfo
        /// </summary>
        public String FunctionInfo
        {
            get;
            protected set;
        }

        /// <summary>
        /// Campose
        /// </summary>
        public String Campose
        {
            get;
            protected set;
        }

        /// <summary>
        /// Text read from the CompleteID column at slot 25; it stays a string, unlike the integer
        /// Id fields.
        /// </summary>
        public String CompleteID
        {
            get;
            protected set;
        }

        /// <summary>
        /// Integer read from the Step column at slot 26; it stays 0 when the table lacks that
        /// column.
        /// </summary>
        public Int32 Step
        {
            get;
            protected set;
        }
        /// <summary>
        /// FzTxt
        /// </summary>
        public String FzTxt
        {
            get;
            protected set;
        }

        /// <summary>
        /// Builds titleIndex from the header names. Each Add appends the first position of an
        /// exact, case-sensitive header match, or -1 when the header is absent, so the order of the
        /// Adds fixes the slot numbers that ReadInstance reads. For headers {"Txt","Id","Id"}, slot
        /// 0 becomes 1 (the first Id) and slot 17 becomes 0. A null array throws from the List
        /// constructor.
        /// </summary>
        public static Boolean ReadTitleInfos(string[] titleNames)
        {
            // The old list is replaced before the empty check. A false return therefore leaves
            // titleIndex empty, and ReadInstance must not be called until a later call succeeds.
            titleIndex = new List<Int32>();
            List<string> stringList = new List<String>(titleNames);

            if (stringList.Count < 1)
            {
                return false;
            }

            // A new column must be appended at the end here and read with the same slot number in
            // ReadInstance; inserting one in the middle shifts every later slot.
            titleIndex.Add(stringList.IndexOf("Id"));
            // Slot 1 reads the TriggerInfo column into TriggerId, so the header name and the
            // property name differ.
            titleIndex.Add(stringList.IndexOf("TriggerInfo"));
            titleIndex.Add(stringList.IndexOf("GroupId"));
            titleIndex.Add(stringList.IndexOf("IsSend"));
            titleIndex.Add(stringList.IndexOf("isStartId"));
            titleIndex.Add(stringList.IndexOf("reloadId"));
            titleIndex.Add(stringList.IndexOf("ActiveInfo"));
            titleIndex.Add(stringList.IndexOf("IsScreen"));
            titleIndex.Add(stringList.IndexOf("IsHightLight"));
            titleIndex.Add(stringList.IndexOf("PanelScene"));
            titleIndex.Add(stringList.IndexOf("CameraPosition"));
            titleIndex.Add(stringList.IndexOf("SphereRotataion"));
            titleIndex.Add(stringList.IndexOf("CircleSize"));
            titleIndex.Add(stringList.IndexOf("CirclePosition"));
            titleIndex.Add(stringList.IndexOf("IsGuide"));
            titleIndex.Add(stringList.IndexOf("GuidePosition"));
            titleIndex.Add(stringList.IndexOf("GuideDirection"));
            titleIndex.Add(stringList.IndexOf("Txt"));
            titleIndex.Add(stringList.IndexOf("NextId"));
            titleIndex.Add(stringList.IndexOf("IsRepete"));
            titleIndex.Add(stringList.IndexOf("OverCondition"));
            titleIndex.Add(stringList.IndexOf("HighLightObject"));
            titleIndex.Add(stringList.IndexOf("FunctionInfo"));
            titleIndex.Add(stringList.IndexOf("Campose"));
            // Slot 24 looks up the TriggerPanelName header, which ReadInstance stores in
            // OpenPanelName.
            titleIndex.Add(stringList.IndexOf("TriggerPanelName"));
            titleIndex.Add(stringList.IndexOf("CompleteID"));
            titleIndex.Add(stringList.IndexOf("Step"));
            titleIndex.Add(stringList.IndexOf("FzTxt"));
            // True only means the header array was non-empty; missing headers do not fail here,
            // they just leave -1 slots.
            return true;
        }

        /// <summary>
        /// Drops the shared positions; ReadInstance then throws on the null list until
        /// ReadTitleInfos runs again.
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        /// <summary>
        /// Creates one row object from a row's segments, which must follow the header layout last
        /// passed to ReadTitleInfos. Each field is set only when its slot is not -1; otherwise it
        /// keeps its default of 0, false or null. The segments array must reach the highest found
        /// index, or the array access throws. Example: headers {"Id","Txt","NextId"} and segments
        /// {"5","Hi","6"} give Id=5, Txt converted from "Hi", and NextId=6.
        /// </summary>
        public static LJDtGuideTriggerTab ReadInstance(string[] segments, Boolean checkSpecialChar)
        {
            LJDtGuideTriggerTab configTab = new LJDtGuideTriggerTab();

            if (titleIndex[0] > -1)
            {
                configTab.Id = LJStringConverter.StringToValue<Int32>(segments[titleIndex[0]]);
            }
            if (titleIndex[1] > -1)
            {
                configTab.TriggerId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[1]]);
            }
            if (titleIndex[2] > -1)
            {
                configTab.GroupId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[2]]);
            }
            if (titleIndex[3] > -1)
            {
                // Boolean fields go through StringToValue<Boolean>, so the spellings they accept
                // are set by LJStringConverter.
                configTab.IsSend = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[3]]);
            }
            if (titleIndex[4] > -1)
            {
                configTab.isStartId = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[4]]);
            }
            if (titleIndex[5] > -1)
            {
                configTab.reloadId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[5]]);
            }
            if (titleIndex[6] > -1)
            {
                configTab.ActiveInfo = LJStringConverter.StringToString(segments[titleIndex[6]], checkSpecialChar);
            }
            if (titleIndex[7] > -1)
            {
                configTab.IsScreen = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[7]]);
            }
            if (titleIndex[8] > -1)
            {
                configTab.IsHightLight = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[8]]);
            }
            if (titleIndex[9] > -1)
            {
                configTab.PanelScene = LJStringConverter.StringToString(segments[titleIndex[9]], checkSpecialChar);
            }
            if (titleIndex[10] > -1)
            {
                configTab.CameraPosition = LJStringConverter.StringToString(segments[titleIndex[10]], checkSpecialChar);
            }
            if (titleIndex[11] > -1)
            {
                configTab.SphereRotataion = LJStringConverter.StringToString(segments[titleIndex[11]], checkSpecialChar);
            }
            if (titleIndex[12] > -1)
            {
                configTab.CircleSize = LJStringConverter.StringToString(segments[titleIndex[12]], checkSpecialChar);
            }
            if (titleIndex[13] > -1)
            {
                configTab.CirclePosition = LJStringConverter.StringToString(segments[titleIndex[13]], checkSpecialChar);
            }
            if (titleIndex[14] > -1)
            {
                configTab.IsGuide = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[14]]);
            }
            if (titleIndex[15] > -1)
            {
                configTab.GuidePosition = LJStringConverter.StringToString(segments[titleIndex[15]], checkSpecialChar);
            }
            if (titleIndex[16] > -1)
            {
                configTab.GuideDirection = LJStringConverter.StringToValue<Int32>(segments[titleIndex[16]]);
            }
            if (titleIndex[17] > -1)
            {
                configTab.Txt = LJStringConverter.StringToString(segments[titleIndex[17]], checkSpecialChar);
            }
            if (titleIndex[18] > -1)
            {
                configTab.NextId = LJStringConverter.StringToValue<Int32>(segments[titleIndex[18]]);
            }
            if (titleIndex[19] > -1)
            {
                configTab.IsRepete = LJStringConverter.StringToValue<Boolean>(segments[titleIndex[19]]);
            }
            if (titleIndex[20] > -1)
            {
                configTab.OverCondition = LJStringConverter.StringToString(segments[titleIndex[20]], checkSpecialChar);
            }
            if (titleIndex[21] > -1)
            {
                // HighLightObject is the only list field here; StringToList takes no
                // checkSpecialChar argument, so that flag does not reach it.
                configTab.HighLightObject = LJStringConverter.StringToList<String>(segments[titleIndex[21]]);
            }
            if (titleIndex[22] > -1)
            {
                configTab.FunctionInfo = LJStringConverter.StringToString(segments[titleIndex[22]], checkSpecialChar);
            }
            if (titleIndex[23] > -1)
            {
                configTab.Campose = LJStringConverter.StringToString(segments[titleIndex[23]], checkSpecialChar);
            }
            if (titleIndex[24] > -1)
            {
                // OpenPanelName is declared third among the properties but read at slot 24,
                // because slots follow ReadTitleInfos rather than declaration order.
                configTab.OpenPanelName = LJStringConverter.StringToString(segments[titleIndex[24]], checkSpecialChar);
            }
            if (titleIndex[25] > -1)
            {
                configTab.CompleteID = LJStringConverter.StringToString(segments[titleIndex[25]], checkSpecialChar);
            }
            if (titleIndex[26] > -1)
            {
                configTab.Step = LJStringConverter.StringToValue<Int32>(segments[titleIndex[26]]);
            }
            if (titleIndex[27] > -1)
            {
                configTab.FzTxt = LJStringConverter.StringToString(segments[titleIndex[27]], checkSpecialChar);
            }
            return configTab;
        }

    }
}
