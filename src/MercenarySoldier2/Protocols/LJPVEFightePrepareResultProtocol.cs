namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Prepare reply of a story mission fight.
    /// </summary>
    public class LJPVEFightePrepareResultProtocol : LJFightePrepareResultProtocol
    {
    }
}
