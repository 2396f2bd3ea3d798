namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 创建军团
	/// </summary>
	public class LJAllianceCreateProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 军团名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 军徽
		/// </summary>
		public int LogoId { get; set; }
		/// <summary>
		/// Language of the new alliance, sent as a plain int rather than an enum.
		/// </summary>
		public int Language { get; set; }
	}
}
