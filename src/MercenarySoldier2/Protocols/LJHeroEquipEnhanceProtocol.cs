using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 升级装备
	/// </summary>
	public class LJHeroEquipEnhanceProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领配置Id
		/// </summary>
		public int HeroId { get; set; }
		/// <summary>
		/// 部位
		/// </summary>
		public LJEquipmentPositionEnum EquipPos { get; set; }
		/// <summary>
		/// 升级材料
		/// </summary>
		public Dictionary<int, int> EnhanceStuff { get; set; }
	}
}
