using System;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// A chapter of the alliance campaign, keyed by its map (a map of type AllianceTuitu): the
    /// boss shown on the chapter list, the attempts a member has, what opening and resetting it
    /// cost the alliance, and the days its reward waits.
    /// </summary>
    public class LJDtAllianceTuituTab : LJDtConfigTab
    {
        private static List<int> titleIndex = null;

        public LJDtAllianceTuituTab() { }

        public override int Key
        {
            get { return this.Id; }
        }

        public int Id { get; protected set; }
        public int BossIcon { get; protected set; }
        public int ChallengeTimes { get; protected set; }
        public int OpenCost { get; protected set; }
        public int ResetCost { get; protected set; }
        public int RewardPass7 { get; protected set; }

        public static bool ReadTitleInfos(string[] titleNames)
        {
            titleIndex = new List<int>();
            List<string> titleNamesList = new List<string>(titleNames);
            if (titleNamesList.Count < 1)
            {
                return false;
            }
            foreach (string name in new[] { "Id", "BossIcon", "ChallengeTimes", "OpenCost", "ResetCost", "RewardPass7" })
            {
                titleIndex.Add(titleNamesList.IndexOf(name));
            }
            return true;
        }

        public static void ReleaseTitleInfos()
        {
            titleIndex = null;
        }

        public static LJDtAllianceTuituTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            Func<int, int> cell = i => titleIndex[i] > -1 ? LJStringConverter.StringToValue<int>(segments[titleIndex[i]]) : 0;
            LJDtAllianceTuituTab instance = new LJDtAllianceTuituTab();
            instance.Id = cell(0);
            instance.BossIcon = cell(1);
            instance.ChallengeTimes = cell(2);
            instance.OpenCost = cell(3);
            instance.ResetCost = cell(4);
            instance.RewardPass7 = cell(5);
            return instance;
        }
    }
}
