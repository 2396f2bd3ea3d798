/*
 * Test command choosing a map and mission, both by int id, for alliance war setup.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestSetAllianceWarProtocol : LJClientSendProtocolBase {
        public int MapId {
            get;
            set;
        }
        public int MissionId {
            get;
            set;
        }
    }
}
