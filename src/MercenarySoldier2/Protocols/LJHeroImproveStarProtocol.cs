namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 将领升星
	/// </summary>
	public class LJHeroImproveStarProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
