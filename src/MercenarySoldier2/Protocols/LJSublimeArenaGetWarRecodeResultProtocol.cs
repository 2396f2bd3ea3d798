using System.Collections.Generic;
using System;


namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One sublime arena fight record; WarResults holds the result of each round fought.
    /// </summary>
    public class LJWarRecodeInfo
    {
        /// <summary>
        ///  战报ID
        /// </summary>
        public string RecodeId { get; set; }

        /// <summary>
        /// 战斗时间
        /// </summary>
        public DateTime WarTime { get; set; }

        /// <summary>
        /// 挑战者排名
        /// </summary>
        public int ChallengerRank { get; set; }

        /// <summary>
        /// 防守方排名
        /// </summary>
        public int DefenderRank { get; set; }

        /// <summary>
        /// 获胜者ID
        /// </summary>
        public string WinnerId { get; set; }

        /// <summary>
        /// 挑战者ID
        /// </summary>
        public string ChallengerId { get; set; }

        /// <summary>
        /// 防守方ID
        /// </summary>
        public string DefenderId { get; set; }

        /// <summary>
        /// 挑战者名称
        /// </summary>
        public string ChallengerName { get; set; }

        /// <summary>
        /// 防守方名称
        /// </summary>
        public string DefenderName { get; set; }

        /// <summary>
        /// 挑战者等级
        /// </summary>
        public int ChallengerLevel { get; set; }

        /// <summary>
        /// 防守方等级
        /// </summary>
        public int DefenderLevel { get; set; }

        /// <summary>
        /// 挑战者头像
        /// </summary>
        public int ChallengerIcon { get; set; }

        /// <summary>
        /// 防守方头像
        /// </summary>
        public int DefenderIcon { get; set; }

        /// <summary>
        /// 挑战者VIP等级
        /// </summary>
        public LJVipRankEnum ChallengerVip { get; set; }

        /// <summary>
        /// 防守方VIP等级
        /// </summary>
        public LJVipRankEnum DefenderVip { get; set; }

        /// <summary>
        /// 战斗结果集
        /// </summary>
        public List<LJSublimeWarResult> WarResults { get; set; }
    }

    /// <summary>
    /// Sublime arena fight history.
    /// </summary>
    public class LJSublimeArenaGetWarRecodeResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 战斗记录
        /// </summary>
        public List<LJWarRecodeInfo> WarRecodeInfos { get; set; }
    }
}
