namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 总伤害列表数据
	/// </summary>
	public class LJAllianceWarDamageListProtocol : LJAllianceWarBaseProtocol
	{
		/// <summary>
		/// 若是查询关卡数据：则指定关卡
		/// </summary>
		public int MissionId { get; set; }
	}
}
