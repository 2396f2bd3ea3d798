namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 军团战宝物信息
	/// </summary>
	public class LJAllianceWarGoodsInfoProtocol : LJClientSendProtocolBase
	{
	}
}
