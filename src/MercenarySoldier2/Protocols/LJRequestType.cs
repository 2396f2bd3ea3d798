namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Answer to a request to join: accept or refuse.
    /// </summary>
    public enum LJRequestType
    {
        OK = 1,
        Refuse = 2,
    }
}
