namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取军团当前信息（宝物+胜负）
	/// （@Description：军团战界面主界面上的信息）
	/// </summary>
	public class LJAllianceWarInfoProtocol : LJClientSendProtocolBase
	{
	}
}
