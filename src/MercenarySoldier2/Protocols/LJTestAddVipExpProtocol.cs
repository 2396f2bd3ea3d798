/*
 * Test command carrying an int VIP experience amount to add.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddVipExpProtocol : LJClientSendProtocolBase {
        public int Exp {
            get;
            set;
        }
    }
}
