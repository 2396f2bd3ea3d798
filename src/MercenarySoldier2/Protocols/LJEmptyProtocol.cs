namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A message without fields.
    /// </summary>
    public class LJEmptyProtocol : LJClientSendProtocolBase
    {
    }
}
