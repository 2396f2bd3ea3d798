namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// VIP level of an alliance member, compared with its LJVipRankEnum.
    /// </summary>
    public static class LJPlayerVipLevelType
    {
        /// <summary>
        /// VIP level 0, no VIP.
        /// </summary>
        public const LJVipRankEnum LJPV0 = LJVipRankEnum.VipRank0;
    }
}
