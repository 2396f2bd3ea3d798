/*
 * Test command identifying a player by character id together with an alliance id.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestLoadPlayerProtocol : LJClientSendProtocolBase {
        public int AllianceId {
            get;
            set;
        }
        public string CharId {
            get;
            set;
        }
    }
}
