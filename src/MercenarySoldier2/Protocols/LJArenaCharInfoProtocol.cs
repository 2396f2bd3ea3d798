namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 取得当前玩家的竞技场排名信息
	/// </summary>
	public class LJArenaCharInfoProtocol : LJClientSendProtocolBase
	{
	}
}
