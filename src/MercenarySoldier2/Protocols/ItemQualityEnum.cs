namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Equipment quality, lowest first.
    /// </summary>
    public enum ItemQualityEnum
    {
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4,
        Orange = 5,
    }
}
