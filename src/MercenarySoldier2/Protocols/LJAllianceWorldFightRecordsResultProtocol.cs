/*
 * Two alliance world record results. One lists whole alliance world war records, and the other
 * lists individual fight records.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWorldRecordsResultProtocol : LJClientReicveProtocolBase
	{
		/// <summary>
		/// 世界战记录信息
		/// </summary>
		public List<LJAllianceWorldRecord> WorldRecords { get; set; }
	}

	public class LJAllianceWorldFightRecordsResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 战斗记录信息
        /// </summary>
        public List<LJFightRecord> FightRecords { get; set; }
	}
}
