namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-领取友情点全部情况
	/// </summary>
	public class LJFriendGetAwardInfosProtocol : LJClientSendProtocolBase
	{
	}
}
