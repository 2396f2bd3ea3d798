namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Item ids of resource rewards.
    /// </summary>
    public enum LJHeroResources
    {
        /// <summary>
        /// Diamonds.
        /// </summary>
        Ingot = 20003,
        PlayerExp = 20004,
    }
}
