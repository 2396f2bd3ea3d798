namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero quality; the value is the quality number, as in QualityEnum.
    /// </summary>
    public enum LJQualityEnum : byte
    {
        Quality4 = 4,
        Quality5 = 5,
    }
}
