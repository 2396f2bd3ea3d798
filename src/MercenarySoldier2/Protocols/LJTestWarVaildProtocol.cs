/*
 * Test command carrying a single Vaild flag for war checks.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestWarVaildProtocol : LJClientSendProtocolBase {
        public bool Vaild {
            get;
            set;
        }
    }
}
