namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 收获矿点奖励
	/// </summary>
	public class LJCharResourceHarvestProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 据点Id
		/// </summary>
		public int PointId { get; set; }
	}
}
