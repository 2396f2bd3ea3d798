namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A stamina item was used.
    /// </summary>
    public class LJExclusiveUseStaminaItemResultProtocol : LJClientReicveProtocolBase
    {
    }
}
