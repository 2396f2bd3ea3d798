namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Prepare request for a PVE mission; both ids start at 1, so 0 is not a valid map or mission.
    /// </summary>
    public class LJPVEFightePrepareProtocol : LJFightPrepareBase
    {
        /// <summary>
        /// 地图ID(1开始)
        /// </summary>
        public int MapId { get; set; }

        /// <summary>
        /// 任务ID(1开始)
        /// </summary>
        public int MissionId { get; set; }
    }

    /// <summary>
    /// One hired hero in the lineup. CharId identifies the owner when Type marks a friend, guild or
    /// alliance hire; Type values are listed on the property.
    /// </summary>
    public class LJPveFriend
    {
        /// <summary>
        /// 佣兵角色ID(如果是好友)
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        /// 佣兵英雄ID
        /// </summary>
        public int HeroId { get; set; }

        /// <summary>
        /// 好友类型(0=自己，1=好友佣兵，2=工会成员佣兵，3=联盟佣兵,4=npc)
        /// </summary>
        public short Type { get; set; }
    }

    /// <summary>
    /// Display record for a hero offered for hire, joining owner fields (CharId through IsPlayer)
    /// with hero fields (HeroId onward).
    /// </summary>
    [System.Serializable]
    public class LJPveFriendHeroInfo
    {
        /// <summary>
        /// 好友角色Id
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        /// 好友角色名
        /// </summary>
        public string CharName { get; set; }

        /// <summary>
        /// 好友角色等级
        /// </summary>
        public short CharLevel { get; set; }

        /// <summary>
        /// Vip等级
        /// </summary>
        public LJVipRankEnum VipRank { get; set; }

        /// <summary>
        /// 头像Icon
        /// </summary>
        public int CharIconId { get; set; }

        /// <summary>
        /// 是否玩家自己的英雄
        /// </summary>
        public bool IsPlayer { get; set; }


        /// <summary>
        /// 英雄ID
        /// </summary>
        public int HeroId { get; set; }

        /// <summary>
        /// 英雄等级
        /// </summary>
        public short Level { get; set; }

        /// <summary>
        /// 英雄星级
        /// </summary>
        public LJStarEnum Star { get; set; }

        /// <summary>
        /// 英雄品质
        /// </summary>
        public LJQualityEnum Quality { get; set; }

        /// <summary>
        /// 英雄战斗力
        /// </summary>
        public int FightValue { get; set; }
    }
}
