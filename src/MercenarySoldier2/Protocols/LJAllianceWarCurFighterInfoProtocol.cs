namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取当前战役的信息（注意参数中有军团id，必须是自己的）+ID0 获取军团占领情况
	/// </summary>
	public class LJAllianceWarCurFighterInfoProtocol : LJAllianceWarBaseProtocol
	{
	}
}
