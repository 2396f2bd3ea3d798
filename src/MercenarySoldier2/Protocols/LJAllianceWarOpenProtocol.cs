namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 1	开启一轮新的军团战斗
	/// </summary>
	public class LJAllianceWarOpenProtocol : LJAllianceWarBaseProtocol
	{
	}
}
