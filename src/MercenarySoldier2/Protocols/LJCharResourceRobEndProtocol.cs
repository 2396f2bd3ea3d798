namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 掠夺战斗结果
	/// </summary>
	public class LJCharResourceRobEndProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点
		/// </summary>
		public int PointId { get; set; }

		/// <summary>
		/// 结果
		/// </summary>
		public LJFighteEndBase FighteEndBase { get; set; }
	}
}
