/*
 * Alliance-world fight preparation, extending the shared prepare data with a target character and
 * second lineup.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 群雄逐鹿战斗准备
	/// </summary>
	public class LJAllianceWorldPrepareProtocol : LJFightPrepareBase
	{
		public string CharId { get; set; }
		public List<int> LineupHeroIds2 { get; set; }
	}
}
