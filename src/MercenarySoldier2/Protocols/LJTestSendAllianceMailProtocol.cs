/*
 * Test command carrying one chapter id for an alliance mail.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestSendAllianceMailProtocol : LJClientSendProtocolBase {
        public int ChapterId {
            get;
            set;
        }
    }
}
