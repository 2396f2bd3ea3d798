/*
 * Test command pairing a money type from LJMoneyTypeEnum with an int amount.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddMoneyProtocol : LJClientSendProtocolBase {
        public LJMoneyTypeEnum Type {
            get;
            set;
        }
        public int Num {
            get;
            set;
        }
    }
}
