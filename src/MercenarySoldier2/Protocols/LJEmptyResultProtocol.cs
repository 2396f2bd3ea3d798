namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A reply without fields; its arrival is the whole answer.
    /// </summary>
    public class LJEmptyResultProtocol : LJClientReicveProtocolBase
    {
    }
}
