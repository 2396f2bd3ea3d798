namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Common part of every fight end reply: how the fight ended.
    /// </summary>
    public class LJFightEndResultBaseProtocol : LJClientReicveProtocolBase
    {
        public LJWarResult WarResult { get; set; }
    }
}
