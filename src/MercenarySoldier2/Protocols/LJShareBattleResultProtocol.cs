namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A battle report was shared.
    /// </summary>
    public class LJShareBattleResultProtocol : LJClientReicveProtocolBase
    {
    }
}
