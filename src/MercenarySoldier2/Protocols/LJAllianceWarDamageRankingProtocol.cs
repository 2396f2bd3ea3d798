namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 伤害排行数据
	/// </summary>
	public class LJAllianceWarDamageRankingProtocol : LJAllianceWarBaseProtocol
	{
	}
}
