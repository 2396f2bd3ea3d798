namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 客户端通知（胜负, 奖励, 战报，攻方，守方）
	/// </summary>
	public class LJAllianceWorldFightEndProtocol : LJFighteEndBase
	{
	}
}
