using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 挑战
	/// </summary>
	public class LJSublimeArenaChallengeProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 挑战玩家的编号
		/// </summary>
		public int Index { get; set; }
		/// <summary>
		/// 挑战的将领id,依次怼进去
		/// </summary>
		public List<int> Challenge0 { get; set; }
		/// <summary>
		/// Attacking teams two and three, matched in order against the defender's teams.
		/// </summary>
		public List<int> Challenge1 { get; set; }
		public List<int> Challenge2 { get; set; }
	}
}
