/*
 * Test command naming one character id for a memory test.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestMemTestProtocol : LJClientSendProtocolBase {
        public string CharId {
            get;
            set;
        }
    }
}
