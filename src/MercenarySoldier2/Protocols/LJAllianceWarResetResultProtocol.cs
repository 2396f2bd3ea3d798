/*
 * Alliance war reset result, carrying the same two fields as the open result.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
		public class LJAllianceWarResetResultProtocol : LJClientReicveProtocolBase {

		public LJAllianceWarInfo AllianceWarInfo { get; set; }

		public int Contribution { get; set; }
	}
}
