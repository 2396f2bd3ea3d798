/*
 * Describes one daily dungeon entry on the client: its kind, whether it is open, times used,
 * cooldown end, an optional reset time and the passed stage ids. It also holds the empty request
 * and the response wrapper used to fetch it.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using LogicBattleTool.Math;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtEveryDayFight : LJData
    {
        /// <summary>
        /// The protected subclass fills this by casting an integer from the activity record, so
        /// each number must match what that record sends. An unlisted number still casts without
        /// error.
        /// </summary>
        public enum FightType
        {
            None = 0,

            ExpFight = 1,
            GoldFight = 2,
            IntellFight = 3,
            AgilityFight = 4,
            ChampFight = 5,

            HardFight = 6,
            GodFight = 7,
            ActivityFuBen = 8, //活动副本
        }

        public LJDtEveryDayFight()
        {
        }

        //请求每日副本
        public class QPGetEveryDayFight : LJDtQueryParam
        {
            public QPGetEveryDayFight()
            {
            }
        }



        //返回每日副本
        public class QPGetEveryDayFightRes : LJDtOperationParam
        {
            public QPGetEveryDayFightRes()
            {
            }
            public LJNetResEveryDayFight Res { get; set; }
        }

        public FightType Type { get; set; }
        public bool IsOpenTime { get; set; }
        public short UsedTimes { get; set; }
        public DateTime CoolDownTime { get; set; }
        public DateTime? ResetTime { get; set; }
        public List<int> PassList { get; set; }
    }
}
