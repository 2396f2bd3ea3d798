/*
 * Arena challenge result: a Money amount and the resulting record.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJArenaChallengeResultProtocol  : LJClientReicveProtocolBase
    {
        public int Money { get; set; }
        public LJArenaRecordInfo RecordInfo {get;set;}
    }
}
