/*
 * Empty test command; only the type itself, with its base fields, is sent.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestCalcExpeditionProtocol : LJClientSendProtocolBase {
    }
}
