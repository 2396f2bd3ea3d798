/*
 * Alliance war open result: the war info plus a Contribution value.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWarOpenResultProtocol : LJClientReicveProtocolBase {

		public LJAllianceWarInfo AllianceWarInfo { get; set; }

		public int Contribution { get; set; }
	}
}
