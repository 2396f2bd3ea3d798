namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 碎片升星
	/// </summary>
	public class LJHeroImproveStarPieceProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
