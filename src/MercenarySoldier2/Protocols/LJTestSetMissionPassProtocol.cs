/*
 * Test command marking the mission given by map and mission id as passed.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestSetMissionPassProtocol : LJClientSendProtocolBase {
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
