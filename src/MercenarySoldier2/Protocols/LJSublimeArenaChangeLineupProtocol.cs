/*
 * Submits three defender lineups, lists 0 to 2, matching Challenge0 to Challenge2 of the challenge
 * request.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 更新提交阵容
	/// </summary>
	public class LJSublimeArenaChangeLineupProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 上阵的将领id
		/// </summary>
		public List<int> Defenders0 { get; set; }
		public List<int> Defenders1 { get; set; }
		public List<int> Defenders2 { get; set; }
	}
}
