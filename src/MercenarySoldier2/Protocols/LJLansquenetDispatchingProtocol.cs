namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 佣兵派遣
	/// </summary>
	public class LJLansquenetDispatchingProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
