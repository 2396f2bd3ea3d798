namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// More grabs were bought.
    /// </summary>
    public class LJCharResourceBuyGrabNumResultProtocol : LJClientReicveProtocolBase
    {
    }
}
