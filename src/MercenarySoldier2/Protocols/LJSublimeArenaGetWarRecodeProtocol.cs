namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取战报列表
	/// </summary>
	public class LJSublimeArenaGetWarRecodeProtocol : LJClientSendProtocolBase
	{
	}
}
