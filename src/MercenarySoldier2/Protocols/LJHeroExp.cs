namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Item ids of the hero experience rewards.
    /// </summary>
    public enum LJHeroExp
    {
        Excellent = 14001,
        Good = 14002,
        Notbad = 14003,
        Normal = 34800,
    }
}
