/*
 * Alliance war goods assignment history, returned as plain strings.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWarAssignRecordResultProtocol : LJClientReicveProtocolBase {

		public List<string> GoodsAssignRecord { get; set; }
	}
}
