namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取指定将领联络信息
	/// </summary>
	public class LJGetHeroContactInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领Id
		/// </summary>
		public int HeroId { get; set; }
	}
}
