namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 升星
	/// </summary>
	public class LJExclusiveUpStarProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领ConfigId
		/// </summary>
		public int HeroConfigId { get; set; }
	}
}
