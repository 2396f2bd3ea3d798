namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 一键穿戴装备
	/// </summary>
	public class LJHeroAutoPutOnEquProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领配置Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
