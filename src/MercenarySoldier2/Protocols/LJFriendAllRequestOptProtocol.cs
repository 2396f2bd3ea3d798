namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-申请全部操作
	/// </summary>
	public class LJFriendAllRequestOptProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 处理方式
		/// </summary>
		public LJFriendRequestOpt RequestOpt { get; set; }
	}
}
