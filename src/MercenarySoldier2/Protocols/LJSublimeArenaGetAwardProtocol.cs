namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取收取待领取奖励信息
	/// </summary>
	public class LJSublimeArenaGetAwardProtocol : LJClientSendProtocolBase
	{
	}
}
