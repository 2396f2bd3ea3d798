using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 科技增加经验(将领)
	/// </summary>
	public class LJAllianceTechnologyAddExpProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// 升级物品
		/// </summary>
		public Dictionary<int, int> Items { get; set; }
	}
}
