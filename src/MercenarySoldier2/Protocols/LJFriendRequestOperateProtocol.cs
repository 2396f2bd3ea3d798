namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-申请操作
	/// </summary>
	public class LJFriendRequestOperateProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// Id of the friend request to act on, answered with RequestOpt.
		/// </summary>
		public string RequestId { get; set; }
		/// <summary>
		/// 处理方式
		/// </summary>
		public LJFriendRequestOpt RequestOpt { get; set; }
	}
}
