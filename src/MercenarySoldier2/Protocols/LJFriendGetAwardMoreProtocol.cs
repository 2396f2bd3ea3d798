namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 好友-领取多个好友扫荡的友情点
	/// 返回：LJFriendGetMoneyAwardInfosProtocol		好友-领取友情点奖励多返回协议
	/// </summary>
	public class LJFriendGetAwardMoreProtocol : LJClientSendProtocolBase
	{
	}
}
