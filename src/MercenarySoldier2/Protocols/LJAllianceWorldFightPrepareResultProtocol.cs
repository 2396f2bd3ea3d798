/*
 * Alliance world fight prepare result; it adds nothing to the shared prepare base.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJAllianceWorldFightPrepareResultProtocol : LJFightePrepareResultBaseProtocol
    {
    }
}
