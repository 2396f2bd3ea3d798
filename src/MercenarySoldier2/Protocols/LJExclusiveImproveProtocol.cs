namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 提升
	/// </summary>
	public class LJExclusiveImproveProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 将领ConfigId
		/// </summary>
		public int HeroConfigId { get; set; }
	}
}
