namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 佩戴装备
	/// </summary>
	public class LJHeroPutOnEquipmentProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领配置Id
		/// </summary>
		public int HeroId { get; set; }
		/// <summary>
		/// 穿戴部位
		/// </summary>
		public LJEquipmentPositionEnum EquipPos { get; set; }
		/// <summary>
		/// 物品Id
		/// </summary>
		public int ItemId { get; set; }
	}
}
