using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// Records of the world battle now running.
	/// </summary>
	public class LJAllianceWorldCurRecordResultProtocol : LJClientReicveProtocolBase
	{
		public List<LJAllianceWorldRecord> WorldRecords { get; set; }
	}
}
