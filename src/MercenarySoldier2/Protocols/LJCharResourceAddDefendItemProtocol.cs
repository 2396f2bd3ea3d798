namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 添加防守道具
	/// </summary>
	public class LJCharResourceAddDefendItemProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
		/// <summary>
		/// 道具位置
		/// </summary>
		public int Pos { get; set; }
		/// <summary>
		/// 战争道具物品Id
		/// </summary>
		public int WarItemId { get; set; }
	}
}
