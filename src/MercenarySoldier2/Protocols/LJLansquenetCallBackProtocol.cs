namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 佣兵召回
	/// </summary>
	public class LJLansquenetCallBackProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
