/*
 * Lazily created singleton that holds the daily activities list and the currently clicked activity
 * and level indices. The getters combine the two indices to reach one ActivityUIData, its pass
 * state or its mission id.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataEveryday : LJUIData
    {
        /// <summary>
        /// -1 means nothing is clicked, and GetMissionId returns -1 while either index is still -1.
        /// </summary>
        public int clickActivityIndex = -1;
        public int clickLevelIndex = -1;
        static LJUIDataEveryday handler = null;
        public static LJUIDataEveryday Instance
        {
            get
            {
                // A disposed instance is dropped so that the next read builds a fresh one.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataEveryday();

                }
                return handler;
            }
        }
        public LJUIDataEveryday()
        {
        }

        public List<ActivityUIData> activities { get; set; }

        public ActivityUIData GetActivityUIData()
        {
            // Expects activities to be set and clickActivityIndex to be a valid index into it.
            return activities[clickActivityIndex];
        }
        public bool IsCurLevelPassed()
        {
            var passList = activities[clickActivityIndex].PassList;
            if (passList != null && passList.Contains(clickLevelIndex))
            {
                return true;
            }
            return false;

        }

        public int GetMissionId()
        {
            if (clickActivityIndex != -1 && clickLevelIndex != -1)
            {
                // For example, level index 1 is read as (FightLevel)1, which must exist as a key
                // in Levels.
                return activities[clickActivityIndex].Levels[(FightLevel)clickLevelIndex].MissionId;
            }
            return -1;
        }
    }
}
