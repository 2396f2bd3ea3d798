namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取抢夺战报
	/// </summary>
	public class LJExclusiveGetRobRecodeProtocol : LJClientSendProtocolBase
	{
	}
}
