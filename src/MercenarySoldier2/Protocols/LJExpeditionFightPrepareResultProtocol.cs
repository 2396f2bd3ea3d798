/*
 * Declares no members of its own beyond LJFightePrepareResultBaseProtocol.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJExpeditionFightPrepareResultProtocol : LJFightePrepareResultBaseProtocol
    {
    }
}
