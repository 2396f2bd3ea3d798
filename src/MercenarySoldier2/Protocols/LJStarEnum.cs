namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Hero star count; the value is the number of stars, as in StarEnum.
    /// </summary>
    public enum LJStarEnum : byte
    {
    }
}
