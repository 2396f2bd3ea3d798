namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Prepare reply of a mission fight.
    /// </summary>
    public class LJFightePrepareResultProtocol : LJFightePrepareResultBaseProtocol
    {
    }
}
