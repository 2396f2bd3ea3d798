/*
 * Test command adding a number of one item, given as id and count.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestInsertItemProtocol : LJClientSendProtocolBase {
        public int ItemId {
            get;
            set;
        }
        public int Num {
            get;
            set;
        }
    }
}
