namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团捐赠
	/// </summary>
	public class LJAllianceMoneyProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 捐赠类型
		/// </summary>
		public LJMoneyTypeEnum Type { get; set; }
		/// <summary>
		/// 捐赠数量
		/// </summary>
		public int Value { get; set; }
	}
}
