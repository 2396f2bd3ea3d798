namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取将领拥有的碎片信息
	/// </summary>
	public class LJExclusiveGetHeroInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领ConfigId
		/// </summary>
		public int HeroConfigId { get; set; }
	}
}
