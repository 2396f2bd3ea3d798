namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Sweep once or several times in one request.
    /// </summary>
    public enum LJSweepType
    {
        One = 1,
        Times = 2,
    }
}
