namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 进入战斗给界面提供数据
	/// </summary>
	public class LJAllianceFightEnterProtocol : LJAllianceWarBaseProtocol
	{
		/// <summary>
		/// 关卡Id
		/// </summary>
		public int MissionId { get; set; }
	}
}
