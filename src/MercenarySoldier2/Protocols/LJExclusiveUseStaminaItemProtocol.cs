namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 使用专属体力道具
	/// </summary>
	public class LJExclusiveUseStaminaItemProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 使用道具数量
		/// </summary>
		public int UseNum { get; set; }
	}
}
