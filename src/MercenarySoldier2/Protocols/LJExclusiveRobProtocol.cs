/*
 * Rob-fight preparation request: target Index, the wanted material chip, and nested prepare data.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 狙击将魂 - 战斗准备
	/// </summary>
	public class LJExclusiveRobProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 目标序号
		/// </summary>
		public int Index { get; set; }

		public int MaterialChipId { get; set; }
		public bool IsAutoWar { get; set; }
		/// <summary>
		/// Nested as a property here, while other prepare requests inherit LJFightPrepareBase.
		/// </summary>
		public LJFightPrepareBase FightPrepareBase { get; set; }
	}
}
