namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 重置本轮军团战斗
	/// </summary>
	public class LJAllianceWarResetProtocol : LJAllianceWarBaseProtocol
	{
	}
}
