namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 聊天角色信息
    /// </summary>
    [System.Serializable]
    public class ChatCharInfo
    {
        /// <summary>
        /// 玩家Id
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        /// 玩家名称
        /// </summary>
        public string CharName { get; set; }

        /// <summary>
        /// 玩家Logo
        /// </summary>
        public int LogoId { get; set; }

        /// <summary>
        /// vip等级
        /// </summary>
        public LJVipRankEnum VipRank { get; set; }

        /// <summary>
        /// 玩家等级
        /// </summary>
        public short Level { get; set; }

        /// <summary>
        /// 联盟Id
        /// </summary>
        public int AllianceId { get; set; }

        /// <summary>
        /// 联盟名称
        /// </summary>
        public string Alliance { get; set; }
    }
}
