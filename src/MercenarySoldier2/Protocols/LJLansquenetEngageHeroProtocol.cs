namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 聘用酬金英雄
	/// </summary>
	public class LJLansquenetEngageHeroProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 玩家Id
		/// </summary>
		public string CharId { get; set; }

		/// <summary>
		/// 英雄Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
