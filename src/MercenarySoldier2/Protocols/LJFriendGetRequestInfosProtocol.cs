namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-拉取好友申请情况
	/// </summary>
	public class LJFriendGetRequestInfosProtocol : LJClientSendProtocolBase
	{
	}
}
