namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// VIP rank of a chat sender, compared with its LJVipRankEnum.
    /// </summary>
    public static class LJChatVipEnum
    {
        /// <summary>
        /// A sender without VIP.
        /// </summary>
        public const LJVipRankEnum Normal = LJVipRankEnum.None;
    }
}
