/*
 * Tracks a daily reset deadline for each game feature and reports when the server clock has passed
 * one. InitOnLogin seeds all fifteen deadlines with one time and enables checking. Update is
 * driven with frame deltas and compares LJTime.ServerTime with each deadline at most once per
 * check interval, raising a pending flag for each deadline that has passed. GetState returns a
 * flag and, if it was set, clears it and moves that deadline 24 hours later. Magic box and
 * activity fight deadlines are handled inside Update itself: Update advances them and calls reset
 * on the matching cooldown-timer objects. The instance is a lazily created singleton that can also
 * be set.
 */
using Cymevel.MercenarySoldier2.Protocols;
using System;

using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 重置管理器
    /// </summary>
    public class LJResetManager
    {
        /// <summary>
        /// 重置类型
        /// </summary>
        public enum ResetType
        { 
            /// <summary>
            /// GetState picks its branch by equality on these values, so their order does not
            /// matter.
            /// </summary>
            Mall,    //商城重置
            ShopGeneral,   //普通商店重置
            ShopArean,      //竞技商店重置
            ShopExpedition,  //远征商店重置
            ShopMaze,             //迷宫商店重置
            Pan,                       //转盘重置
            Chat,                       //聊天重置
            Quest,                      //副本重置
            Skill,                        //技能重置
            Arena,                     //竞技场重置
            Expedition,              //远征重置
            MagicBox,              //魔法宝箱重置
            Elite,                      //精英副本重置
            Maze,                      //探索迷宫重置
            ActivityFight,       //活动副本重置
            /// <summary>
            /// ShopAlliance has a deadline and a branch in GetState. PeakedNess and ResourceFight
            /// have neither, so GetState returns false for them.
            /// </summary>
            ShopAlliance,
            PeakedNess,
            ResourceFight,
        };

        /// <summary>
        /// The 24-hour steps in Update and GetState use a literal 24, not this constant.
        /// </summary>
        public const int Hours = 24;          //每一天的小时数
        /// <summary>
        /// Seconds that Update must accumulate from its dt argument before it compares the clocks.
        /// </summary>
        private const float CD = 3.0f;      //每隔3秒检查一次

        /// <summary>
        /// 商城时间
        /// </summary>
        private DateTime _mallTime;

        /// <summary>
        /// 普通商店时间
        /// </summary>
        private DateTime _shopGeneralTime;

        /// <summary>
        /// 竞技商店时间
        /// </summary>
        private DateTime _shopArenaTime;

        /// <summary>
        /// 远征商店时间
        /// </summary>
        private DateTime _shopExpeditionTime;

        /// <summary>
        /// 聊天时间
        /// </summary>
        private DateTime _chatTime;

        /// <summary>
        /// 幸运魔盘时间
        /// </summary>
        private DateTime _panTime;

        /// <summary>
        /// 副本时间
        /// </summary>
        private DateTime _questTime;

        /// <summary>
        /// 技能时间
        /// </summary>
        private DateTime _skillTime;

        /// <summary>
        /// 竞技场时间
        /// </summary>
        private DateTime _arenaTime;

        /// <summary>
        /// 远征时间
        /// </summary>
        private DateTime _expeditionTime;

        /// <summary>
        /// 魔法宝箱时间
        /// </summary>
        private DateTime _magicBoxTime;

        /// <summary>
        /// 精英副本时间
        /// </summary>
        private DateTime _eliteTime;

        /// <summary>
        /// 探索迷宫时间
        /// </summary>
        private DateTime _mazeTime;

        //活动副本
        private DateTime _AcitivityFight;

        /// <summary>
        /// Alliance shop deadline, seeded at login and moved only by GetState(ShopAlliance).
        /// </summary>
        private DateTime _ShopAlliance;

        /// <summary>
        /// 是否重置商城
        /// </summary>
        private bool _isResetMall = false;

        /// <summary>
        /// 是否重置普通商店
        /// </summary>
        private bool _isResetShopGeneral = false;

        /// <summary>
        /// 是否重置竞技商店
        /// </summary>
        private bool _isResetShopArena = false;

        /// <summary>
        /// 是否重置远征商店
        /// </summary>
        private bool _isResetShopExpedtion = false;

        /// <summary>
        /// 重置幸运魔盘
        /// </summary>
        private bool _isResetPan = false;

        /// <summary>
        /// 聊天重置
        /// </summary>
        private bool _isResetChat = false;

        /// <summary>
        /// 副本重置
        /// </summary>
        private bool _isResetQuest = false;

        /// <summary>
        /// 技能重置
        /// </summary>
        private bool _isResetSkill = false;

        /// <summary>
        /// 竞技场重置
        /// </summary>
        private bool _isResetArena = false;

        /// <summary>
        /// 远征重置
        /// </summary>
        private bool _isResetExpedtion = false;

        /// <summary>
        /// 魔法宝箱重置
        /// </summary>
        private bool _isResetMagicBox = false;

        /// <summary>
        /// 精英副本重置
        /// </summary>
        private bool _isResetElite = false;

        /// <summary>
        /// 探索迷宫重置
        /// </summary>
        private bool _isResetMaze = false;

        //活动副本重置
        private bool _isResetActivityFight = false;

        /// <summary>
        /// 联盟商店重置
        /// </summary>
        private bool _isResetShopAlliance = false;

        /// <summary>
        /// Stays null until Instance is first read or assigned.
        /// </summary>
        private static LJResetManager _handler = null;

        /// <summary>
        /// 重置管理器 实例
        /// </summary>
        public static LJResetManager Instance
        {
            // Creates the manager on the first read. A new instance has no deadlines and does
            // nothing in Update until InitOnLogin is called.
            get
            {
                if (_handler == null)
                {
                    _handler = new LJResetManager();
                }
                return _handler;
            }

            // Assigning null makes the next read build a fresh, uninitialised manager, so
            // InitOnLogin has to run again before resets are detected.
            set
            {
                _handler = value;
            }
        }

        /// <summary>
        /// 登陆初始化
        /// </summary>
        public void InitOnLogin(DateTime resetTime)
        {
            // Every feature starts with the same deadline. With resetTime at 05:00, the first
            // check after 05:00 raises every flag together. At exactly 05:00 nothing is raised,
            // because Update uses a strict greater-than.
            _mallTime = resetTime;
            _shopGeneralTime = resetTime;
            _shopArenaTime = resetTime;
            _shopExpeditionTime = resetTime;
            _panTime = resetTime;
            _chatTime = resetTime;
            _questTime = resetTime;
            _skillTime = resetTime;
            _arenaTime = resetTime;
            _expeditionTime = resetTime;
            _magicBoxTime = resetTime;
            _eliteTime = resetTime;
            _mazeTime = resetTime;
            _AcitivityFight = resetTime;
            _ShopAlliance = resetTime;
            // Set last so that Update, which returns early while this is false, never compares
            // against unseeded deadlines.
            _isInit = true;
        }

        /// <summary>
        /// False until InitOnLogin has run. Nothing resets it.
        /// </summary>
        private bool _isInit = false;   //是否初始化

        /// <summary>
        /// Seconds accumulated since the last check. It is not advanced before initialisation.
        /// </summary>
        private float _timer = 0.0f;   //时间计时器

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dt"></param>
        public void Update(float dt)
        {
            // Before login, Update neither checks the clocks nor advances the timer.
            if (!_isInit)
                return;

            //每3秒检查一次
            if (_timer < CD)
            {
                // The frame whose call performs a check does not add its dt. With dt = 1.0, calls
                // one to three bring the timer to 3.0 and the fourth call checks, so checks come
                // about four seconds apart at that rate.
                _timer += dt;
                return;
            }
            // The timer restarts from zero, so any time beyond CD carried by the last calls is
            // dropped.
            _timer = 0.0f;

            // Flags are only raised here, never cleared, and the deadline is not moved. A flag
            // therefore stays true until GetState consumes it. If a deadline is three days behind,
            // each GetState call moves it one day and the next check raises the flag again.
            if (LJTime.ServerTime > _mallTime)
            {
                _isResetMall = true;
            }
            if (LJTime.ServerTime > _shopGeneralTime)
            {
                _isResetShopGeneral = true;
            }
            if (LJTime.ServerTime > _shopArenaTime)
            {
                _isResetShopArena = true;
            }
            if (LJTime.ServerTime > _shopExpeditionTime)
            {
                _isResetShopExpedtion = true;
            }
            if (LJTime.ServerTime > _panTime)
            {
                _isResetPan = true;
            }
            if (LJTime.ServerTime > _chatTime)
            {
                _isResetChat = true;
            }
            if (LJTime.ServerTime > _questTime)
            {
                _isResetQuest = true;
            }
            if (LJTime.ServerTime > _skillTime)
            {
                _isResetSkill = true;
            }
            if (LJTime.ServerTime > _arenaTime)
            {
                _isResetArena = true;
            }
            if (LJTime.ServerTime > _expeditionTime)
            {
                _isResetExpedtion = true;
            }
            if (LJTime.ServerTime > _magicBoxTime)
            {
                // Magic box resets are applied here rather than through GetState. The deadline
                // moves one day per check, so a deadline two days behind catches up over two
                // checks, and BoxReset is called each time.
                _magicBoxTime = _magicBoxTime.AddHours(24);
                LJUICDBoxTime t = LJUICDTimeManager.Instance.GetCDTime(
                    LJUICDTimeManager.CDTimeType.SilverBox) as LJUICDBoxTime;
                t.BoxReset();
            }
            if (LJTime.ServerTime > _eliteTime)
            {
                _isResetElite = true;
            }
            if (LJTime.ServerTime > _mazeTime)
            {
                _isResetMaze = true;
            }
            if (LJTime.ServerTime > _AcitivityFight)
            {
                // Activity fight resets are handled the same way: the deadline moves one day per
                // check and ResetActivity is called on the activity cooldown timer each time.
                _AcitivityFight = _AcitivityFight.AddHours(24);
                LJUICDActivityTime t = LJUICDTimeManager.Instance.GetCDTime(
                    LJUICDTimeManager.CDTimeType.ActivityFuBen) as LJUICDActivityTime;
                t.ResetActivity();
            }
            if (LJTime.ServerTime > _ShopAlliance)
            {
                _isResetShopAlliance = true;
            }
        }

        /// <summary>
        /// 获取是否重置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool GetState(ResetType type)
        {
            // A consuming read. If _mallTime is 05:00 on day 1 and the flag is set, GetState(Mall)
            // returns true, clears the flag and moves the deadline to 05:00 on day 2. A second
            // call returns false until Update raises the flag again.
            var result = false;
            if (type == ResetType.Mall)
            {
                result = _isResetMall;
                if (_isResetMall)
                {
                    _isResetMall = false;
                    _mallTime = _mallTime.AddHours(24);
                }
            }
            else if (type == ResetType.ShopGeneral)
            {
                result = _isResetShopGeneral;
                if (_isResetShopGeneral)
                {
                    _isResetShopGeneral = false;
                    _shopGeneralTime = _shopGeneralTime.AddHours(24);
                }
            }
            else if (type == ResetType.ShopArean)
            {
                result = _isResetShopArena;
                if (_isResetShopArena)
                {
                    _isResetShopArena = false;
                    _shopArenaTime = _shopArenaTime.AddHours(24);
                }
            }
            else if (type == ResetType.ShopExpedition)
            {
                result = _isResetShopExpedtion;
                if (_isResetShopExpedtion)
                {
                    _isResetShopExpedtion = false;
                    _shopExpeditionTime = _shopExpeditionTime.AddHours(24);
                }
            }
            else if (type == ResetType.Pan)
            {
                result = _isResetPan;
                if (_isResetPan)
                {
                    _isResetPan = false;
                    _panTime = _panTime.AddHours(24);
                }
            }
            else if (type == ResetType.Chat)
            {
                result = _isResetChat;
                if (_isResetChat)
                {
                    _isResetChat = false;
                    _chatTime = _chatTime.AddHours(24);
                }
            }
            else if (type == ResetType.Quest)
            {
                result = _isResetQuest;
                if (_isResetQuest)
                {
                    _isResetQuest = false;
                    _questTime = _questTime.AddHours(24);
                }
            }
            else if (type == ResetType.Skill)
            {
                result = _isResetSkill;
                if (_isResetSkill)
                {
                    _isResetSkill = false;
                    _skillTime = _skillTime.AddHours(24);
                }
            }
            else if (type == ResetType.Arena)
            {
                result = _isResetArena;
                if (_isResetArena)
                {
                    _isResetArena = false;
                    _arenaTime = _arenaTime.AddHours(24);
                }
            }
            else if (type == ResetType.Expedition)
            {
                result = _isResetExpedtion;
                if (_isResetExpedtion)
                {
                    _isResetExpedtion = false;
                    _expeditionTime = _expeditionTime.AddHours(24);
                }
            }
            else if (type == ResetType.MagicBox)
            {
                result = _isResetMagicBox;
                if (_isResetMagicBox)
                {
                    _isResetMagicBox = false;
                    _magicBoxTime = _magicBoxTime.AddHours(24);
                }
            }
            else if (type == ResetType.Elite)
            {
                result = _isResetElite;
                if (_isResetElite)
                {
                    _isResetElite = false;
                    _eliteTime = _eliteTime.AddHours(24);
                }
            }
            else if (type == ResetType.Maze)
            {
                result = _isResetMaze;
                if (_isResetMaze)
                {
                    _isResetMaze = false;
                    _mazeTime = _mazeTime.AddHours(24);
                }
            }
            else if (type == ResetType.ActivityFight)
            {
                result = _isResetActivityFight;
                if (_isResetActivityFight)
                {
                    _isResetActivityFight = false;
                    _AcitivityFight = _AcitivityFight.AddHours(24);
                }
            }
            else if (type == ResetType.ShopAlliance)
            {
                result = _isResetShopAlliance;
                if (_isResetShopAlliance)
                {
                    _isResetShopAlliance = false;
                    _ShopAlliance = _ShopAlliance.AddHours(24);
                }
            }
            else
            {
                // Types without a branch return false and leave all deadlines and flags untouched.
                return false;
            }
            return result;
        }
    }
}
