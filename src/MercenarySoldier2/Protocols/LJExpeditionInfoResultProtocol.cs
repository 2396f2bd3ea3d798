using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Expedition state, including current mission, rewards, hero states and upcoming enemies.
    /// </summary>
    public class LJExpeditionInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 重置次数
        /// </summary>
        public int ResetTimes { get; set; }

        /// <summary>
        /// 当前进度
        /// </summary>
        public int CurrentMission { get; set; }

        /// <summary>
        /// 当前奖励
        /// </summary>
        public List<int> Rewards { get; set; }

        /// <summary>
        /// 武将信息列表[[位置,英雄Id,当前血量,当前怒气]]
        /// </summary>
        public List<LJFighterInfo> HeroInfos { get; set; }

        /// <summary>
        /// 佣兵角色信息
        /// </summary>
        public string LansquenetCharInfo { get; set; }

        /// <summary>
        /// 佣兵主人角色信息
        /// </summary>
        public string LansquenetOwnerInfo { get; set; }

        /// <summary>
        /// 即将挑战的对手头像
        /// </summary>
        public int CurEnemyIcon { get; set; }
        /// <summary>
        /// 即将挑战的对手VIp
        /// </summary>
        public LJVipRankEnum CurEnemyVip { get; set; }

        #region 小节对手

        /// <summary>
        /// Base info for each upcoming enemy, as strings.
        /// </summary>
        public List<string> EnemyBaseInfos { get; set; }

        /// <summary>
        /// 对手角色信息
        /// </summary>
        public Dictionary<string, string> EnemyCharInfos { get; set; }

        #endregion
    }
}
