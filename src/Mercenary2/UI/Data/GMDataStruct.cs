/*
 * Property bags that carry the daily-activity screen's state. ActivityUIData groups one activity's
 * text, reward drops, per-difficulty level info, cooldown, remaining tries, camp restriction and
 * close reason. LJUIDataEveryday keeps a list of them and reads Levels and PassList for the
 * selected entry.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using Cymevel.MercenarySoldier2;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    public class CampLimit
    {
        public bool IsLimit { get; set; }
        public Camp BelongCamp { get; set; }
    }
    public class LevelInfoUIData
    {

        public int LevelLimit { get; set; }

        public bool IsLevelEnough { get; set; }


        public int MissionId { get; set; }
    }

    public class DropItem
    {
        /// <summary>
        /// 掉落物的Id
        /// </summary>
        public int IconId { get; set; }
        /// <summary>
        /// 掉落物的种类
        /// </summary>
        public LJItemTypeEnum Type { get; set; }
        /// <summary>
        /// 掉落物的品质
        /// </summary>
        public byte Quality { get; set; }
    }
    public class ActivityUIData
    {
        public LJDtEveryDayFight.FightType ActivityType { get; set; }
        public string Name { get; set; }
        public string OpenStr { get; set; }

        public List<DropItem> rewardIconIds { get; set; }

        public int BackIconId { get; set; }



        /// <summary>
        /// Keyed by FightLevel. LJUIDataEveryday.GetMissionId casts its clicked level index to
        /// FightLevel to find the entry, so the keys must match those index values.
        /// </summary>
        public Dictionary<FightLevel, LevelInfoUIData> Levels { get; set; }
        public DateTime CDTime { get; set; }
        public byte LeftTimes { get; set; }
        public DateTime? ResetTime { get; set; }

        public bool IsOpen { get; set; }

        public string Desc { get; set; }

        public CampLimit CampInfo { get; set; }

        public int ActivityId { get; set; }

        public NoOpenReason CloseReason { get; set; }

        /// <summary>
        /// Holds level indices. IsCurLevelPassed treats the clicked level as passed when its index
        /// is in this list, and a null list counts as nothing passed.
        /// </summary>
        public List<int> PassList { get; set; }
    }

}
