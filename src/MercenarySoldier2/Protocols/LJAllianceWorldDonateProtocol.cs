using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团内玩家捐赠
	/// </summary>
	public class LJAllianceWorldDonateProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 捐赠类型
		/// </summary>
		public LJDonationTypeEnum DonationType { get; set; }

		/// <summary>
		/// 捐赠物品(id：捐赠数量)
		/// </summary>
		public Dictionary<int, int> Items { get; set; }
	}
}
