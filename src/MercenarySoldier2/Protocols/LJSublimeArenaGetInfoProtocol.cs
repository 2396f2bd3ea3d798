namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取天下第一界面信息
	/// </summary>
	public class LJSublimeArenaGetInfoProtocol : LJClientSendProtocolBase
	{
	}
}
