using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 狙击将魂 - 战斗结束
	/// </summary>
	public class LJExclusiveRobFightEndProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 目标序号
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// 战斗结束参数
		/// </summary>
		public LJFighteEndBase FighteEndBase { get; set; }
	}
}
