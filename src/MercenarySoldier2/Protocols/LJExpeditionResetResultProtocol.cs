/*
 * Empty expedition-reset result; all its content comes from LJClientReicveProtocolBase.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJExpeditionResetResultProtocol : LJClientReicveProtocolBase
    {
    }
}
