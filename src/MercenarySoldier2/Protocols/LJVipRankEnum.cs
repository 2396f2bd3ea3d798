namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// VIP level; the value is the level number. Level 0 is no VIP, so None and VipRank0 are the
    /// same value.
    /// </summary>
    public enum LJVipRankEnum : byte
    {
        None = 0,
        VipRank0 = 0,
    }
}
