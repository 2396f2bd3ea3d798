/*
 * Test command asking the server to add alliance honour by an int amount.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddAllianceHonourProtocol : LJClientSendProtocolBase {
        public int Honour {
            get;
            set;
        }
    }
}
