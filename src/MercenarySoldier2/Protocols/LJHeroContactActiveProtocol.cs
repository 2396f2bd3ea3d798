namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 将领联络激活
	/// </summary>
	public class LJHeroContactActiveProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }

		/// <summary>
		/// 联络Id
		/// </summary>
		public int ContactId { get; set; }
	}
}
