namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 将领升品
	/// </summary>
	public class LJHeroImproveQualityProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
