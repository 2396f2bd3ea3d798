using System.Collections.Generic;
using System;
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One arena fight record with both sides' snapshots taken at the time of the fight.
    /// </summary>
    public class LJArenaRecordInfo
    {
        /// <summary>
        /// 后台记录编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 挑战者阵容角色信息
        /// </summary>
        public string ChallengerWarCharInfo { get; set; }
        /// <summary>
        /// 防守者阵容角色信息
        /// </summary>
        public string DefenderWarCharInfo { get; set; }
        /// <summary>
        /// 挑战者当时名次
        /// </summary>
        public int ChallengerRank { get; set; }
        /// <summary>
        /// 防守者当时名次
        /// </summary>
        public int DefenderRank { get; set; }
        /// <summary>
        /// 胜者ID
        /// </summary>
        public string WinerId { get; set; }
        /// <summary>
        /// 挑战时间
        /// </summary>
        public DateTime ChallengeTime { get; set; }
        /// <summary>
        /// 战斗随机种子
        /// </summary>
        public int RandomSpeed { get; set; }
        /// <summary>
        /// 挑战者角色ID
        /// </summary>
        public string ChalengerId { get; set; }
        /// <summary>
        /// 防守者角色ID
        /// </summary>
        public string DefenderId { get; set; }
        /// <summary>
        /// 挑战者角色名
        /// </summary>
        public string ChalengerName { get; set; }
        /// <summary>
        /// 防守者角色名
        /// </summary>
        public string DefenderName { get; set; }
        /// <summary>
        /// 挑战者角色等级
        /// </summary>
        public int ChallengerLevel { get; set; }
        /// <summary>
        /// 防守者角色等级
        /// </summary>
        public int DefenderLevel { get; set; }
        /// <summary>
        /// 挑战者角色图标ID
        /// </summary>
        public int ChallengerIcon { get; set; }
        /// <summary>
        /// 防守者角色图标ID
        /// </summary>
        public int DefenderIcon { get; set; }
        /// <summary>
        /// 挑战者VIP等级
        /// </summary>
        public LJVipRankEnum ChallengerVip { get; set; }
        /// <summary>
        /// 防守者VIP等级
        /// </summary>
        public LJVipRankEnum DefenderVip { get; set; }
        /// <summary>
        /// 战报ID
        /// </summary>
        public string BattleReportId { get; set; }
    }
    /// <summary>
    /// List of arena fight records.
    /// </summary>
    public class LJArenaRecordInfosResultProtocol : LJClientReicveProtocolBase
	{
		public List<LJArenaRecordInfo> RecordInfos { get; set; }
	}
}
