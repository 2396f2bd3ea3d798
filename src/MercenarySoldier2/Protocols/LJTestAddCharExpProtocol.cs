/*
 * Test command carrying an int amount of character experience to add.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddCharExpProtocol : LJClientSendProtocolBase {
        public int Exp {
            get;
            set;
        }
    }
}
