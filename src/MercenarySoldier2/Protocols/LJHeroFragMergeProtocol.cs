namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 合并碎片
	/// </summary>
	public class LJHeroFragMergeProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
