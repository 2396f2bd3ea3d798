/*
 * Owns one timer per CD type and drives their updates. Instance lazily creates a single manager,
 * and setting IsRun to true builds the timers through GetCDTime, which creates each one on first
 * request and caches it. Update runs only while the game's current run state is exactly LJMSCity.
 * It calls OnUpdate about every 5 seconds of real time on each running timer except the skill
 * timer, which gets its own 1-second cadence.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Main.Manager;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// 管理类型
    /// </summary>
    public class LJUICDTimeManager
    {
        /// <summary>
        /// CD类型
        /// </summary>
        public enum CDTimeType
        {
            None = -1,
            // Box
            SilverBox = 0,
            GoldBox,
            // FuBen
            ExpFight,
            GoldFight,
            IntellFight,
            AgilityFight,
            ChampFight,
            HardFight,
            GodFight,
            ActivityFuBen,
            // Task
            DailyTask,
            // Sign
            Sign,
            // ResetClientTime
            ResetClientTime,
            CheckPhysical,
            CheckSkill
        }
        
        /// <summary>
        /// Backing field for Instance.
        /// </summary>
        private static LJUICDTimeManager hander = null;
        private bool isRun;
        /// <summary>
        ///  需要存储的CD时间
        /// </summary>
        Dictionary<CDTimeType, LJUICDTime> cdTimes = new Dictionary<CDTimeType, LJUICDTime>();

        private float flastTime = 0.0f;
        private float flastSkillTime = 0f;

        public LJUICDTimeManager()
        {
        }

        public bool IsRun
        {
            get
            {
                return isRun;
            }

            set
            {
                isRun = value;
                // Setting true builds every timer and resets both clocks. Setting false does
                // nothing else, so timers already built stay in the dictionary.
                if (value)
                {
                    Initial();
                }
            }
        }

        /// <summary>
        /// 返回单例
        /// </summary>
        public static LJUICDTimeManager Instance
        {
            get
            {
                // Created with IsRun false, so no timers exist until a caller sets IsRun to true.
                if (hander == null)
                {
                    hander = new LJUICDTimeManager();
                    hander.IsRun = false;
                }
                return hander;
            }

            set
            {
                hander = value;
            }
        }

        private void Initial()
        {
            // ActivityFuBen and None are not built here, so they exist only if a caller asks
            // GetCDTime for them.
            GetCDTime(CDTimeType.SilverBox);
            GetCDTime(CDTimeType.GoldBox);
            GetCDTime(CDTimeType.ExpFight);
            GetCDTime(CDTimeType.GoldFight);
            GetCDTime(CDTimeType.IntellFight);
            GetCDTime(CDTimeType.AgilityFight);
            GetCDTime(CDTimeType.ChampFight);
            GetCDTime(CDTimeType.HardFight);
            GetCDTime(CDTimeType.GodFight);
            GetCDTime(CDTimeType.DailyTask);
            GetCDTime(CDTimeType.Sign);
            GetCDTime(CDTimeType.ResetClientTime);
            GetCDTime(CDTimeType.CheckPhysical);
            GetCDTime(CDTimeType.CheckSkill);
            // Both clocks start at the same moment, so the first pass of each cadence happens 5
            // seconds and 1 second after initialisation.
            flastSkillTime = flastTime = UnityEngine.Time.realtimeSinceStartup;
        }

        /// <summary>
        /// 获取倒计时时间数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public LJUICDTime GetCDTime(CDTimeType type)
        {
            LJUICDTime timeInfo = null;
            // A type returns its cached instance whenever one exists. The constructors below, with
            // their data queries, run once per type.
            if (cdTimes.TryGetValue(type, out timeInfo))
            {
                return timeInfo;
            }

            if (type == CDTimeType.SilverBox) //银盒子开启cd
            {
                timeInfo = new LJUICDBoxTime();
                (timeInfo as LJUICDBoxTime).Initial();
                (timeInfo as LJUICDBoxTime).BoxType = LJDtBox.LJBoxTypeEnum.BoxSilver;
            }
            else if (type == CDTimeType.GoldBox)//金盒子开启cd  
            {
                timeInfo = new LJUICDBoxTime();
                (timeInfo as LJUICDBoxTime).Initial();
                (timeInfo as LJUICDBoxTime).BoxType = LJDtBox.LJBoxTypeEnum.BoxGold;
            }
            else if (type == CDTimeType.ExpFight || type == CDTimeType.GoldFight || type == CDTimeType.IntellFight ||
                type == CDTimeType.AgilityFight || type == CDTimeType.ChampFight || type == CDTimeType.HardFight ||
                type == CDTimeType.GodFight || type == CDTimeType.ActivityFuBen)//福利本 cd
            {
                // The fight type is the enum value minus one: ExpFight, value 2, maps to FightType
                // 1, and ActivityFuBen, value 9, maps to 8.
                timeInfo = new LJUICDActivityTime();
                (timeInfo as LJUICDActivityTime).Type = (LJDtEveryDayFight.FightType)((byte)type - 1);
            }
            else if (type == CDTimeType.DailyTask) 
            {
                timeInfo = new LJUICDDailyTaskTime();
            }
            else if (type == CDTimeType.Sign) 
            {
                timeInfo = new LJUICDSignTime();
            }
            else if (type == CDTimeType.ResetClientTime)
            {
                timeInfo = new LJUICDResetClientTime();
            }
            else if (type == CDTimeType.CheckPhysical)
            {
                timeInfo = new LJUICDPhysicalTime();
            }
            else if (type == CDTimeType.CheckSkill)
            {
                timeInfo = new LJUICDSkillTime();
            }
            // Add throws on a duplicate key, and the TryGetValue check above stops that from
            // happening.
            cdTimes.Add(type, timeInfo);
            return timeInfo;
        }

        public void Update()
        {
            LJMain lj = LJGame.Instance.GetMain();
            // Uses exact type equality, so a run state that derives from LJMSCity does not count.
            if (lj == null || lj.GetRunState() == null || lj.GetRunState().GetType() != typeof(LJMSCity))
                return;
            // Realtime is not affected by Unity time scaling, so the cadences continue while game
            // time is paused or scaled.
            if (UnityEngine.Time.realtimeSinceStartup - flastTime > 5.0f)
            {
                flastTime = UnityEngine.Time.realtimeSinceStartup;
                foreach (var temp in cdTimes)
                {
                    if (!temp.Value.IsOver && temp.Key != CDTimeType.CheckSkill)
                    {
                        temp.Value.OnUpdate();
                    }
                }
            }
            // The skill timer is kept out of the 5-second loop above and updated here, about once
            // a second.
            if (UnityEngine.Time.realtimeSinceStartup - flastSkillTime > 1f)
            {
                flastSkillTime = UnityEngine.Time.realtimeSinceStartup;
                if (cdTimes.ContainsKey(CDTimeType.CheckSkill) && !cdTimes[CDTimeType.CheckSkill].IsOver)
                    cdTimes[CDTimeType.CheckSkill].OnUpdate();
            }
        }
    }
}
