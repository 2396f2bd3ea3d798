namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-领取单个好友扫荡的友情点
	/// </summary>
	public class LJFriendGetAwardProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 好友id
		/// </summary>
		public string FriendId { get; set; }
		/// <summary>
		/// 好友友情点的展示货币类型（产出的货币类型）
		/// </summary>
		public LJMoneyTypeEnum MoneyType { get; set; }
	}
}
