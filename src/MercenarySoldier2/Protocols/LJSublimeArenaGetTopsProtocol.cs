namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取排行上榜者的信息
	/// </summary>
	public class LJSublimeArenaGetTopsProtocol : LJClientSendProtocolBase
	{
	}
}
