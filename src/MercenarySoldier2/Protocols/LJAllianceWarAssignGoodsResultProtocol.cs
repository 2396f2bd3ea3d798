/*
 * Alliance war goods assignment result, carrying the NextAssignTime value.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWarAssignGoodsResultProtocol : LJClientReicveProtocolBase {

		public DateTime NextAssignTime { get; set; }
	}
}
