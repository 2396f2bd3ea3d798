namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 长老操作
	/// </summary>
	public class LJAlliancePresbyterOptProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// Character id of the member the elder operation applies to.
		/// </summary>
		public string PresbyterId { get; set; }
		/// <summary>
		/// 操作类型
		/// </summary>
		public LJPresbyterOptType OptType { get; set; }
	}
}
