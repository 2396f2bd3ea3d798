using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Expedition fight end, with progress, next enemies and hero states on both sides.
    /// </summary>
    public class LJExpeditionFighteEndResultProtocol : LJFightEndResultBaseProtocol
    {
        /// <summary>
        /// 当前进度
        /// </summary>
        public int CurrentMission { get; set; }

        /// <summary>
        /// 当前对手信息
        /// </summary>
        public string CurEnemyCharInfo { get; set; }

        /// <summary>
        /// 接下来对手信息
        /// </summary>
        public Dictionary<string, string> EnemyCharInfo { get; set; }

        /// <summary>
        /// 即将挑战的对手头像
        /// </summary>
        public int CurEnemyIcon { get; set; }

        /// <summary>
        /// 即将挑战的对手VIP
        /// </summary>
        public LJVipRankEnum CurEnemyVip { get; set; }

        /// <summary>
        /// 武将信息
        /// </summary>
        public List<LJFighterInfo> Challenger { get; set; }

        /// <summary>
        /// 对手信息
        /// </summary>
        public List<LJFighterInfo> Accepter { get; set; }

    }
}
