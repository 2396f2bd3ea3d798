namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 首刷碎片合成（5%碎片）
	/// </summary>
	public class LJExclusiveComposeProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 材料id
		/// </summary>
		public int MaterialId { get; set; }
	}
}
