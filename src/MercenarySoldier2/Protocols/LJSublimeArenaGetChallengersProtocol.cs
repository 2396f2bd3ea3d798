namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取挑战者列表
	/// </summary>
	public class LJSublimeArenaGetChallengersProtocol : LJClientSendProtocolBase
	{
	}
}
